/*
 * Drives a scripted battle tutorial as a step counter that advances from three sources: clicks and
 * frames polled in Update, battle and gem events subscribed in Init, and a timed coroutine. Even
 * steps wait for the battle to pause, and OnPause then shows a wording, switches the blocking
 * overlay and sets the drag requirement. Odd steps are consumed by Update, which hides the text,
 * resumes time and usually arms a pause for the next wave. Gem path successes advance steps below
 * 8, and an ultimate cast moves step 8 to 9. Init must run first, and it destroys the object
 * outside the tutorial scene.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using Dorvimex.Core.Data;


public class BattleTutorialController : MonoBehaviour {

	[System.Serializable] public class TutorialWording
	{
		public Vector3 position = Vector3.zero;
		public string tutorialTextId = string.Empty;
		public Color color = Color.white;

		/// <summary>
		/// Styles and places the shared Text, fills it from the tutorial text table entry for
		/// tutorialTextId, and activates it; a null Text does nothing.
		/// </summary>
		public void Show(Text textObj)
		{
			if(textObj != null)
			{
				textObj.color = color;
				textObj.transform.localPosition = position;
				TutorialTextExcelEntity textEty = DataWithIDManager<TutorialTextExcelEntity, string>.Instance.GetDataByID(tutorialTextId);
				textObj.text = textEty.tutorialContent;
				textObj.gameObject.SetActive(true);
			}
		}
	}

	public Text tutorialWordingObject = null;
	public List<GameObject> blockingUI = new List<GameObject>();

	public List<int> defalutGemValues = new List<int>();
	public List<TutorialWording> tutorialWording = new List<TutorialWording>();

	public Animator fingerAnimator = null;
	public Animator finalStepAnimator = null;

	GemController gemController = null;
	BattleContorller battleController = null;
	/// <summary>
	/// Steps run from 0 to 10; step 10 matches no case in either switch, so the tutorial then goes
	/// idle.
	/// </summary>
	int tutorialStep = 0;
	int wordingCount = 0;

	bool isWaitingForClick = false;
	// Use this for initialization
	public void Init () {
		gemController = GemController.Instance;
		battleController = BattleContorller.Instance;
		// Outside the tutorial scene the controller removes itself before subscribing to any
		// event.
		if(battleController.comeFromScene != SceneName.TutorialStartingScene.ToString())
		{
			Destroy(gameObject);
			return ;
		}
		battleController.onTutorialPause += OnPause;
		battleController.onUltimateCast += OnUltimateCast;
		gemController.onPathCalculateSuccess += OnPathCalculateSuccess;
		gemController.SetDefaultGemValues(defalutGemValues);
		tutorialStep = 0;
		wordingCount = 0;

		if(fingerAnimator != null)
		{
			fingerAnimator.SetTrigger("Idle");
		}

		// Step 0 waits for the first wave-start pause, which reaches OnPause through
		// onTutorialPause.
		PauseNextWave();
		OpenBlockingUI(0);
	}

	void Update () {

		switch(tutorialStep)
		{
			case 1:
				if(Input.GetMouseButtonDown(0) || (Input.touchCount>0 && Input.GetTouch(0).phase==TouchPhase.Began))
				{
					tutorialWordingObject.gameObject.SetActive(false);
					OpenBlockingUI(0);
					PauseNextWave();
					Resume();
					tutorialStep++;
				}
				break;
			case 3:
				{
					tutorialWordingObject.gameObject.SetActive(false);
					OpenBlockingUI(0);
					// Resume below restores the time scale, so the scaled two-second wait runs;
					// the coroutine then freezes time and calls OnPause at step 4 itself instead
					// of waiting for a wave.
					StartCoroutine(PauseAfterTime(2f));

					if(fingerAnimator != null)
					{
						fingerAnimator.SetTrigger("Idle");
					}

					Resume();
					tutorialStep++;
				}break;
			case 5:
				{
					tutorialWordingObject.gameObject.SetActive(false);
					OpenBlockingUI(0);
					PauseNextWave();
					Resume();

					if(fingerAnimator != null)
					{
						fingerAnimator.SetTrigger("Idle");
					}

					tutorialStep++;
				}break;
			case 7:
				{
					tutorialWordingObject.gameObject.SetActive(false);
					OpenBlockingUI(6);
					if(gemController != null)
					{
						// Drops the drag requirement back to one gem for the free play that
						// follows step 7.
						gemController.m_minDragCount = 1;
					}

					if(fingerAnimator != null)
					{
						fingerAnimator.SetTrigger("Idle");
					}

					PauseNextWave();
					Resume();
					tutorialStep++;
				}break;
			case 8:
				// Set by OnPause at step 8; a press or a touch end fires Skip once, and the flag
				// is also cleared when the final animation ends.
				if(isWaitingForClick)
				{
					if((Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Ended) || Input.GetMouseButton(0))
					{
						isWaitingForClick = false;
						if(finalStepAnimator != null)
						{
							finalStepAnimator.SetTrigger("Skip");
						}
					}
				}
				break;
			case 9:
				{
					tutorialWordingObject.gameObject.SetActive(false);
					// An index of -1 matches no entry, so every blocking overlay is hidden.
					OpenBlockingUI(-1);
					if(fingerAnimator != null)
					{
						fingerAnimator.SetTrigger("Idle");
					}

					Resume();
					tutorialStep++;
				}break;
			default:break;
		}
	}

	/// <summary>
	/// Activates only the overlay at index and deactivates the rest, so an out-of-range index hides
	/// them all.
	/// </summary>
	void OpenBlockingUI(int index)
	{
		if(blockingUI != null)
		{
			for(int i=0;i<blockingUI.Count;i++)
			{
				if(i == index)
				{
					blockingUI[i].SetActive(true);
				}
				else
				{
					blockingUI[i].SetActive(false);
				}
			}
		}
	}
		

	void PauseNextWave()
	{
		if(battleController != null)
		{
			battleController.pauseWhenWaveStart = true;
		}
	}

	IEnumerator PauseAfterTime(float time)
	{
		yield return new WaitForSeconds(time);
		Time.timeScale = 0.0f;
		OnPause();
	}

	void Resume()
	{
		Time.timeScale = 1.0f;
	}

	void OnPause()
	{
		// Show replaces the text on the same Text object, so the ShowWording call inside each case
		// decides what stays visible.
		ShowWording(tutorialStep);
		switch(tutorialStep)
		{
			case 0:
				{
					OpenBlockingUI(1);
					ShowWording(0);
					// Step 0 advances here; steps 2, 4 and 6 wait for a gem path success instead.
					tutorialStep++;
				}break;
			case 2:
				{
					OpenBlockingUI(2);
					ShowWording(1);
					if(gemController != null)
					{
						gemController.m_minDragCount = 2;
						if(fingerAnimator != null)
						{
							fingerAnimator.SetTrigger("Move1");
						}
					}
				}break;
			case 4:
				{
					OpenBlockingUI(3);
					ShowWording(2);
					if(gemController != null)
					{
						gemController.m_minDragCount = 2;
						if(fingerAnimator != null)
						{
							fingerAnimator.SetTrigger("Move1");
						}
					}
				}break;
			case 6:
				{
					OpenBlockingUI(4);
					ShowWording(3);
					if(gemController != null)
					{
						// Step 6 asks for an eight-gem drag, against two for steps 2 and 4.
						gemController.m_minDragCount = 8;
						if(fingerAnimator != null)
						{
							fingerAnimator.SetTrigger("Move2");
						}
					}
				}break;
			case 8:
				{
					ShowWording(4);
					OpenBlockingUI(5);
					if(finalStepAnimator != null)
					{
						finalStepAnimator.GetBehaviour<EndStateBehavior>().m_onEnd = OnFinalAnimationEnd;
					}
					isWaitingForClick = true;
				}break;
			default:break;
		}
	}

	void OnFinalAnimationEnd()
	{
		isWaitingForClick = false;
		ShowWording(5);
		if(fingerAnimator != null)
		{
			fingerAnimator.SetTrigger("ClickSkill");
		}
	}

	void OnPathCalculateSuccess()
	{
		// Capped at 8 so only an ultimate cast can move past step 8.
		if(tutorialStep < 8)
		{
			tutorialStep++;
		}
	}

	void OnUltimateCast()
	{
		if(tutorialStep == 8)
		{
			tutorialStep++;	
		}
	}

	void ShowWording(int index)
	{
		if(tutorialWording != null)
		{
			// Indices past the end of the list are skipped, so all steps show text only when there
			// are at least six entries.
			if(tutorialWording.Count > index)
			{
				tutorialWording[index].Show(tutorialWordingObject);
				wordingCount++;
			}
		}
	}
}

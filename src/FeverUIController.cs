/*
 * Drives a fever panel with one entry per character, each showing a percentage whose text colour
 * shifts with the value. Show hooks OnHide to the animator's end-state callback, zeroes every
 * entry and fires the Show trigger; when that state ends, OnHide resets the energy bar.
 * RenewCharacterData pairs entries with BattleContorller's character list by index.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.UI;

public class FeverUIController : MonoBehaviour {

	public List<FeverUIUnit> units = new List<FeverUIUnit>();
	public Animator mAnimator;
	
	private static FeverUIController _instance;

	public static FeverUIController Instance
	{
		get
		{
			return _instance;
		}
	}

	void Awake()
	{
		_instance = this;
	}
	
	void OnDestroy()
	{
		_instance = null;
	}

	public void Show()
	{
		mAnimator.GetBehaviour<EndStateBehavior>().m_onEnd = OnHide;
		foreach(var unit in units)
		{
			unit.SetNumber(0f);
		}
		mAnimator.SetTrigger("Show");
	}

	public void Hide()
	{
		mAnimator.SetTrigger("Hide");
	}

	public void OnHide()
	{
		EnergyBarController.Instance.ResetToNormal();
	}

	public void RenewCharacterData()
	{
		// Only the first min(units, characters) indices are filled, and a null character leaves
		// its entry unchanged.
		for(int i = 0; i < Mathf.Min(units.Count,BattleContorller.Instance.CharaList.Count); i++)
		{
			if(BattleContorller.Instance.CharaList[i] != null)
			{
				units[i].SetData(BattleContorller.Instance.CharaList[i]);
			}
		}
	}
	
	public void SetNumber(int index,float number)
	{
		units[index].SetNumber(number);
	}
}

[Serializable]
public class FeverUIUnit
{
	public Image gemImage;
	public Text numberText;
	public Animator mAnimator;
	public Color startColor = Color.white;
	public Color finalColor = Color.white;
	
	public void SetData(BattleUnitController unit)
	{
		gemImage.sprite = ImageLoader.LoadPlayerIcon("shero"+unit.Unit.Data.m_id);
		numberText.text = "0%";
	}

	public void SetNumber(float number)
	{
		numberText.text = number.ToString ("F0") + "%";
		// The colour moves from startColor at 0 to finalColor at 2000 and stays at finalColor
		// above that: a value of 1000 gives the midpoint and shows as "1000%".
		numberText.color = Color.Lerp(startColor,finalColor,Mathf.Clamp01(number/2000f));
		mAnimator.SetTrigger("Add");
	}
}

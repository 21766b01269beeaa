/*
 * Runs a loading-page state machine that Update advances one step per frame: StandBy, Start,
 * Loading, End, Hide, then back to StandBy. ShowLoadingPage either starts at once or, while
 * another page is running, waits in a coroutine for StandBy, giving up after a timeout. Start
 * shows the page, runs the enter action and plays the animation. Loading lasts for the given
 * duration, or until HideLoadingPage when the duration is zero. End runs the exit action, and Hide
 * resets everything. The request overload registers response actions with
 * UI_ResponseActionHandler, followed by a hide, and DoResponseAction triggers them on the next
 * Update.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using UnityEngine;

public class UI_LoadingPageSystem : MonoBehaviour
{
    /// <summary>
    /// The numeric order matters because the code compares casts with &lt; and &gt;, so any new
    /// state must keep this ordering.
    /// </summary>
    public enum Status
    {
        StandBy = 0,



        Start = 10,
        Loading = 20,
        End = 30,
        Hide = 40,
    }

    //Singleton
    static UI_LoadingPageSystem m_instance = null;
    public static UI_LoadingPageSystem Instance
    {
        get { return UI_LoadingPageSystem.m_instance; }
    }

    /// <summary>
    /// Seconds, accumulated from Time.deltaTime.
    /// </summary>
    public const float WAIT_FOR_START_TIME_OUT = 10;

    private Status m_loadingStatus;
    private float m_timeCounter;
    private float m_waitForStartTimeCounter;

    private string m_clientRequestName = string.Empty;
    private bool m_activeLoadingPage = true;
    private float m_duration;
    /// <summary>
    /// Set by DoResponseAction and consumed on the next Update, so the handler runs from the frame
    /// loop.
    /// </summary>
    private bool m_DoResponseAction = false;

    private Action m_enterLoadingAction;
    private Action m_exitLoadingAction;

    #region - Public Method -

    public void Initialize()
    {
        this.m_loadingStatus = Status.StandBy;
        activeLoadingPageGameObject(false);
    }

    public void ShowLoadingPage(bool activeLoadingPage, Action enterLoadingAction, Action exitLoadingAction, float duration = 0f)
    {
		// Any state above StandBy means a loading page is already running, so this request waits
		// for it to return to StandBy before starting.
		if ((int)m_loadingStatus > 0)
		{
			this.m_waitForStartTimeCounter = 0f;
			StartCoroutine(waitingForStart(activeLoadingPage, enterLoadingAction, exitLoadingAction, duration));
		}
		else
		{
			startLoading(activeLoadingPage, enterLoadingAction, exitLoadingAction, duration);
		}
    }

    /// <summary>
    /// 用來在有Request發出的時候顯示Loading page，並在Loading page顯示時把Server端回應的UI小頭貼通通show出來
    /// 如此一來就能先把該顯示在那裡的東西show給玩家知道，不用等到Loading page關了才顯示
    /// </summary>
    public void ShowLoadingPage(bool activeLoadingPage, string clientRequestName, List<Action> responseActionList, Action enterLoadingAction, Action exitLoadingAction, float duration = 0f)
    {
        // The caller's list is copied so appending the hide action does not modify it.
        List<Action> tempResponseActionList = new List<Action>();
        if (responseActionList != null)
        {
            for (int i = 0; i < responseActionList.Count; i++)
            {
                Action responseAction = responseActionList[i];
                tempResponseActionList.Add(responseAction);
            }
        }

        // The hide comes last, so the server responses run before the page is told to end.
        tempResponseActionList.Add(HideLoadingPageAction);
        UI_ResponseActionHandler.AddToDict(clientRequestName, tempResponseActionList);

		ShowLoadingPage(activeLoadingPage, enterLoadingAction, exitLoadingAction, duration);
    }

    public void HideLoadingPageAction()
    {
        UI_LoadingPageSystem.Instance.HideLoadingPage();
    }

    System.Collections.IEnumerator waitingForStart(bool activeLoadingPage, Action enterLoadingAction, Action exitLoadingAction, float duration)
    {
        //timeout
        while (true)
        {
            this.m_waitForStartTimeCounter += Time.deltaTime;

            // On timeout an alert is shown and the request is dropped; its enter and exit actions
            // never run.
            if (this.m_waitForStartTimeCounter >= WAIT_FOR_START_TIME_OUT)
            {
                TextAlertSystem.Instance.Show(GameOPResultCode.LoadingTimeOut, 1.5f);
                yield break;
            }
            if ((int)m_loadingStatus == 0)
            {
                break;
            }
            yield return null;
        }

        this.m_waitForStartTimeCounter = 0f;
        startLoading(activeLoadingPage, enterLoadingAction, exitLoadingAction, duration);
        yield break;
    }

    void startLoading(bool activeLoadingPage, Action enterLoadingAction, Action exitLoadingAction, float duration)
    {
        this.m_activeLoadingPage = activeLoadingPage;
        this.m_duration = duration;
        this.m_enterLoadingAction = enterLoadingAction;
        this.m_exitLoadingAction = exitLoadingAction;

        // Only the state changes here; the page appears on the next Update, when the Start case
        // runs.
        this.m_loadingStatus = Status.Start;
    }

    void showAction()
    {
        activeLoadingPageGameObject(this.m_activeLoadingPage);
    }

    public void HideLoadingPage()
    {
        // This only moves the state forward; calls during End or Hide are ignored. Called in
        // StandBy, it still runs End and Hide, which stop the animation and hide the page.
        if ((int)m_loadingStatus < (int)Status.End)
        {
            this.m_loadingStatus = Status.End;
        }
    }

    /// <summary>
    /// 要把LoadingPage中剩餘的資源Response顯示出來。包括：大頭貼、Toast的圖示。
    /// </summary>
    public void DoResponseAction(string clientRequestName)
    {
        this.m_DoResponseAction = true;
        // Only the latest name is kept, so two calls before the next Update run just the second
        // request's actions.
        this.m_clientRequestName = clientRequestName;
    }

    void hideAction()
    {
        reset();
        activeLoadingPageGameObject(false);
    }

    void reset()
    {
        if (m_enterLoadingAction != null)
        {
            m_enterLoadingAction = null;
        }
        if (m_exitLoadingAction != null)
        {
            m_exitLoadingAction = null;
        }
        this.m_duration = 0f;
        // Returning to StandBy is what lets a waiting coroutine start its request.
        this.m_loadingStatus = Status.StandBy;
    }

    void activeLoadingPageGameObject(bool isActive)
    {
        // If the page instance is absent, showing and hiding silently do nothing.
        if (UI_LoadingPage.Instance != null)
        {
            UI_LoadingPage.Instance.ActiveGameObject(isActive);
        }
    }

    void playerLoadingAnimation(bool isPlay)
    {
        if (UI_LoadingPage.Instance != null)
        {
            UI_LoadingPage.Instance.PlayerAnimation(isPlay);
        }
    }
    #endregion

    #region - Unity Built-in Method -
    void Awake()
    {
        // The last instance to wake becomes the singleton.
        m_instance = this;
    }

    void Start()
    {
    }

    void Update()
    {
        // Status is advanced before response actions, so a response that calls HideLoadingPage is
        // seen on the following frame.
        handleLoadingStatus();
        handleDoResponseAction();
    }
    #endregion

    #region - Handler -
    void handleLoadingStatus()
    {
        switch (m_loadingStatus)
        {
            case Status.StandBy:
                break;
            case Status.Start:
                showAction();
                if (m_enterLoadingAction != null)
                {
                    // Runs one Update after startLoading, not inside ShowLoadingPage.
                    m_enterLoadingAction();
                }
                playerLoadingAnimation(true);
                this.m_loadingStatus = Status.Loading;
                break;
            case Status.Loading:
                // Example: with duration 2 the page ends after about two seconds of frames; with 0
                // it waits for HideLoadingPage.
                if (this.m_duration > 0f)
                {
                    m_timeCounter += Time.deltaTime;
                    if (this.m_timeCounter >= m_duration)
                    {
                        this.m_loadingStatus = Status.End;
                    }
                }
                break;
            case Status.End:
                if (m_exitLoadingAction != null)
                {
                    m_exitLoadingAction();
                }
                playerLoadingAnimation(false);
                // The counter is cleared only here, so every finished load starts the next one
                // from zero.
                this.m_timeCounter = 0f;
                this.m_loadingStatus = Status.Hide;
                break;
            case Status.Hide:
                // hideAction sets StandBy, so Hide lasts exactly one frame.
                hideAction();
                break;
        }
    }

    void handleDoResponseAction()
    {
        if (this.m_DoResponseAction)
        {
            UI_ResponseActionHandler.DoAction(this.m_clientRequestName);
            this.m_DoResponseAction = false;
        }
    }
    #endregion
}

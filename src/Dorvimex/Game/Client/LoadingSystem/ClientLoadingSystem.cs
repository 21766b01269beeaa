/*
 * Tracks pending units of client work in two tables, one of named units and one of numbered
 * request units, and drives a loading page from them. Each start and end calls refreshLoadingPage,
 * which calls the open action when the first showing unit appears and the close action when none
 * remains. Update checks each frame for a unit older than TimeOutSeconds, and if it finds one, it
 * drops all units and calls the error action. init supplies the actions, and any that is null is
 * skipped.
 */
using System;
using System.Collections.Generic;
using Dorvimex.Core.Photon.Operations;
using UnityEngine;

namespace Dorvimex.Game.Client.LoadingSystem
{
	/// <summary>
	/// Keeps the units of work under way (requests waiting for their answer and named steps such as
	/// "Login"). The loading page opens when the first unit that shows it starts and closes when the
	/// last one ends; a unit that has not ended after TimeOutSeconds calls the error action. Ending a
	/// unit runs its action list in order.
	/// </summary>
	public class ClientLoadingSystem : MonoBehaviour
	{
		public class LoadingUnit
		{
			public bool showLoading;
			public RequestBase request;
			public List<Action> actions;
			public float startTime;

			public LoadingUnit(bool showLoading, RequestBase request, List<Action> actions)
			{
				this.showLoading = showLoading;
				this.request = request;
				this.actions = actions;
				// Real time since startup, so a slowed or paused game clock does not delay the
				// timeout.
				this.startTime = Time.realtimeSinceStartup;
			}
		}

		public static readonly float TimeOutSeconds = 30f;

		private static ClientLoadingSystem _instance;

		public static ClientLoadingSystem Instance
		{
			get
			{
				if (_instance == null)
				{
					GameObject loadingObject = new GameObject("ClientLoadingSystem");
					// Kept across scene loads, so pending units survive a scene change.
					DontDestroyOnLoad(loadingObject);
					_instance = loadingObject.AddComponent<ClientLoadingSystem>();
				}
				return _instance;
			}
		}

		private Action m_openAction;
		private Action m_closeAction;
		private Action m_errorAction;

		private Dictionary<string, LoadingUnit> m_specificUnits = new Dictionary<string, LoadingUnit>();
		private Dictionary<int, LoadingUnit> m_requestUnits = new Dictionary<int, LoadingUnit>();
		private int m_unitCode = 0;
		private bool m_isShowing = false;

		public void init(Action openAction, Action closeAction, Action errorAction)
		{
			m_openAction = openAction;
			m_closeAction = closeAction;
			m_errorAction = errorAction;
			m_specificUnits.Clear();
			m_requestUnits.Clear();
			m_isShowing = false;
		}

		public void startUnitLoading_Specific(bool showLoading, string name, RequestBase request = null, List<Action> actions = null)
		{
			// Starting a name that is already under way replaces its unit, and the replaced unit's
			// actions are never run.
			m_specificUnits[name] = new LoadingUnit(showLoading, request, actions);
			refreshLoadingPage();
		}

		public int startUnitLoading_Request(bool showLoading, RequestBase request, List<Action> actions)
		{
			// Pre-increment gives codes 1, 2, 3 and so on. init does not reset the counter, so
			// codes are not reused after it.
			int code = ++m_unitCode;
			m_requestUnits[code] = new LoadingUnit(showLoading, request, actions);
			refreshLoadingPage();
			return code;
		}

		public void endUnitLoading(string name)
		{
			LoadingUnit unit;
			if (m_specificUnits.TryGetValue(name, out unit))
			{
				m_specificUnits.Remove(name);
				finishUnit(unit);
			}
		}

		public void endUnitLoading(int code)
		{
			LoadingUnit unit;
			if (m_requestUnits.TryGetValue(code, out unit))
			{
				m_requestUnits.Remove(code);
				finishUnit(unit);
			}
		}

		private void finishUnit(LoadingUnit unit)
		{
			// The page is refreshed before the actions run, so an action that starts a showing
			// unit opens the page again.
			refreshLoadingPage();
			if (unit.actions != null)
			{
				foreach (Action action in unit.actions)
				{
					if (action != null)
					{
						action();
					}
				}
			}
		}

		private bool anyUnitShowing()
		{
			foreach (LoadingUnit unit in m_specificUnits.Values)
			{
				if (unit.showLoading)
				{
					return true;
				}
			}
			foreach (LoadingUnit unit in m_requestUnits.Values)
			{
				if (unit.showLoading)
				{
					return true;
				}
			}
			return false;
		}

		private void refreshLoadingPage()
		{
			bool show = anyUnitShowing();
			if (show && !m_isShowing)
			{
				m_isShowing = true;
				if (m_openAction != null)
				{
					m_openAction();
				}
			}
			else if (!show && m_isShowing)
			{
				m_isShowing = false;
				if (m_closeAction != null)
				{
					m_closeAction();
				}
			}
		}

		private bool anyUnitTimedOut()
		{
			float now = Time.realtimeSinceStartup;
			foreach (LoadingUnit unit in m_specificUnits.Values)
			{
				// The test is strictly greater, so a unit started at 10 s times out only once now
				// passes 40 s.
				if (now - unit.startTime > TimeOutSeconds)
				{
					return true;
				}
			}
			foreach (LoadingUnit unit in m_requestUnits.Values)
			{
				if (now - unit.startTime > TimeOutSeconds)
				{
					return true;
				}
			}
			return false;
		}

		private void Update()
		{
			if (anyUnitTimedOut())
			{
				// All units are dropped without running their actions, and the close action is not
				// called. Resetting m_isShowing lets the next showing unit call the open action
				// again.
				m_specificUnits.Clear();
				m_requestUnits.Clear();
				m_isShowing = false;
				if (m_errorAction != null)
				{
					m_errorAction();
				}
			}
		}
	}
}

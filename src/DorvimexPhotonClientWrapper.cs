/*
 * Gives callers one access point to the DorvimexPhotonClient singleton for sending requests and
 * managing per-type message callbacks. Each method forwards to DorvimexPhotonClient.Instance when
 * it exists and returns true. When it is null, the method does nothing and returns false.
 * Disconnecting clears that shared instance, so every later call returns false until the instance
 * is set again.
 */
using UnityEngine;
using System;
using Dorvimex;
using Dorvimex.Core.Photon;
using Dorvimex.Core.Photon.Operations;
using ExitGames.Client.Photon;
using Dorvimex.PhotonClient;
using UnityEngine.Purchasing;

public class DorvimexPhotonClientWrapper 
{

	private static DorvimexPhotonClientWrapper _instance;
	
  private DorvimexPhotonClientWrapper()
  {
    
  }

	public static DorvimexPhotonClientWrapper Instance {
		get {
			// Created lazily on first access, and the private constructor keeps this the only
			// instance.
			if(_instance == null)
			{
				_instance = new DorvimexPhotonClientWrapper();
			}
			return _instance;
		}
	}

  // 送出請求
  public bool SendRequest(RequestBase request, bool passQueue = false)
  {
    if (DorvimexPhotonClient.Instance == null)
      return false;
    // True only means a client existed to hand the request to, not that it was delivered.
    DorvimexPhotonClient.Instance.SendRequest(request, passQueue);
    return true;
  }

  public bool checkCallExist<T>() {
		// Checks the callback table by type T only, not for any particular callback.
		if (DorvimexPhotonClient.Instance != null && DorvimexPhotonClient.Instance.callbackTable.ContainsKey (typeof(T))) {
			return true;
		}
    return false;
  }
  
  // 註冊某電文的回呼
  public bool registerCallback<T>( Action<T> callback, bool cannotDestroy = false ) where T : OperationBase
  {
    if (DorvimexPhotonClient.Instance != null)
    {
			DorvimexPhotonClient.Instance.registerCallback<T>(callback, cannotDestroy);
      return true;
    }
    return false;
  }

  // 取消註冊某電文的回呼(依 Type)
  public bool unregisterCallback<T>()
  {
    if (DorvimexPhotonClient.Instance != null)
    {
      DorvimexPhotonClient.Instance.unregisterCallback<T>();
      return true;
    }
    return false;
  }

  // 取消註冊某電文的回呼(依回呼)
  public bool unregisterCallback<T>(Action<T> callback)
  {
    if (DorvimexPhotonClient.Instance != null)
    {
      DorvimexPhotonClient.Instance.unregisterCallback<T>(callback);
      return true;
    }
    return false;
  }

  // 取消所有註冊電文回呼
  public bool unregisterAllCallback()
  {
    if (DorvimexPhotonClient.Instance != null)
    {
      DorvimexPhotonClient.Instance.unregisterAllCallback();
      return true;
    }
    return false;
  }

	//斷線
	public bool Disconnet(){
		if (DorvimexPhotonClient.Instance != null) {
			DorvimexPhotonClient.Instance.Disconnect();
			// Clearing the shared instance makes this and every other method here return false
			// afterwards.
			DorvimexPhotonClient.Instance = null;
			return true;
		}
		return false;
	}
  
}

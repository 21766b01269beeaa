/*
 * Defers response delegates to Unity's Update loop: enqueueResponseDelegate stores each delegate
 * with its response, and Update dequeues and invokes one per frame.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Dorvimex.Core.DataStructures;
using Dorvimex.Core.Photon.Operations;
using UnityEngine;

public class DorvimexPhotonClientDelegateHandler : MonoBehaviour {
    public Queue<DorvimexTuple<Delegate, ResponseBase>> responseQueue = new Queue<DorvimexTuple<Delegate, ResponseBase>>();
    private static DorvimexPhotonClientDelegateHandler _instance;

    public static DorvimexPhotonClientDelegateHandler Instance {
        get { return _instance; }
    }

    private void Awake() {
        _instance = this;
    }

    /// <summary>
    /// DynamicInvoke passes the response as the only argument, so each delegate must take exactly
    /// one parameter that accepts it.
    /// </summary>
    private void Update() {
        if (this.responseQueue.Count > 0) {
            DorvimexTuple<Delegate, ResponseBase> tuple = this.responseQueue.Dequeue();
            tuple.item1.DynamicInvoke(new object[] { tuple.item2 });
        }
    }

    public void enqueueResponseDelegate(Delegate dele, ResponseBase response) {
        this.responseQueue.Enqueue(new DorvimexTuple<Delegate, ResponseBase>(dele, response));
    }
}

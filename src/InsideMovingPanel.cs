/*
 * Slides thisArea sideways one item width at a time while cycling three child areas, so the strip
 * can scroll without end. enqueueFunction queues requests, and Update starts them one at a time if
 * their optional start check agrees, stepping thisArea toward the target each frame. On arrival,
 * finishMovement rotates the left, middle and right roles, moves the area that went out of view
 * three widths to the opposite end, and calls the finish callback.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class InsideMovement
{
	public float originPosition;
	public float targetPosition;
	public System.Func<InsideMovement,bool> startMovementCheckCallback;
	public System.Action<InsideMovement,RectTransform> finishMovementCallback;
	public bool isLeft = true;
}

public class InsideMovingPanel : MonoBehaviour {

	public RectTransform thisArea;

	public RectTransform leftArea,middleArea,rightArea;

	private RectTransform _realLeftArea,_realMiddleArea,_realRightArea;

	public RectTransform realLeftArea {
		get {
			return _realLeftArea;
		}
	}

	public RectTransform realMiddleArea {
		get {
			return _realMiddleArea;
		}
	}

	public RectTransform realRightArea {
		get {
			return _realRightArea;
		}
	}
	
	public float speedPerSecondByItem = 2.0f;

	private Queue<InsideMovement> movementQueue = new Queue<InsideMovement>();

	private InsideMovement currentMovement;

	/// <summary>
	/// Width of one item, taken from the middle area in Awake; every step and wrap distance is a
	/// multiple of it.
	/// </summary>
	private float SITEM_WIDTH;
	
	void Awake(){
		SITEM_WIDTH = middleArea.sizeDelta.x;

		_realLeftArea = leftArea;
		_realMiddleArea = middleArea;
		_realRightArea = rightArea;
	}

	


	void Update () {
		if (currentMovement == null) {
			if (movementQueue.Count > 0) {
				var newMoveMent = movementQueue.Dequeue ();
				var startMovement = true;
				if (newMoveMent.startMovementCheckCallback != null) {
					// A movement whose check returns false has already been dequeued, so it is
					// dropped, not retried.
					startMovement = newMoveMent.startMovementCheckCallback.Invoke(newMoveMent);
				}
				if (startMovement) {
					currentMovement = newMoveMent;
					// isLeft moves the content one width toward positive x, otherwise toward
					// negative x.
					var distance = !currentMovement.isLeft ? -1 * SITEM_WIDTH : SITEM_WIDTH;
					currentMovement.originPosition = thisArea.anchoredPosition.x;
					currentMovement.targetPosition = thisArea.anchoredPosition.x + distance;
						
				}
					
			}	
		} else {
				var toLeft = currentMovement.targetPosition > thisArea.anchoredPosition.x ? 1 : -1;
				// Per-frame step: with speed 2 and width 100, a 0.016 s frame moves 3.2 units, so
				// one slide takes half a second.
				var timeFactor=Time.deltaTime * speedPerSecondByItem * SITEM_WIDTH * toLeft;
				// If this step would reach or pass the target in the current direction, the area
				// snaps exactly to the target instead of overshooting.
				if (toLeft * (thisArea.anchoredPosition.x + timeFactor) >= toLeft * currentMovement.targetPosition) {
					thisArea.anchoredPosition = new Vector2(currentMovement.targetPosition, thisArea.anchoredPosition.y);
					finishMovement (currentMovement);
					currentMovement = null;
				} else {
					thisArea.anchoredPosition = new Vector2 (thisArea.anchoredPosition.x + timeFactor, thisArea.anchoredPosition.y);
				}
		}
			
	}


	/// <summary>
	/// Puts thisArea back where the current slide started; finishMovement is not called, so the
	/// area roles stay as they were.
	/// </summary>
	public void reset()
	{
		if (currentMovement != null) {
			thisArea.anchoredPosition = new Vector2(currentMovement.originPosition,thisArea.anchoredPosition.y);
		}
		currentMovement = null;
		movementQueue.Clear();
	}
	



	public void finishMovement(InsideMovement movement){
		
		RectTransform rtResult = null;

		// Moving toward negative x: with width 100, children at -100, 0 and 100, and content now
		// at -100, the old left area jumps from -100 to 200 and shows just right of the visible
		// middle.
		if (!movement.isLeft) {
			RectTransform rtTemp = _realRightArea;
			_realRightArea = _realLeftArea;
			_realLeftArea = _realMiddleArea;
			_realMiddleArea = rtTemp;
			_realRightArea.anchoredPosition = new Vector2(_realRightArea.anchoredPosition.x+3*SITEM_WIDTH,_realRightArea.anchoredPosition.y);
			rtResult = _realRightArea;
		} 
		else {
			RectTransform rtTemp = _realRightArea;
			_realRightArea = _realMiddleArea;
			_realMiddleArea = _realLeftArea;
			_realLeftArea = rtTemp;
			_realLeftArea.anchoredPosition = new Vector2(_realLeftArea.anchoredPosition.x-3*SITEM_WIDTH,_realLeftArea.anchoredPosition.y);
			rtResult = _realLeftArea;
		}

		if (movement.finishMovementCallback != null) {
			movement.finishMovementCallback.Invoke(movement,rtResult);
		}

	}

	public void enqueueFunction(bool isLeft,System.Func<InsideMovement,bool> startMovementCheckCallback = null,System.Action<InsideMovement,RectTransform> finishMovementCallback = null){
		movementQueue.Enqueue (new InsideMovement () {
			isLeft = isLeft,
			startMovementCheckCallback = startMovementCheckCallback,
			finishMovementCallback = finishMovementCallback
		});
	}


}

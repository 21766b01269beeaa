/*
 * Keeps this object on the battle's main camera through TargetFollow. When isFollowingCameraSize
 * is set, it also scales the object by the camera's relative size.
 */
using UnityEngine;

[RequireComponent(typeof(TargetFollow))]
public class FollowingCamera : MonoBehaviour {
    public bool isFollowingCameraSize;
    private IngameCameraSizeAdjust mCameraSizeAdjust;
    private Vector3 originScale;

    void Start() {
        var targetFollow = GetComponent<TargetFollow>();
        targetFollow.m_followTarget = BattleContorller.Instance.m_mainCamera.transform;

        // The Start scale is the base that each frame multiplies, so scaling never compounds.
        originScale = transform.localScale;
        mCameraSizeAdjust = BattleContorller.Instance.m_mainCamera.GetComponent<IngameCameraSizeAdjust>();
    }

    void Update() {
        if (isFollowingCameraSize && ((mCameraSizeAdjust) != null)) {
            transform.localScale = originScale * mCameraSizeAdjust.GetNowRelativeSize();
        }
    }
}

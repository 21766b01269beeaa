/*
 * Contract for per-view state sync, called with a PhotonStream and the message info.
 */
using UnityEngine;

public interface IPunObservable
{
	void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info);
}

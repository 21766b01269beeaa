// Stand-in for PUN's Photon.MonoBehaviour: a MonoBehaviour with a photonView shortcut.
namespace Photon
{
	public class MonoBehaviour : UnityEngine.MonoBehaviour
	{
		public PhotonView photonView
		{
			get { return GetComponent<PhotonView>(); }
		}
	}
}

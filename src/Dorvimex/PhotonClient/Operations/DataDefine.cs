/*
 * Factory delegate types that each turn a string into an EventBase or a ResponseBase.
 */
using Dorvimex.Core.Photon.Operations;

namespace Dorvimex.PhotonClient.Operations
{
	public delegate EventBase CreateEventFromString(string str);
	public delegate ResponseBase CreateResponseFromString(string str);
}

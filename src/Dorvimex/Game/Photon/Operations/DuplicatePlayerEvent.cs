/*
 * Defines an event message rather than a request or response: its Code comes from PhotonEventCode,
 * and it has no fields, so the event code carries all of its meaning.
 */
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using ProtoBuf;

namespace Dorvimex.Game.Photon.Operations
{
  [ProtoContract]
  public class DuplicatePlayerEvent : EventBase {
    private DuplicatePlayerEvent() : base() {}

    /// <summary>
    /// The int argument is ignored; the constructor lets code outside the class create an instance.
    /// </summary>
    public DuplicatePlayerEvent(int dummy) {
    }

    public override byte Code
    {
      get { return (byte)PhotonEventCode.DuplicatePlayerOperation; }
    }

    public override EventBase CreateInstanceFromString(string str)
    {
      DuplicatePlayerEvent tempInstance = new DuplicatePlayerEvent();
      tempInstance.Deserialize(str);
      return tempInstance;
    }

    public override string Serialize()
    {
      return Serialize(this);
    }

    public override void Deserialize(string str)
    {
      DuplicatePlayerEvent tempObject = Deserialize<DuplicatePlayerEvent>(str) as DuplicatePlayerEvent;
      if (tempObject != null) {
      }
    }
  }
}

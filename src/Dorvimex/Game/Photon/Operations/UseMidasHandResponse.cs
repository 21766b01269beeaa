/*
 * Returns the outcome of operation code 24: a result code plus two ItemDBEntity values, priceItem
 * and gainItem. Both items start as new ItemDBEntity objects from their initializers, so an
 * instance from the private constructor never holds null items. The public constructor and
 * Deserialize replace them by reference.
 */
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;

namespace Dorvimex.Game.Photon.Operations
{
    [ProtoBuf.ProtoContract]
    public class UseMidasHandResponse : ResponseBase
    {
        [ProtoBuf.ProtoMember(10)]
        public GameOPResultCode resultCode;
        /// <summary>
        /// Tags 20 and 30 keep the two items apart on the wire. Swapping the numbers would exchange
        /// price and gain for peers built on the current tags.
        /// </summary>
        [ProtoBuf.ProtoMember(20)]
        public ItemDBEntity priceItem = new ItemDBEntity();
        [ProtoBuf.ProtoMember(30)]
        public ItemDBEntity gainItem = new ItemDBEntity();
        UseMidasHandResponse() { }

        public UseMidasHandResponse(GameOPResultCode resultCode, ItemDBEntity priceItem, ItemDBEntity gainItem)
        {
            this.resultCode = resultCode;
            this.priceItem = priceItem;
            this.gainItem = gainItem;
        }

        public override byte Code { get { return 24; } }

        public override ResponseBase CreateInstanceFromString(string str)
        {
            UseMidasHandResponse instance = new UseMidasHandResponse();
            instance.Deserialize(str);
            return instance;
        }

        public override string Serialize()
        {
            return Serialize<UseMidasHandResponse>(this);
        }

        public override void Deserialize(string str)
        {
            UseMidasHandResponse temp = Deserialize<UseMidasHandResponse>(str);
            if (temp != null)
            {
                this.resultCode = temp.resultCode;
                this.priceItem = temp.priceItem;
                this.gainItem = temp.gainItem;
            }
        }
    }
}

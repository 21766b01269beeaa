/*
 * Reply to the SearchPlayer operation bundling a result code, partial player data, an
 * AddFriendState, a hero record and two PlayerArenaData values, under tags 10 to 60. No field has
 * an initializer, so any reference field left unassigned stays null. Deserialize copies all six
 * fields from a temporary parsed instance.
 */
namespace Dorvimex.Game.Photon.Operations {
    using Dorvimex.Game.Entity;
    using Dorvimex.Core.Photon.Operations;
    using Dorvimex.Game.Entity;
    using Dorvimex.Game.Utilities;
    using ProtoBuf;

    [ProtoContract]
    public class SearchPlayerResponse : ResponseBase {
        #region - Fields -        
        [ProtoMember(10)]
        public GameOPResultCode result;
        [ProtoMember(20)]
        public PlayerPartialData player;
        [ProtoMember(30)]
        public AddFriendState state;
        [ProtoMember(40)]
        public HeroDBEntity hero;
        /// <summary>
        /// arenaData and hyperArenaData share a type and are told apart only by tags 50 and 60, so
        /// those tags must not be swapped.
        /// </summary>
        [ProtoMember(50)]
        public PlayerArenaData arenaData;
        [ProtoMember(60)]
        public PlayerArenaData hyperArenaData;
        #endregion

        #region - Constructors -
        SearchPlayerResponse() : base() { }

        /// <summary>
        /// Arguments are assigned one-to-one in declaration order.
        /// </summary>
        public SearchPlayerResponse(GameOPResultCode result, PlayerPartialData player, AddFriendState state, HeroDBEntity hero, PlayerArenaData arenaData, PlayerArenaData hyperArenaData) {
            this.result = result;
            this.player = player;
            this.state = state;
            this.hero = hero;
            this.arenaData = arenaData;
            this.hyperArenaData = hyperArenaData;
        }
        #endregion

        #region - Methods -
        // Publics
        public override string Serialize() {
            return Serialize<SearchPlayerResponse>(this);
        }

        public override void Deserialize(string str) {
            SearchPlayerResponse res = Deserialize<SearchPlayerResponse>(str);

            // A null parse leaves everything unchanged, so a fresh instance has zero enum values
            // and null references.
            if (res != null) {
                result = res.result;
                player = res.player;
                state = res.state;
                hero = res.hero;
                arenaData = res.arenaData;
                // Reference fields are taken over from the parsed object, not copied.
                hyperArenaData = res.hyperArenaData;
            }
        }

        public override ResponseBase CreateInstanceFromString(string str) {
            var res = new SearchPlayerResponse();
            res.Deserialize(str);

            return res;
        }        
        #endregion
        
        #region - Properties -
        public override byte Code {
            get {
                return (byte)PhotonOperationCode.SearchPlayerOperation;
            }
        }
        #endregion
    }
}

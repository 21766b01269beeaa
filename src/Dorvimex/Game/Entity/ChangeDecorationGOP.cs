/*
 * Switches the player's main-screen background or character decoration to a given decoration id.
 * The decoration must exist in the player's decoration table, match the requested type and already
 * be unlocked. check only validates and returns the first failing code. execute stores that code
 * in result and, on a general success, writes the id into the player record field chosen by the
 * type.
 */
using Dorvimex.Core.Data;
using Dorvimex.Game.Factory;
using Dorvimex.Game.IngameData;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.XOperation;

namespace Dorvimex.Game.Entity
{
    public class ChangeDecorationGOP:GameOPBase
    {
        public int decorationId;
        public DecorationType decorationType;

        public ChangeDecorationGOP(DecorationType decorationType,int decorationId):base()
        {
            this.decorationType = decorationType;
            this.decorationId = decorationId;
        }
        public override string levelConstriantName
        {
            get
            {
                return SubSystemType.NoConstraint.ToString();
            }
        }
        public GameOPResultCode check(PlayerData playerData)
        {
            if (!playerData.isSubSystemAvalible(levelConstriantName))
            {
                return GameOPResultCode.PlayerLevelIsNotEnough;
            }
            // The decoration table is built if needed before it is read, in the same order
            // UnlockDecorationGOP uses.
            playerData.tryToConstructDecorationTable();
            if (!playerData.decorationTable.ContainsKey(decorationId))
            {
                return GameOPResultCode.DecorationNotExist;
            }
            DecorationDBEntity tempDecoraion = playerData.decorationTable[decorationId];
            // Rejects an id whose configured type differs from the requested one, so a character
            // decoration cannot be set as the background.
            if (tempDecoraion.excelData.decorationType != decorationType)
            {
                return GameOPResultCode.DecorationTypeNotMatch;
            }
            if (tempDecoraion.decorationUnlock == Utilities.DecorationUnlockType.NotUnlock)
            {
                return GameOPResultCode.DecorationIsNotUnlockYet;
            }
            return GameOPResultCode.Success;
        }
        public override GameOPResultCode execute(PlayerData playerData)
        {
            result = check(playerData);
            if (result.IsGeneralSuccsess())
            {
                // Types other than Main_BG and Main_Char pass check but change nothing, and
                // execute still returns the success code.
                if (decorationType == DecorationType.Main_BG)
                {
                    playerData.playerDBEntity.decorationBackground = decorationId;
                }
                else if(decorationType == DecorationType.Main_Char)
                {
                    playerData.playerDBEntity.decorationCharacter = decorationId;
                }
            }
            return result;
        }

    }
}

/*
 * Decides whether a player may pull a given gacha under a given operation key, and in which mode.
 * It creates the player's per-gacha, per-operation record the first time one is needed. The checks
 * run in order: subsystem level, presence of the gacha row, the enable rule, and VIP eligibility;
 * for XOpEnable, the operation must also exist and be Working. The first failing check returns its
 * code. After the record is found or created, the pull quota and the one-bonus rule can still
 * refuse. Otherwise a free pull is detected from the free-gacha schedule and the cooldown. The
 * code reports one of four modes: free and first, free, first, or normal. gachaDB and allowType
 * stay on the object for later steps.
 */
using System;
using System.Collections.Generic;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Utilities;
using Dorvimex.Core.Data;
using Dorvimex.Game.Factory;
using Dorvimex.Game.XOperation;
using Dorvimex.Core.DataStructures;

namespace Dorvimex.Game.Entity
{
    public class CheckGachaModeGOP : GameOPBase
    {
        public string gachaId = string.Empty;
        public int xopId;
        public BuyGachaAllowType allowType;
        public GachaTimeDBEntity gachaDB;
        public XOperationBase xopBase;

        public CheckGachaModeGOP(string gachaId, int xopId)
        {
            this.gachaId = gachaId;
            this.xopId = xopId;
        }
        public override string levelConstriantName
        {
            get
            {
                return SubSystemType.Gacha.ToString();
            }
        }

        public override GameOPResultCode execute(PlayerData playerData)
        {
            if (!playerData.isSubSystemAvalible(this.levelConstriantName))
                return result = GameOPResultCode.PlayerLevelIsNotEnough;

            if (!DataWithIDManager<GachaExcelEntity, string>.Instance.GetTable.ContainsKey(gachaId))
                return result = GameOPResultCode.GachaIsNotFound;

            GachaExcelEntity info = DataWithIDManager<GachaExcelEntity, string>.Instance.GetTable[gachaId];
            if (info.enableRule == GachaEnableMode.NotOpen)
                return result = GameOPResultCode.GachaIsNotFound;
            // Only operation-gated gachas look up the operation, so for other rules xopBase is not
            // set here. xopId is still used as the record key in every case.
            if (info.enableRule == GachaEnableMode.XOpEnable)
            {
                xopBase = XOperationBaseManager.Instance.GetDataByID(xopId);
                if (xopBase == null)
                    return result = GameOPResultCode.XOperationNotFound;
                XOperationStatus status = xopBase.getOperationStatus(playerData.synchronizedNowTime, playerData);
                if (status != XOperationStatus.Working)
                    return result = GameOPResultCode.XOperationIsNotWorking;
            }


            if (!info.isAvalibleByVIP(playerData))
                return result = GameOPResultCode.GachaRequireHigherVipLevel;

            if (!playerData.gachaDictionary.ContainsKey(gachaId))
            {
                playerData.gachaDictionary.Add(gachaId, new Dictionary<int, GachaTimeDBEntity>());
            }
            // A new record is marked as first-time, with its last update at the minimum date, so a
            // schedule check sees every earlier event. Its free cooldown starts at the current
            // time.
            if (!playerData.gachaDictionary[gachaId].ContainsKey(xopId))
            {
                GachaTimeDBEntity initDBEntity = DataFactoryBase.Instance.CreateGacha(playerData, playerData.playerDBEntity);
                initDBEntity.gachaId = gachaId;
                initDBEntity.xopId = xopId;
                initDBEntity.isFirstTime = true;
                initDBEntity.latestUpdateTime = GameDefinitions.DATETIME_MIN_VALUE;
                initDBEntity.freeCooldownTime = playerData.synchronizedNowTime;
                playerData.gachaDictionary[gachaId].Add(xopId, initDBEntity);
            }
            gachaDB = playerData.gachaDictionary[gachaId][xopId];
            bool isAvalbileFree = false;
            // A maxGachaCount of 0 or less means there is no pull limit. With a maximum of 10, a
            // record whose bonusPoolTime has reached 10 is refused.
            if (info.maxGachaCount > 0 && gachaDB.bonusPoolTime >= info.maxGachaCount)
                return result = GameOPResultCode.GachaNoQuota;
            if (info.disableRule == GachaDisableRule.OneBonusDisable && gachaDB.alreadyGetOneBonus)
                return result = GameOPResultCode.GachaIsDisable;

            if (gachaDB.excelEntity.freeGachaRule == null)
            {
                isAvalbileFree = false;
            }
            else
            {
                DorvimexTuple<DateTime, string> firstEvent = null;
                // When the free-gacha schedule reports an event since latestUpdateTime, the free
                // quota is refilled to the configured amount. latestUpdateTime itself is not
                // written in this method.
                if (gachaDB.excelEntity.freeGachaRule.getLastEvent(gachaDB.latestUpdateTime, playerData.synchronizedNowTime, out firstEvent))
                {
                    gachaDB.freeQuota = gachaDB.excelEntity.freeGachaQuota;
                }
                if (gachaDB.freeQuota > 0)
                {
                    // A free pull needs the cooldown to have fully passed, strictly before now.
                    // For example, a cooldown started at 10:00 with a 30-minute length makes a
                    // free pull available only after 10:30.
                    DateTime availTime = gachaDB.freeCooldownTime.Add(gachaDB.excelEntity.freeGachaCooldown);
                    if (availTime < playerData.synchronizedNowTime)
                    {
                        isAvalbileFree = true;
                    }
                }

            }
            // The free modes take precedence over the first-time mode. Free results set allowType
            // to IsFree, and the others set NoMatter.
            if (isAvalbileFree && gachaDB.isFirstTime)
            {
                allowType = BuyGachaAllowType.IsFree;
                return result = GameOPResultCode.GachaModeIsFreeAndFirst;
            }
            else if (isAvalbileFree)
            {
                allowType = BuyGachaAllowType.IsFree;
                return result = GameOPResultCode.GachaModeIsFree;
            }
            if (gachaDB.isFirstTime)
            {
                allowType = BuyGachaAllowType.NoMatter;
                return result = GameOPResultCode.GachaModeIsFirst;
            }

            allowType = BuyGachaAllowType.NoMatter;
            return result = GameOPResultCode.GachaModeIsNormal;

        }
        public override GameOPResultCode rollback(PlayerData playerData)
        {
            return result = GameOPResultCode.NotSupportRollback;
        }
    
    }
}

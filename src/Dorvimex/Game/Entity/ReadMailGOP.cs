/*
 * Marks one mail as read and grants its attached items. execute only works while result is
 * NotExcute. It looks the mail up by mailKey and returns early for a missing or already read mail.
 * It sets isRead before granting, then passes each gift's itemId and quantity to a new
 * GainItemGOP.
 */
using UnityEngine;
using Dorvimex.Core.DataStructures;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.Factory;

namespace Dorvimex.Game.Entity
{
    //读邮件
    public class ReadMailGOP : GameOPBase
    {
        //前确认信息
        public int mailKey;
        /// <summary>
        /// Filled by execute with the dictionary entry, including when the mail was already read.
        /// </summary>
        public MailDBEntity mail = null;  
         
        public ReadMailGOP(int mailKey)
        {
            this.mailKey = mailKey;
        }

        public override string levelConstriantName
        {
            get
            {
                return SubSystemType.MailBox.ToString();
            }
        }

        /// <summary>
        /// 执行
        /// </summary>
        /// <param name="playerData"></param>
        public override GameOPResultCode execute(PlayerData playerData)
        {
            // Repeated calls return the stored code without paying the gifts again.
            if (this.result == GameOPResultCode.NotExcute)
            {
                if(!playerData.isSubSystemAvalible(this.levelConstriantName))
                {
                    return this.result = GameOPResultCode.PlayerLevelIsNotEnough;
                }
                //0检测邮件存在 
                if (!playerData.mailDictionary.ContainsKey(mailKey))
                {
                    return this.result = GameOPResultCode.NoMailFound;
                }
                //0检测邮件是否已读
                mail = playerData.mailDictionary[mailKey];
                if (mail.isRead)
                {
                    // An already read mail yields a success variant with no grant, which keeps its
                    // gifts from being paid twice.
                    return this.result = GameOPResultCode.SuccessButMailAlreadyRead;
                }
                //1设置为已读
                mail.isRead = true;

                //2玩家获得邮件附加内容
                //2.1如果没有附加道具则返回
                if(mail.giftItems == null || mail.giftItems.Count == 0)
                {
                    // A null or empty giftItems list still counts as Success, since the mail is
                    // already marked read.
                    return this.result = GameOPResultCode.Success;
                }
                foreach (ItemDBEntity itemDB in mail.giftItems)
                {
                    // Each gift is passed by id and quantity rather than as the mail's own
                    // ItemDBEntity.
                    GainItemGOP gainItemGOP = new GainItemGOP(itemDB.itemId, itemDB.quantity, 0);
                    gainItemGOP.execute(playerData);
                } 

                return this.result = GameOPResultCode.Success;
            }
            return result;
        }

        /// <summary>
        /// 回滚
        /// </summary>
        public override GameOPResultCode rollback(PlayerData playerData)
        {
            if (this.result == GameOPResultCode.Success)
            {
            }
            return this.result = GameOPResultCode.NotExcute;
        }
    }
}

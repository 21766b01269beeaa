/*
 * Maps one row of log_payment, recording one in-app purchase attempt for a player on a server: the
 * product, billing type, receipt and transaction identifiers, the outcome code, diamonds granted
 * and refund handling state. The class is also a protobuf contract, but only members with
 * [ProtoMember] travel in serialized form; logPaymentKey, cashPaid, vipDiamond, receipt,
 * transactionID and errorMessage are stored in the database yet left out of the serialized
 * message.
 */
using UnityEngine;
using System;
using System.ComponentModel.DataAnnotations.Schema;
using System.ComponentModel.DataAnnotations;
using ProtoBuf;
using Dorvimex.Core.Data;
using Dorvimex.Game.Factory;
using Dorvimex.Game.Utilities;
namespace Dorvimex.Game.Entity
{
    [Table("log_payment")]
    [ProtoContract]
    public class LogPaymentDBEntity
    {
        public LogPaymentDBEntity()
        {

        }
        [Key]
        public int logPaymentKey
        {
            get;
            set;
        }
        /// <summary>
        /// Protobuf tags rise in steps of ten from 10 to 150; the tag number, not the property
        /// name, identifies a field in serialized data, so changing or reusing a tag makes older
        /// data decode into the wrong member.
        /// </summary>
        [Required]
        [ProtoMember(10)]
        public int memberKey
        {
            get;
            set;
        }
        [ProtoMember(20)]
        [Required]
        public int playerKey
        {
            get;
            set;
        }
        [ProtoMember(30)]
        [Required]
        public int serverId
        {
            get;
            set;
        }
        [Required]
        [ProtoMember(40)]
        public System.DateTime logTime
        {
            get; set;
        }
        [ProtoMember(50)]
        [Required]
        public InAppBillingType billingType
        {
            get;
            set;
        }
        [ProtoMember(60)]
        [Required]
        public string productId
        {
            get;
            set;
        }
        [Required]
        public int cashPaid
        {
            get;
            set;
        }
        [Required]
        public int vipDiamond
        {
            get;
            set;
        }

        /// <summary>
        /// receipt, transactionID and errorMessage are [Required] with no length cap and no
        /// protobuf tag, so they exist only in the stored row.
        /// </summary>
        [Required]
        public string receipt
        {
            get;
            set;
        }
        [Required]
        public string transactionID
        {
            get;
            set;
        }
        [Required]
        public string errorMessage
        {
            get;
            set;
        }
        [Required]
        [ProtoMember(70)]
        public Dorvimex.Game.Utilities.GameOPResultCode result
        {
            get;
            set;

        }
        [ProtoMember(80)]
        [Required]
        public bool isFirstPayment
        {
            get;
            set;
        }
        [Required]
        [ProtoMember(90)]
        public int totalDiamondGain
        {
            get;
            set;
        }


        [Required]
        [ProtoMember(100)]
        public bool isMeanfulForFirstPayment
        {
            get;
            set;
        }

        [Required]
        [ProtoMember(110)]
        public Dorvimex.Game.Utilities.RefundHandleState refundHandleState
        {
            get; set;
        }

        [ProtoMember(120)]
        [Required]
        public int milkSequenceCounter
        {
            get;
            set;
        }
        [Required]
        [ProtoMember(130)]
        public string gainItems
        {
            get;
            set;
        }
        /// <summary>
        /// currentMonsterLevel is the only serialized member without [Required]; as an int it still
        /// reads 0 when never set.
        /// </summary>
        [ProtoMember(140)]
        public int currentMonsterLevel
        {
            get;
            set;
        }
        [ProtoMember(150)]
        [Required]
        public string payload
        {
            get;
            set;
        }

    }
}

/*
 * Maps one row of log_player_exp, recording a single experience gain: the amount gained plus the
 * player's total experience, level and experience value before (the from columns) and after (the
 * to columns) the change, along with an optional request type and four free-text parameters.
 * Unlike the item log it declares no indexes and no protobuf members, so it serves only as a
 * database mapping.
 */
using UnityEngine;
using System;
using System.ComponentModel.DataAnnotations.Schema;
using System.ComponentModel.DataAnnotations;
using ProtoBuf;
using Dorvimex.Core.Data;
using Dorvimex.Game.Factory;
namespace Dorvimex.Game.Entity
{
    [Table("log_player_exp")]
    public class LogPlayerExpDBEntity
    {
        public LogPlayerExpDBEntity()
        {

        }
        [Key]
        public int logPExpKey
        {
            get;
            set;
        }
        /// <summary>
        /// A 64-bit column, as in the item log; this class only stores it and never assigns it.
        /// </summary>
        [Required]
        public long operationCounter
        {
            get;
            set;
        }
        [Required]
        public int memberKey
        {
            get;
            set;
        }
        [Required]
        public int playerKey
        {
            get;
            set;
        }
        [Required]
        public int serverId
        {
            get;
            set;
        }
        [Required]
        public System.DateTime logTime
        {
            get;
            set;
        }
        /// <summary>
        /// No check ties gainValue to the from and to totals; the writer sets every column
        /// separately.
        /// </summary>
        [Required]
        public int gainValue
        {
            get;
            set;
        }
        [Required]
        public int fromTotalExp
        {
            get;
            set;
        }
        [Required]
        public int fromLevel
        {
            get;
            set;
        }
        [Required]
        public int fromExpValue
        {
            get;
            set;
        }

        [Required]
        public int toTotalExp
        {
            get;
            set;
        }
        [Required]
        public int toLevel
        {
            get;
            set;
        }

        [Required]
        public int toExpValue
        {
            get;
            set;
        }
        /// <summary>
        /// The request type and the four parameters lack [Required] and may be null; only their
        /// lengths are capped, at 50 and 100 characters.
        /// </summary>
        [StringLength(50)]
        public string requestType
        {
            get;
            set;
        }
        [StringLength(100)]
        public string param1
        {
            get;
            set;
        }
        [StringLength(100)]
        public string param2
        {
            get;
            set;
        }
        [StringLength(100)]
        public string param3
        {
            get;
            set;
        }
        [StringLength(100)]
        public string param4
        {
            get;
            set;
        }
    }
}

/*
 * Maps one row of the log_item table, recording a single change to a player's holding of one item:
 * the quantity moved, the quantities before and after, and up to four free-text request
 * parameters. The attributes drive the database mapping: [Key] is the identity column, [Required]
 * columns must hold a value, [Index] marks columns indexed for lookup by member, player, server,
 * item and gain or loss, and [StringLength] caps the text columns.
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
    [Table("log_item")]
    public class LogItemDBEntity
    {
        public LogItemDBEntity()
        {

		}
		[Key]
        public int logItemKey {
            get;
            set;
        }
		[Required]
		public long operationCounter
		{
			get;
			set;
		}
	[Required]
		[Index("memberKey")]
		public int memberKey {
			get;
			set;
		}
		[Required]
		[Index("playerKey")]
		public int playerKey {
			get;
			set;
		}
		[Index("serverId")]
		[Required]
		public int serverId {
		    get;
		    set;
		}
	    [Required]
	    public System.DateTime logTime{ get; set; }
	    [Required]
			[Index("isGain")]
			public bool isGain {
				get;
				set;
			}
	[Required]
		[Index("itemId")]
		public int itemId {
			get;
			set;
		}
		/// <summary>
		/// Each int quantity has a float companion with the P suffix (changeQ/changeQP,
		/// beforeQ/beforeQP, afterQ/afterQP); nothing in this class ties before, change and after
		/// together, so the writer fills each pair separately.
		/// </summary>
		[Required]
		public int changeQ {
			get;
			set;
		}
		[Required]
		public float changeQP {
			get;
			set;
		}
		[Required]
		public int beforeQ {
			get;
			set;
        }
        [Required]
        public float beforeQP
        {
            get;
            set;
        }

        [Required]
		public int afterQ {
			get;
			set;
		}
		[Required]
        public float afterQP
        {
            get;
            set;
        }
        /// <summary>
        /// requestType and param1 to param4 carry no [Required], so they may be null; only their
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

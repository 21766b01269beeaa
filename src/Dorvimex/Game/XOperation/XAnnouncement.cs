/*
 * Defines an announcement row stored in table xo_annoucement and serialized with protobuf, whose
 * visibility is derived from a parsed time schedule, plus an empty manager type for it.
 */
using System;
using Dorvimex.Core.Data;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.Entity;
using ProtoBuf;
using System.ComponentModel.DataAnnotations.Schema;
using System.ComponentModel.DataAnnotations;


namespace Dorvimex.Game.XOperation
{
    [ProtoContract]
    [Table("xo_annoucement")]
    public class XAnnouncement : DateTimeEventDataWithID<int>
    {
        [Key]
        [ProtoMember(10)]
        public int key { get; set; }
        // pic for app\res\xOpExplanation
        [ProtoMember(60)]
        [Required]
        [StringLength(500)]
        public string pic { get; set; }

        [Required]
        [ProtoMember(80)]
        [StringLength(1000)]
        public string strDisplayTimeJudger { get; set; }

        /// <summary>
        /// Cached parse of strDisplayTimeJudger. It is built on the first read of displayTimeJudger
        /// and never reset, so changing the string afterwards leaves the schedule unchanged.
        /// </summary>
        [NotMapped]
        private DateTimeJudger _displayTimeJudger = null;
        [NotMapped]
        public DateTimeJudger displayTimeJudger
        {
            get
            {
                if (_displayTimeJudger == null)
                {
                    _displayTimeJudger = DateTimeJudger.convert(strDisplayTimeJudger);
                }
                return _displayTimeJudger;
            }
        }


        [ProtoMember(90)]
        [Required]
        public NavigationType clickAction { get; set; }

        [ProtoMember(100)]
        [Required]
        [StringLength(300)]
        public string clickActionParam { get; set; }

        [ProtoMember(110)]
        [Required]
        public bool isEnable { get; set; }

        public XAnnouncement()
            : base()
        {
        }

        public override int ID
        {
            get { return key; }
        }
        /// <summary>
        /// A disabled announcement is NotEnable whatever dt is. Otherwise the status comes from the
        /// event that getPreviousEvent returns for dt: Display when its label is exactly "Open",
        /// and NotDisplay for any other label.
        /// </summary>
        public XOperationStatus getOperationStatus(DateTime dt)
        {
            if (!isEnable)
            {
                return XOperationStatus.NotEnable;
            }
            else
            {
                var pair = displayTimeJudger.getPreviousEvent(dt);
                if (pair.item2 == "Open") return XOperationStatus.Display;
                return XOperationStatus.NotDisplay;
            }
        }
    }

    public class XAnnouncementManager : DataWithIDManager<XAnnouncement, int>
    {
    }
}

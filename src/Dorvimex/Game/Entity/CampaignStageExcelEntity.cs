/*
 * Holds one campaign stage row, read from CSV through the CSVData translators and serialized by
 * protobuf-net through the ProtoMember numbers. Derived properties turn the raw columns into
 * lists: merged entry and clear items, stage waves copied from the shared wave table, display
 * monsters, and display drop entities. Most of these lists are built on the first read and then
 * kept. Localized texts are looked up by category with ID as the key. Drop tables are parsed from
 * strings into DropItemListGroup lists and rolled by getRandomItems. For the xs_ path,
 * absorbMonstersAndDropItems must be called before fillItemDrop, which rebuilds the drop columns
 * from the absorbed list.
 */
using System.Linq;

namespace Dorvimex.Game.Entity
{
	/// <summary>
	/// カンペーン関係excelEntity
	/// </summary>
	[global::ProtoBuf.ProtoContract]
	public class CampaignStageExcelEntity : DateTimeEventDataWithID<string>
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="Dorvimex.Game.Entity.CampaignStageExcelEntity"/> class.
		/// </summary>
		public CampaignStageExcelEntity()
		{
		}

		/// <summary>
		/// Localization category read by getName. The key passed with it is ID, so the localized
		/// table must hold one entry per chapterId_stageId pair.
		/// </summary>
		private static string s_CampaignStageNameCategory = "CampaignStageNameCategory";

		/// <summary>
		/// Localization category read by getDescription, with ID as the key, in the same way as the
		/// name category.
		/// </summary>
		private static string s_CampaignStageDescCategory = "CampaignStageDescCategory";

		/// <summary>
		/// Localization category read by getBonusText. Unlike the name and description lookups,
		/// that call passes false as the third argument.
		/// </summary>
		private static string s_CampaignStageBonusCategory = "StageBonusTextCategory";

		/// <summary>
		/// Localization category read by getConditionText. Its key is the raw
		/// strRequireHeroProperties text, not ID.
		/// </summary>
		private static string s_CampaignStageConditionCategory = "CampaignStageCondition";

		/// <summary>
		/// irId
		/// </summary>
		public override string ID
		{
			// Composite key made of chapterId, an underscore and stageId. For example, chapterId
			// "c1" and stageId 3 give "c1_3". Every localized text lookup and ToString depends on
			// this exact format, so changing it breaks those lookups.
			get
			{
				return this.chapterId + "_" + this.stageId;
			}
		}

		/// <summary>
		/// 章ID
		/// </summary>
		[global::Dorvimex.Core.Libraries.CSV.CSVData("chapterId")]
		[global::System.ComponentModel.DataAnnotations.Required]
		[global::ProtoBuf.ProtoMember(10)]
		public string chapterId { get; set; }

		/// <summary>
		/// ステージ番号、第〜回
		/// </summary>
		[global::Dorvimex.Core.Libraries.CSV.CSVData("stageId", Translator = "StringToInt")]
		[global::ProtoBuf.ProtoMember(20)]
		[global::System.ComponentModel.DataAnnotations.Required]
		public int stageId { get; set; }

		/// <summary>
		/// Gets or sets the background identifier.
		/// </summary>
		/// <value>The background identifier.</value>
		[global::System.ComponentModel.DataAnnotations.Required]
		[global::ProtoBuf.ProtoMember(25)]
		[global::Dorvimex.Core.Libraries.CSV.CSVData("backgroundId", Translator = "StringToInt")]
		public int backgroundId { get; set; }

		/// <summary>
		/// extra task or not
		/// </summary>
		[global::Dorvimex.Core.Libraries.CSV.CSVData("isExtra", Translator = "StringToTFBool")]
		[global::ProtoBuf.ProtoMember(28)]
		[global::System.ComponentModel.DataAnnotations.Required]
		public bool isExtra { get; set; }

		/// <summary>
		/// 戦う前の解放条件
		/// </summary>
		[global::System.ComponentModel.DataAnnotations.Required]
		[global::ProtoBuf.ProtoMember(35)]
		[global::Dorvimex.Core.Libraries.CSV.CSVData("unlock", Translator = "StringToCampaignCondition")]
		public System.Collections.Generic.Dictionary<global::Dorvimex.Game.Utilities.CampaignCondition, System.Collections.Generic.List<string>> unlock { get; set; }

		/// <summary>
		/// Cache for requireHeroProperties. It is filled from strRequireHeroProperties on the first
		/// read and not refreshed afterwards.
		/// </summary>
		[global::System.ComponentModel.DataAnnotations.Schema.NotMapped]
		private System.Collections.Generic.List<string> _requireHeroProperties;

		/// <summary>
		/// Strings the type of the require hero property.
		/// 
		/// </summary>
		/// <value>The type of the require hero property.</value>
		[global::Dorvimex.Core.Libraries.CSV.CSVData("strRequireHeroProperties")]
		[global::ProtoBuf.ProtoMember(37)]
		public string strRequireHeroProperties { get; set; }

		/// <summary>
		/// Gets the type of the require hero property.
		/// </summary>
		/// <value>The type of the require hero property.</value>
		[global::System.ComponentModel.DataAnnotations.Schema.NotMapped]
		public System.Collections.Generic.List<string> requireHeroProperties
		{
			// Parses strRequireHeroProperties once through the inherited StringToStringList and
			// caches the result. A later assignment to strRequireHeroProperties is not reflected
			// unless the cache is still null.
			get
			{
				if (this._requireHeroProperties == null)
				{
					this._requireHeroProperties = (System.Collections.Generic.List<string>)this.StringToStringList(this.strRequireHeroProperties);
				}
				return this._requireHeroProperties;
			}
		}

		/// <summary>
		/// キャンペインタイプ
		/// </summary>
		[global::Dorvimex.Core.Libraries.CSV.CSVData("campaignReplayAbleType", Translator = "StringToEnumObject", EnumType = typeof(global::Dorvimex.Game.Utilities.CampaignReplayAbleType))]
		[global::ProtoBuf.ProtoMember(40)]
		[global::System.ComponentModel.DataAnnotations.Required]
		public global::Dorvimex.Game.Utilities.CampaignReplayAbleType campaignReplayAbleType { get; set; }

		/// <summary>
		/// clear bonus remove by System
		/// </summary>
		[global::Dorvimex.Core.Libraries.CSV.CSVData("clearBonusItems", Translator = "StringToItemList")]
		[global::ProtoBuf.ProtoMember(42)]
		public System.Collections.Generic.List<global::Dorvimex.Game.Entity.ItemDBEntity> clearBonusItems { get; set; }

		/// <summary>
		/// 表示用の小さいModeのIcon
		/// </summary>
		[global::Dorvimex.Core.Libraries.CSV.CSVData("icon")]
		[global::ProtoBuf.ProtoMember(46)]
		[global::System.ComponentModel.DataAnnotations.StringLength(100)]
		[global::System.ComponentModel.DataAnnotations.Required]
		public string icon { get; set; }

		/// <summary>
		/// Gets the name.
		/// </summary>
		/// <value>The name.</value>
		public string getName
		{
			get
			{
				// Looks up the localized name under the name category, keyed by ID.
				return global::Dorvimex.SevenSouls.Utilities.Localization.Localizer.GetLocalization(global::Dorvimex.Game.Entity.CampaignStageExcelEntity.s_CampaignStageNameCategory, this.ID, true);
			}
		}

		/// <summary>
		/// Gets the description.
		/// </summary>
		/// <value>The description.</value>
		public string getDescription
		{
			get
			{
				// Looks up the localized description under the description category, keyed by ID.
				return global::Dorvimex.SevenSouls.Utilities.Localization.Localizer.GetLocalization(global::Dorvimex.Game.Entity.CampaignStageExcelEntity.s_CampaignStageDescCategory, this.ID, true);
			}
		}

		/// <summary>
		/// 入場エネルギー
		/// </summary>
		[global::Dorvimex.Core.Libraries.CSV.CSVData("enteringEnergy", Translator = "StringToInt")]
		[global::ProtoBuf.ProtoMember(50)]
		[global::System.ComponentModel.DataAnnotations.Required]
		public int enteringEnergy { get; set; }

		/// <summary>
		/// 初クリア時に入手する合計
		/// </summary>
		[global::Dorvimex.Core.Libraries.CSV.CSVData("victoryEnergy", Translator = "StringToInt")]
		[global::ProtoBuf.ProtoMember(60)]
		[global::System.ComponentModel.DataAnnotations.Required]
		public int victoryEnergy { get; set; }

		/// <summary>
		/// Gets the total energy.
		/// </summary>
		/// <value>The total energy.</value>
		public int totalEnergy
		{
			get
			{
				// Sum of the entry cost and the first clear energy. For example, enteringEnergy 6
				// and victoryEnergy 4 give 10.
				return this.enteringEnergy + this.victoryEnergy;
			}
		}

		/// <summary>
		/// 入場アイテム投入最大IDは３つまで
		/// </summary>
		[global::System.ComponentModel.DataAnnotations.Required]
		[global::Dorvimex.Core.Libraries.CSV.CSVData("enteringItem", Translator = "StringToItemList")]
		[global::ProtoBuf.ProtoMember(63)]
		public System.Collections.Generic.List<global::Dorvimex.Game.Entity.ItemDBEntity> enteringItem { get; set; }

		/// <summary>
		/// 初クリア時に入手するアイテム最大IDは５つまで
		/// </summary>
		[global::System.ComponentModel.DataAnnotations.Required]
		[global::Dorvimex.Core.Libraries.CSV.CSVData("victoryItem", Translator = "StringToItemList")]
		[global::ProtoBuf.ProtoMember(66)]
		public System.Collections.Generic.List<global::Dorvimex.Game.Entity.ItemDBEntity> victoryItem { get; set; }

		/// <summary>
		/// Cache for totalItem. It is built once from enteringItem and victoryItem.
		/// </summary>
		[global::System.ComponentModel.DataAnnotations.Schema.NotMapped]
		private System.Collections.Generic.List<global::Dorvimex.Game.Entity.ItemDBEntity> _totalItem;

		/// <summary>
		/// totalItem
		/// </summary>
		/// <value>The total item.</value>
		[global::System.ComponentModel.DataAnnotations.Schema.NotMapped]
		public System.Collections.Generic.List<global::Dorvimex.Game.Entity.ItemDBEntity> totalItem
		{
			// Merges enteringItem and then victoryItem into one list, summing quantities of
			// entries that share an itemId. For example, entering [(101,2)] and victory
			// [(101,3),(202,1)] give [(101,5),(202,1)]. The order follows first appearance. Edits
			// to either source list after the first read are not seen.
			get
			{
				if (this._totalItem == null)
				{
					this._totalItem = new System.Collections.Generic.List<global::Dorvimex.Game.Entity.ItemDBEntity>();
					// A null source list is skipped, so one missing column yields only the other
					// list's items, and two missing columns yield an empty list.
					if (this.enteringItem != null)
					{
						foreach (global::Dorvimex.Game.Entity.ItemDBEntity itemDBEntity in this.enteringItem)
						{
							// Matches on itemId only. Any other fields of a duplicate entry are
							// not merged.
							global::Dorvimex.Game.Entity.ItemDBEntity itemDBEntity2 = this._totalItem.Find((global::Dorvimex.Game.Entity.ItemDBEntity i) => i.itemId == itemDBEntity.itemId);
							if (itemDBEntity2 != null)
							{
								itemDBEntity2.quantity += itemDBEntity.quantity;
							}
							else
							{
								// The first occurrence of an id is stored as a new ItemDBEntity,
								// so the later quantity additions change this entry and not the
								// objects held in enteringItem.
								this._totalItem.Add(new global::Dorvimex.Game.Entity.ItemDBEntity(itemDBEntity.itemId, itemDBEntity.quantity, 0f));
							}
						}
					}
					if (this.victoryItem != null)
					{
						foreach (global::Dorvimex.Game.Entity.ItemDBEntity itemDBEntity3 in this.victoryItem)
						{
							// Same merge as the entering loop. A victory item whose id already
							// came from enteringItem adds to that merged entry.
							global::Dorvimex.Game.Entity.ItemDBEntity itemDBEntity4 = this._totalItem.Find((global::Dorvimex.Game.Entity.ItemDBEntity i) => i.itemId == itemDBEntity3.itemId);
							if (itemDBEntity4 != null)
							{
								itemDBEntity4.quantity += itemDBEntity3.quantity;
							}
							else
							{
								this._totalItem.Add(new global::Dorvimex.Game.Entity.ItemDBEntity(itemDBEntity3.itemId, itemDBEntity3.quantity, 0f));
							}
						}
					}
				}
				return this._totalItem;
			}
		}

		/// <summary>
		/// 初クリア時に入手するプレイヤー経験値
		/// </summary>
		[global::System.ComponentModel.DataAnnotations.Required]
		[global::ProtoBuf.ProtoMember(70)]
		[global::Dorvimex.Core.Libraries.CSV.CSVData("playerExp", Translator = "StringToInt")]
		public int playerExp { get; set; }

		/// <summary>
		/// Gets or sets the hero exp.
		/// </summary>
		/// <value>The hero exp.</value>
		[global::System.ComponentModel.DataAnnotations.Required]
		[global::Dorvimex.Core.Libraries.CSV.CSVData("heroExp", Translator = "StringToInt")]
		[global::ProtoBuf.ProtoMember(73)]
		public int heroExp { get; set; }

		/// <summary>
		/// ステージIDは５つまで
		/// </summary>
		[global::ProtoBuf.ProtoMember(75)]
		[global::Dorvimex.Core.Libraries.CSV.CSVData("stageWaveIdList", Translator = "StringToIntList")]
		public System.Collections.Generic.List<int> stageWaveIdList { get; set; }

		/// <summary>
		/// Cache for stageWaveList, holding this stage's own copies of the wave rows.
		/// </summary>
		[global::System.ComponentModel.DataAnnotations.Schema.NotMapped]
		private System.Collections.Generic.List<global::Dorvimex.Game.Entity.StageWaveExcelEntity> _stageWaveList;

		/// <summary>
		/// Gets the stage wave list.
		/// </summary>
		/// <value>The stage wave list.</value>
		[global::System.ComponentModel.DataAnnotations.Schema.NotMapped]
		public System.Collections.Generic.List<global::Dorvimex.Game.Entity.StageWaveExcelEntity> stageWaveList
		{
			get
			{
				// The list is rebuilt whenever the cache is null or empty. A stage whose ids all
				// fail to resolve therefore queries the wave table again on every read, while a
				// non-empty list is kept.
				if (this._stageWaveList == null || this._stageWaveList.Count == 0)
				{
					this._stageWaveList = new System.Collections.Generic.List<global::Dorvimex.Game.Entity.StageWaveExcelEntity>();
					// Waves keep the order of stageWaveIdList. A repeated id produces a separate
					// copy each time.
					foreach (int id in this.stageWaveIdList)
					{
						// Resolves each id through the generic DataWithIDManager singleton for
						// StageWaveExcelEntity, keyed by int.
						global::Dorvimex.Game.Entity.StageWaveExcelEntity dataByID = global::Dorvimex.Core.Data.DataWithIDManager<global::Dorvimex.Game.Entity.StageWaveExcelEntity, int>.Instance.GetDataByID(id);
						if (dataByID != null)
						{
							// Each wave is a copy of the shared table row given this stage's
							// baseMonsterLevel, so stages sharing a wave keep their own levels.
							// Ids that resolve to null are skipped silently.
							global::Dorvimex.Game.Entity.StageWaveExcelEntity wave = new global::Dorvimex.Game.Entity.StageWaveExcelEntity();
							wave.Copy(dataByID);
							// baseMonsterLevel is read when the list is built. A later change to
							// it does not reach waves already cached in a non-empty list.
							wave.SetBaseLevel(this.baseMonsterLevel);
							this._stageWaveList.Add(wave);
						}
					}
				}
				return this._stageWaveList;
			}
		}

		/// <summary>
		/// Gets or sets the base monster identifier.
		/// </summary>
		/// <value>The base monster identifier.</value>
		[global::Dorvimex.Core.Libraries.CSV.CSVData("baseMonsterLevel", Translator = "StringToInt")]
		[global::System.ComponentModel.DataAnnotations.Required]
		[global::ProtoBuf.ProtoMember(76)]
		public int baseMonsterLevel { get; set; }

		/// <summary>
		/// Gets or sets the boss list.
		/// </summary>
		/// <value>The boss list.</value>
		[global::Dorvimex.Core.Libraries.CSV.CSVData("displayMonsterList", Translator = "StringToIntList")]
		[global::ProtoBuf.ProtoMember(78)]
		[global::System.ComponentModel.DataAnnotations.Schema.NotMapped]
		public System.Collections.Generic.List<int> displayMonsterList { get; set; }

		/// <summary>
		/// Cache for displayMonsterDataList. It is built once from displayMonsterList.
		/// </summary>
		[global::System.ComponentModel.DataAnnotations.Schema.NotMapped]
		private System.Collections.Generic.List<global::Dorvimex.Game.Entity.MonsterExcelEntity> _displayMonsterDataList;

		/// <summary>
		/// Gets the boss list.
		/// </summary>
		/// <value>The boss list.</value>
		[global::System.ComponentModel.DataAnnotations.Schema.NotMapped]
		public System.Collections.Generic.List<global::Dorvimex.Game.Entity.MonsterExcelEntity> displayMonsterDataList
		{
			get
			{
				// Each id in displayMonsterList is resolved through MonsterExcelManager, in column
				// order. Ids that resolve to null are left out, and duplicates are kept.
				if (this._displayMonsterDataList == null)
				{
					this._displayMonsterDataList = new System.Collections.Generic.List<global::Dorvimex.Game.Entity.MonsterExcelEntity>();
					foreach (int id in this.displayMonsterList)
					{
						global::Dorvimex.Game.Entity.MonsterExcelEntity dataByID = global::Dorvimex.Game.Entity.MonsterExcelManager.Instance.GetDataByID(id);
						if (dataByID != null)
						{
							// Unlike the waves above, the entity returned by the manager is added
							// directly, without a Copy.
							this._displayMonsterDataList.Add(dataByID);
						}
					}
				}
				return this._displayMonsterDataList;
			}
		}

		/// <summary>
		/// 表示用
		/// このステージの敵や経過でもらえる全アイテムを表記する
		/// </summary>
		[global::Dorvimex.Core.Libraries.CSV.CSVData("displayDropItems", Translator = "StringToIntList")]
		[global::System.ComponentModel.DataAnnotations.Schema.NotMapped]
		[global::ProtoBuf.ProtoMember(80)]
		public System.Collections.Generic.List<int> displayDropItems { get; set; }

		/// <summary>
		/// 実際ドロップ表
		/// </summary>
		[global::ProtoBuf.ProtoMember(90)]
		[global::System.ComponentModel.DataAnnotations.Schema.NotMapped]
		[global::Dorvimex.Core.Libraries.CSV.CSVData("realDropItems", Translator = "StringToDropGroupList")]
		public System.Collections.Generic.List<global::Dorvimex.Game.Entity.DropItemListGroup> realDropItems { get; set; }

		/// <summary>
		/// 共同作戦ホストドロップ表
		/// </summary>
		[global::ProtoBuf.ProtoMember(92)]
		[global::Dorvimex.Core.Libraries.CSV.CSVData("coopHostDrops", Translator = "StringToDropGroupList")]
		[global::System.ComponentModel.DataAnnotations.Schema.NotMapped]
		public System.Collections.Generic.List<global::Dorvimex.Game.Entity.DropItemListGroup> coopHostDrops { get; set; }

		/// <summary>
		/// 共同作戦クライアントドロップ表
		/// </summary>
		[global::Dorvimex.Core.Libraries.CSV.CSVData("coopClientDrops", Translator = "StringToDropGroupList")]
		[global::ProtoBuf.ProtoMember(94)]
		[global::System.ComponentModel.DataAnnotations.Schema.NotMapped]
		public System.Collections.Generic.List<global::Dorvimex.Game.Entity.DropItemListGroup> coopClientDrops { get; set; }

		/// <summary>
		/// 強制的にItemを復活するか否か
		/// </summary>
		[global::ProtoBuf.ProtoMember(100)]
		[global::Dorvimex.Core.Libraries.CSV.CSVData("isAllowToRefresh", Translator = "StringToTFBool")]
		[global::System.ComponentModel.DataAnnotations.Required]
		public bool isAllowToRefresh { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether this instance is allow to sweep.
		/// </summary>
		/// <value><c>true</c> if this instance is allow to sweep; otherwise, <c>false</c>.</value>
		[global::System.ComponentModel.DataAnnotations.Required]
		[global::Dorvimex.Core.Libraries.CSV.CSVData("isAllowToSweep", Translator = "StringToTFBool")]
		[global::ProtoBuf.ProtoMember(110)]
		public bool isAllowToSweep { get; set; }

		/// <summary>
		/// BGMを再生する場合、BGMファイル名を入力する。
		/// </summary>
		[global::Dorvimex.Core.Libraries.CSV.CSVData("BGM")]
		[global::ProtoBuf.ProtoMember(130)]
		[global::System.ComponentModel.DataAnnotations.StringLength(100)]
		[global::System.ComponentModel.DataAnnotations.Required]
		public string BGM { get; set; }

		/// <summary>
		/// 時間制限を行う場合に設定する。
		/// </summary>
		[global::ProtoBuf.ProtoMember(140)]
		[global::Dorvimex.Core.Libraries.CSV.CSVData("TimeLimit", Translator = "StringToInt")]
		[global::System.ComponentModel.DataAnnotations.Required]
		public int TimeLimit { get; set; }

		/// <summary>
		/// ステージ開始前に表示するイベント/system/jp/story-[storyId]に該当する番号を入力する
		/// </summary>
		[global::Dorvimex.Core.Libraries.CSV.CSVData("storyStart", Translator = "StringToIntNullReturnNegative")]
		[global::ProtoBuf.ProtoMember(150)]
		[global::System.ComponentModel.DataAnnotations.Required]
		public int storyStart { get; set; }

		/// <summary>
		/// 最終WAVE実行直前に表示するイベント/system/jp/story-[storyId]に該当する番号を入力する
		/// </summary>
		[global::Dorvimex.Core.Libraries.CSV.CSVData("storyBeforeLast", Translator = "StringToIntNullReturnNegative")]
		[global::ProtoBuf.ProtoMember(153)]
		[global::System.ComponentModel.DataAnnotations.Required]
		public int storyBeforeLast { get; set; }

		/// <summary>
		/// ステージ完了時に表示するイベント/system/jp/story-[storyId]に該当する番号を入力する
		/// </summary>
		[global::Dorvimex.Core.Libraries.CSV.CSVData("storyFinish", Translator = "StringToIntNullReturnNegative")]
		[global::ProtoBuf.ProtoMember(156)]
		[global::System.ComponentModel.DataAnnotations.Required]
		public int storyFinish { get; set; }

		/// <summary>
		/// ステージ失敗時に表示するイベント/system/jp/story-[storyId]に該当する番号を入力する
		/// </summary>
		[global::Dorvimex.Core.Libraries.CSV.CSVData("storyLose", Translator = "StringToIntNullReturnNegative")]
		[global::System.ComponentModel.DataAnnotations.Required]
		[global::ProtoBuf.ProtoMember(158)]
		public int storyLose { get; set; }

		/// <summary>
		/// Gets or sets the campaign star rule1.
		/// </summary>
		/// <value>The campaign star rule1.</value>
		[global::Dorvimex.Core.Libraries.CSV.CSVData("campaignStarRule1", Translator = "StringToCampaignStarData")]
		[global::ProtoBuf.ProtoMember(201)]
		[global::System.ComponentModel.DataAnnotations.Schema.NotMapped]
		public global::Dorvimex.Game.Entity.CampaignStarData campaignStarRule1 { get; set; }

		public string getBonusText
		{
			get
			{
				// Same lookup pattern as getName but under the bonus category, with false as the
				// third argument.
				return global::Dorvimex.SevenSouls.Utilities.Localization.Localizer.GetLocalization(global::Dorvimex.Game.Entity.CampaignStageExcelEntity.s_CampaignStageBonusCategory, this.ID, false);
			}
		}

		/// <summary>
		/// Gets or sets the campaign star rule2.
		/// </summary>
		/// <value>The campaign star rule2.</value>
		[global::Dorvimex.Core.Libraries.CSV.CSVData("campaignStarRule2", Translator = "StringToCampaignStarData")]
		[global::ProtoBuf.ProtoMember(202)]
		[global::System.ComponentModel.DataAnnotations.Schema.NotMapped]
		public global::Dorvimex.Game.Entity.CampaignStarData campaignStarRule2 { get; set; }

		/// <summary>
		/// Gets or sets the campaign star rule3.
		/// </summary>
		/// <value>The campaign star rule3.</value>
		[global::ProtoBuf.ProtoMember(203)]
		[global::System.ComponentModel.DataAnnotations.Schema.NotMapped]
		[global::Dorvimex.Core.Libraries.CSV.CSVData("campaignStarRule3", Translator = "StringToCampaignStarData")]
		public global::Dorvimex.Game.Entity.CampaignStarData campaignStarRule3 { get; set; }

		/// <summary>
		/// Gets the condition text.
		/// </summary>
		/// <value>The condition text.</value>
		public string getConditionText
		{
			get
			{
				// The key is the unparsed strRequireHeroProperties string, so the whole column
				// text must match a key in the condition category.
				return global::Dorvimex.SevenSouls.Utilities.Localization.Localizer.GetLocalization(global::Dorvimex.Game.Entity.CampaignStageExcelEntity.s_CampaignStageConditionCategory, this.strRequireHeroProperties, true);
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether this instance is allow to use friend.
		/// </summary>
		/// <value><c>true</c> if this instance is allow to use friend; otherwise, <c>false</c>.</value>
		[global::Dorvimex.Core.Libraries.CSV.CSVData("isAbleToUseFriend", Translator = "StringToTFBool")]
		[global::ProtoBuf.ProtoMember(210)]
		[global::System.ComponentModel.DataAnnotations.Required]
		public bool isAbleToUseFriend { get; set; }

		/// <summary>
		/// Parsed by StringToEnumObject into CampaignCoopType, so the column holds an enum name
		/// rather than a true/false value.
		/// </summary>
		[global::Dorvimex.Core.Libraries.CSV.CSVData("isAbleToCoop", Translator = "StringToEnumObject", EnumType = typeof(global::Dorvimex.Game.Utilities.CampaignCoopType))]
		[global::ProtoBuf.ProtoMember(220)]
		[global::System.ComponentModel.DataAnnotations.Required]
		public global::Dorvimex.Game.Utilities.CampaignCoopType isAbleToCoop { get; set; }

		[global::Dorvimex.Core.Libraries.CSV.CSVData("isCoopJoinNeedEnergy", Translator = "StringToTFBool")]
		[global::ProtoBuf.ProtoMember(230)]
		[global::System.ComponentModel.DataAnnotations.Required]
		public bool isCoopJoinNeedEnergy { get; set; }

		/// <summary>
		/// Carries Key and Required but has no ProtoMember and no CSVData, so protobuf
		/// serialization and CSV loading in this class do not carry it.
		/// </summary>
		[global::System.ComponentModel.DataAnnotations.Required]
		[global::System.ComponentModel.DataAnnotations.Key]
		public int xs_stage_key { get; set; }

		/// <summary>
		/// Like xs_stage_key, it has no ProtoMember or CSVData attribute, so protobuf serialization
		/// and CSV loading do not carry it.
		/// </summary>
		[global::System.ComponentModel.DataAnnotations.Required]
		public bool xs_is_enable { get; set; }

		/// <summary>
		/// Serialized as ProtoMember 1010 but has no CSVData attribute, so CSV loading does not
		/// fill it.
		/// </summary>
		[global::System.ComponentModel.DataAnnotations.StringLength(100)]
		[global::System.ComponentModel.DataAnnotations.Required]
		[global::ProtoBuf.ProtoMember(1010)]
		public string xs_name { get; set; }

		/// <summary>
		/// Serialized as ProtoMember 1020 and has no CSVData attribute, so CSV loading does not
		/// fill it.
		/// </summary>
		[global::ProtoBuf.ProtoMember(1020)]
		[global::System.ComponentModel.DataAnnotations.StringLength(300)]
		[global::System.ComponentModel.DataAnnotations.Required]
		public string xs_description { get; set; }

		/// <summary>
		/// Set by absorbMonstersAndDropItems and serialized as ProtoMember 1040.
		/// </summary>
		[global::ProtoBuf.ProtoMember(1040)]
		public System.Collections.Generic.List<global::Dorvimex.Game.Entity.XS_MonsterDBEntity> xsMonsterList { get; set; }

		/// <summary>
		/// Set by absorbMonstersAndDropItems. fillItemDrop reads it to rebuild displayDropItems and
		/// realDropItems.
		/// </summary>
		[global::ProtoBuf.ProtoMember(1050)]
		public System.Collections.Generic.List<global::Dorvimex.Game.Entity.XS_ItemDropDBEntity> xsItemDropList { get; set; }

		/// <summary>
		/// Stores both lists by reference without copying or validating them. Call this before
		/// fillItemDrop, which reads xsItemDropList.
		/// </summary>
		public void absorbMonstersAndDropItems(System.Collections.Generic.List<global::Dorvimex.Game.Entity.XS_MonsterDBEntity> monsters, System.Collections.Generic.List<global::Dorvimex.Game.Entity.XS_ItemDropDBEntity> itemDrops)
		{
			this.xsMonsterList = monsters;
			this.xsItemDropList = itemDrops;
		}

		public void fillItemDrop()
		{
			// Does nothing when xsItemDropList is null or empty, so the CSV drop columns stay in
			// place in that case.
			if (this.xsItemDropList != null && this.xsItemDropList.Count > 0)
			{
				// Replaces both drop columns outright. Whatever CSV parsing put into
				// displayDropItems and realDropItems is discarded, not merged.
				this.displayDropItems = new System.Collections.Generic.List<int>();
				this.realDropItems = new System.Collections.Generic.List<global::Dorvimex.Game.Entity.DropItemListGroup>();
				global::Dorvimex.Game.Entity.DropItemListGroup dropItemListGroup = new global::Dorvimex.Game.Entity.DropItemListGroup();
				global::Dorvimex.Game.Entity.DropItemListData dropItemListData = new global::Dorvimex.Game.Entity.DropItemListData
				{
					// dropExcelEntityId and excelEntity.id get the same literal. excelEntity is
					// attached directly below instead of being looked up by that id. A groupChance
					// of 1 is set on this single entry.
					dropExcelEntityId = "xs_real_temp",
					groupChance = 1
				};
				dropItemListData.excelEntity = new global::Dorvimex.Game.Entity.DropItemListEntity();
				dropItemListData.excelEntity.id = "xs_real_temp";
				dropItemListData.excelEntity.dropItemsData = new System.Collections.Generic.List<global::Dorvimex.Game.Entity.DropItemEntry>();
				// The group is added to realDropItems before the loop fills dropItemsData. The
				// loop adds to the same list object, so entries added later still show up in
				// realDropItems.
				dropItemListGroup.dropItemListDataList.Add(dropItemListData);
				this.realDropItems.Add(dropItemListGroup);
				foreach (global::Dorvimex.Game.Entity.XS_ItemDropDBEntity xs_ItemDropDBEntity in this.xsItemDropList)
				{
					// Display entries only feed the display id list, and NormalDrop entries become
					// real drop entries. Any other XS_ItemDropType value is ignored.
					if (xs_ItemDropDBEntity.xsDropType == global::Dorvimex.Game.Entity.XS_ItemDropType.Display)
					{
						this.displayDropItems.Add(xs_ItemDropDBEntity.itemId);
					}
					else if (xs_ItemDropDBEntity.xsDropType == global::Dorvimex.Game.Entity.XS_ItemDropType.NormalDrop)
					{
						dropItemListData.excelEntity.dropItemsData.Add(xs_ItemDropDBEntity.getDropItemEntry());
					}
				}
			}
		}

		public global::Dorvimex.Game.Entity.CampaignChapterExcelEntity getChapterExcelEntity
		{
			get
			{
				// Looks up the chapter by chapterId on every read, with no cache. episodeId,
				// maximumQuota and isAbleToEncountRaidBoss all dereference this result directly.
				return global::Dorvimex.Game.Entity.CampaignChapterExcelManager.Instance.GetDataByID(this.chapterId);
			}
		}

		/// <summary>
		/// Cache for displayDropItemsEntity. It is not cleared by fillItemDrop, so read the
		/// property only after any fillItemDrop call.
		/// </summary>
		private System.Collections.Generic.List<global::Dorvimex.Game.Entity.ItemDBEntity> _displayDropItemsEntity;

		public System.Collections.Generic.List<global::Dorvimex.Game.Entity.ItemDBEntity> displayDropItemsEntity
		{
			get
			{
				// Builds one ItemDBEntity per id in displayDropItems, in order and with duplicates
				// kept. Only itemId is set, and the other fields stay at the ItemDBEntity
				// defaults.
				if (this._displayDropItemsEntity == null)
				{
					this._displayDropItemsEntity = new System.Collections.Generic.List<global::Dorvimex.Game.Entity.ItemDBEntity>();
					foreach (int itemId in this.displayDropItems)
					{
						global::Dorvimex.Game.Entity.ItemDBEntity itemDBEntity = new global::Dorvimex.Game.Entity.ItemDBEntity();
						itemDBEntity.itemId = itemId;
						this._displayDropItemsEntity.Add(itemDBEntity);
					}
				}
				return this._displayDropItemsEntity;
			}
		}

		/// <summary>
		/// Cache for displayCoopDropItemsEntity. It is built once from coopClientDrops.
		/// </summary>
		private System.Collections.Generic.List<global::Dorvimex.Game.Entity.ItemDBEntity> _displayCoopDropItemsEntity;

		public System.Collections.Generic.List<global::Dorvimex.Game.Entity.ItemDBEntity> displayCoopDropItemsEntity
		{
			get
			{
				if (this._displayCoopDropItemsEntity == null)
				{
					// Collects the distinct item ids reachable from coopClientDrops, walking each
					// group, then each data entry's excelEntity, then its dropItemsData, in
					// first-seen order. For example, entries 5, 7, 5 give entities for 5 and 7.
					this._displayCoopDropItemsEntity = new System.Collections.Generic.List<global::Dorvimex.Game.Entity.ItemDBEntity>();
					System.Collections.Generic.List<int> list = new System.Collections.Generic.List<int>();
					foreach (global::Dorvimex.Game.Entity.DropItemListGroup dropItemListGroup in this.coopClientDrops)
					{
						foreach (global::Dorvimex.Game.Entity.DropItemListData dropItemListData in dropItemListGroup.dropItemListDataList)
						{
							foreach (global::Dorvimex.Game.Entity.DropItemEntry dropItemEntry in dropItemListData.excelEntity.dropItemsData)
							{
								// List.Contains keeps the ids unique while keeping their
								// first-seen order, which a plain set would not promise.
								if (!list.Contains(dropItemEntry.itemId))
								{
									list.Add(dropItemEntry.itemId);
								}
							}
						}
					}
					foreach (int itemId in list)
					{
						// As with displayDropItemsEntity, only itemId is set. The entries are for
						// display and carry no quantity.
						global::Dorvimex.Game.Entity.ItemDBEntity itemDBEntity = new global::Dorvimex.Game.Entity.ItemDBEntity();
						itemDBEntity.itemId = itemId;
						this._displayCoopDropItemsEntity.Add(itemDBEntity);
					}
				}
				return this._displayCoopDropItemsEntity;
			}
		}

		/// <summary>
		/// Rolls each group through DropItemListGroup.getRandomItems, joins the results, then
		/// merges them by itemId. For example, rolls of (101,2) and (101,3) become one (101,5).
		/// quantityPoint is summed in the same way.
		/// </summary>
		public System.Collections.Generic.List<global::Dorvimex.Game.Entity.ItemDBEntity> getRandomItems(System.Collections.Generic.List<global::Dorvimex.Game.Entity.DropItemListGroup> dropGroups)
		{
			System.Collections.Generic.List<global::Dorvimex.Game.Entity.ItemDBEntity> list = new System.Collections.Generic.List<global::Dorvimex.Game.Entity.ItemDBEntity>();
			foreach (global::Dorvimex.Game.Entity.DropItemListGroup dropItemListGroup in dropGroups)
			{
				System.Collections.Generic.List<global::Dorvimex.Game.Entity.ItemDBEntity> randomItems = dropItemListGroup.getRandomItems();
				list.AddRange(randomItems);
			}
			System.Collections.Generic.Dictionary<int, global::Dorvimex.Game.Entity.ItemDBEntity> dictionary = new System.Collections.Generic.Dictionary<int, global::Dorvimex.Game.Entity.ItemDBEntity>();
			foreach (global::Dorvimex.Game.Entity.ItemDBEntity itemDBEntity in list)
			{
				// The first entity seen for an id becomes the merged entry. Later quantities are
				// added into that object, so it changes after being returned by the group roll.
				if (!dictionary.ContainsKey(itemDBEntity.itemId))
				{
					dictionary.Add(itemDBEntity.itemId, itemDBEntity);
				}
				else
				{
					dictionary[itemDBEntity.itemId].quantity += itemDBEntity.quantity;
					dictionary[itemDBEntity.itemId].quantityPoint += itemDBEntity.quantityPoint;
				}
			}
			// The output order comes from Dictionary enumeration, which the language does not
			// specify. Callers should not depend on the order.
			return (from a in dictionary
			select a.Value).ToList<global::Dorvimex.Game.Entity.ItemDBEntity>();
		}

		/// <summary>
		/// Gets the random drop items.
		/// 
		/// </summary>
		/// <returns>The random drop items.</returns>
		public System.Collections.Generic.List<global::Dorvimex.Game.Entity.ItemDBEntity> getRandomDropItems()
		{
			// Rolls realDropItems, which is either the CSV-parsed table or the single-group table
			// built by fillItemDrop.
			return this.getRandomItems(this.realDropItems);
		}

		/// <summary>
		/// Gets the random sweep items.
		/// </summary>
		/// <returns>The random sweep items.</returns>
		public System.Collections.Generic.List<global::Dorvimex.Game.Entity.ItemDBEntity> getRandomSweepItems()
		{
			// Sweep results hold only the hero experience potion item, never the drop tables.
			System.Collections.Generic.List<global::Dorvimex.Game.Entity.ItemDBEntity> list = new System.Collections.Generic.List<global::Dorvimex.Game.Entity.ItemDBEntity>();
			// A heroExp of zero or below gives an empty list.
			if (this.heroExp > 0)
			{
				// The quantity is heroExp times 2.7, rounded to a whole number. For example,
				// heroExp 10 gives 27 potions.
				list.Add(new global::Dorvimex.Game.Entity.ItemDBEntity(global::Dorvimex.Game.Utilities.GameDefinitions.Instance.ITEM_HERO_EXP_POTION_ID, (int)global::System.Math.Round((double)this.heroExp * 2.7, 0), 0f));
			}
			return list;
		}

		/// <summary>
		/// Strings the type of the drop item list.
		/// 
		/// </summary>
		/// <returns>The drop item list.</returns>
		/// <param name="str">String.</param>
		public object StringToDropGroupList(string str)
		{
			// Splits the column into inner string lists through the inherited
			// StringToListOfStringList. Each inner list becomes one DropItemListGroup.
			System.Collections.Generic.List<global::Dorvimex.Core.Data.StringList> list = (System.Collections.Generic.List<global::Dorvimex.Core.Data.StringList>)this.StringToListOfStringList(str);
			System.Collections.Generic.List<global::Dorvimex.Game.Entity.DropItemListGroup> list2 = new System.Collections.Generic.List<global::Dorvimex.Game.Entity.DropItemListGroup>();
			foreach (global::Dorvimex.Core.Data.StringList strList in list)
			{
				// A null result means the inner list was empty, and such groups are left out
				// entirely.
				global::Dorvimex.Game.Entity.DropItemListGroup dropItemListGroup = this.stringListToDropListGroup(strList);
				if (dropItemListGroup != null)
				{
					list2.Add(dropItemListGroup);
				}
			}
			return list2;
		}

		/// <summary>
		/// Returns null only for an empty inner list. Otherwise it returns a group, which may be
		/// empty when every entry fails to parse.
		/// </summary>
		private global::Dorvimex.Game.Entity.DropItemListGroup stringListToDropListGroup(global::Dorvimex.Core.Data.StringList strList)
		{
			global::Dorvimex.Game.Entity.DropItemListGroup dropItemListGroup = new global::Dorvimex.Game.Entity.DropItemListGroup();
			if (strList.List.Count > 0)
			{
				foreach (string str in strList.List)
				{
					global::Dorvimex.Game.Entity.DropItemListData dropItemListData = this.stringToDropListEntry(str);
					if (dropItemListData != null)
					{
						dropItemListGroup.dropItemListDataList.Add(dropItemListData);
					}
				}
				return dropItemListGroup;
			}
			return null;
		}

		/// <summary>
		/// Parses one "id=chance" token. For example, "dropA=30" gives dropExcelEntityId "dropA"
		/// and groupChance 30. Text after a second '=' is ignored.
		/// </summary>
		private global::Dorvimex.Game.Entity.DropItemListData stringToDropListEntry(string str)
		{
			string[] array = str.Split(new char[]
			{
				'='
			});
			global::Dorvimex.Game.Entity.DropItemListData result;
			try
			{
				result = new global::Dorvimex.Game.Entity.DropItemListData
				{
					dropExcelEntityId = array[0],
					groupChance = global::System.Convert.ToInt32(array[1])
				};
			}
			catch (global::System.Exception)
			{
				// A token with no '=' (index out of range) or a non-numeric chance
				// (FormatException) lands here. It yields null, and the caller skips it.
				result = null;
			}
			return result;
		}

		/// <summary>
		/// Strings the type of the campaign star data.
		/// 
		/// </summary>
		/// <returns>The campaign star data.</returns>
		/// <param name="str">String.</param>
		public object StringToCampaignStarData(string str)
		{
			// The first token is parsed as a CampaignStarRuleType, and the remaining tokens become
			// requiementParams in order. For example, tokens [X, 3] give ruleType X and params
			// ["3"].
			global::Dorvimex.Game.Entity.CampaignStarData campaignStarData = new global::Dorvimex.Game.Entity.CampaignStarData();
			global::System.Collections.Generic.List<string> list = (global::System.Collections.Generic.List<string>)this.StringToStringList(str);
			// When the string yields no tokens, ruleType and requiementParams keep their
			// CampaignStarData defaults.
			if (list.Count > 0)
			{
				campaignStarData.ruleType = (global::Dorvimex.Game.Utilities.CampaignStarRuleType)this.StringToEnumObject(list[0], typeof(global::Dorvimex.Game.Utilities.CampaignStarRuleType));
				campaignStarData.requiementParams = new System.Collections.Generic.List<string>();
				for (int i = 1; i < list.Count; i++)
				{
					campaignStarData.requiementParams.Add(list[i]);
				}
			}
			return campaignStarData;
		}

		/// <summary>
		/// Items the string to list.
		/// 
		/// </summary>
		/// <param name="str">String.</param>
		public object StringToItemList(string str)
		{
			// Line breaks are stripped first, so cells that span several lines parse as one
			// string.
			str = str.Replace("\n", string.Empty);
			str = str.Replace("\r", string.Empty);
			if (str == string.Empty || str == null)
			{
				return new System.Collections.Generic.List<global::Dorvimex.Game.Entity.ItemDBEntity>();
			}
			global::Dorvimex.Core.Data.DataBase dataBase = new global::Dorvimex.Core.Data.DataBase();
			System.Collections.Generic.List<global::Dorvimex.Game.Entity.ItemDBEntity> list = new System.Collections.Generic.List<global::Dorvimex.Game.Entity.ItemDBEntity>();
			// Parsing goes through a new DataBase instance rather than this entity.
			System.Collections.Generic.List<global::Dorvimex.Core.Data.StringList> list2 = (System.Collections.Generic.List<global::Dorvimex.Core.Data.StringList>)dataBase.StringToListOfStringList(str);
			foreach (global::Dorvimex.Core.Data.StringList stringList in list2)
			{
				// Only inner lists of exactly two tokens, id then quantity, are used. For example,
				// [101, 5] gives item 101 with quantity 5. Lists of other lengths are skipped
				// silently.
				if (stringList.List.Count == 2)
				{
					try
					{
						global::Dorvimex.Game.Entity.ItemDBEntity itemDBEntity = new global::Dorvimex.Game.Entity.ItemDBEntity();
						itemDBEntity.itemId = global::System.Convert.ToInt32(stringList.List[0]);
						itemDBEntity.quantity = global::System.Convert.ToInt32(stringList.List[1]);
						// An entry is added only after both conversions succeed. A non-numeric
						// token drops just that pair through the empty catch.
						list.Add(itemDBEntity);
					}
					catch (global::System.Exception)
					{
					}
				}
			}
			return list;
		}

		/// <summary>
		/// Strings to campaign condition.
		/// 
		/// </summary>
		/// <returns>The to campaign condition.</returns>
		/// <param name="str">String.</param>
		public object StringToCampaignCondition(string str)
		{
			// Builds a map from condition to parameters. Each inner list's first token is the enum
			// name and the rest are the parameters. Empty text yields an empty map rather than
			// null.
			System.Collections.Generic.Dictionary<global::Dorvimex.Game.Utilities.CampaignCondition, System.Collections.Generic.List<string>> dictionary = new System.Collections.Generic.Dictionary<global::Dorvimex.Game.Utilities.CampaignCondition, System.Collections.Generic.List<string>>();
			str = str.Replace("\n", string.Empty);
			str = str.Replace("\r", string.Empty);
			if (str != string.Empty && str != null)
			{
				System.Collections.Generic.List<global::Dorvimex.Core.Data.StringList> list = (System.Collections.Generic.List<global::Dorvimex.Core.Data.StringList>)this.StringToListOfStringList(str);
				foreach (global::Dorvimex.Core.Data.StringList strList in list)
				{
					try
					{
						// Enum.Parse is case-sensitive and also accepts numeric text. An unknown
						// name throws and is swallowed below, so that entry is dropped.
						global::Dorvimex.Game.Utilities.CampaignCondition key = (global::Dorvimex.Game.Utilities.CampaignCondition)global::System.Enum.Parse(typeof(global::Dorvimex.Game.Utilities.CampaignCondition), strList.List[0]);
						System.Collections.Generic.List<string> list2 = new System.Collections.Generic.List<string>();
						for (int i = 1; i < strList.List.Count; i++)
						{
							list2.Add(strList.List[i]);
						}
						// Dictionary.Add throws on a repeated condition, and the catch drops it.
						// The first occurrence of each condition is the one kept.
						dictionary.Add(key, list2);
					}
					catch (global::System.Exception)
					{
					}
				}
			}
			return dictionary;
		}

		/// <summary>
		/// Is the allow to enter.
		/// </summary>
		/// <returns><c>true</c>, if to enter was ised alloyed, <c>false</c> otherwise.</returns>
		/// <param name="hero">Hero.</param>
		public bool isAllowToEnter(global::Dorvimex.Game.Entity.HeroExcelEntity hero)
		{
			// No required properties means every hero may enter.
			if (this.requireHeroProperties == null || this.requireHeroProperties.Count == 0)
			{
				return true;
			}
			// The requirements are an OR: one matching property is enough. For example,
			// requirements [fire, water] admit a hero whose heroProperties contain water.
			foreach (string text in this.requireHeroProperties)
			{
				if (hero.heroProperties.Contains(text))
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Is the allow to enter.
		/// </summary>
		/// <returns><c>true</c>, if to enter was ised alloyed, <c>false</c> otherwise.</returns>
		/// <param name="heroTeam">Hero team.</param>
		public bool isAllowToEnter(global::Dorvimex.Game.Entity.HeroTeamDBEntity heroTeam)
		{
			// Every hero in the team must pass the single-hero check. The first failure returns
			// false at once.
			using (System.Collections.Generic.List<global::Dorvimex.Game.Entity.HeroExcelEntity>.Enumerator enumerator = heroTeam.getHeroExcelList().GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					global::Dorvimex.Game.Entity.HeroExcelEntity hero = enumerator.Current;
					if (!this.isAllowToEnter(hero))
					{
						return false;
					}
				}
			}
			// The mercenary, when present, must pass the same check. An empty team with no
			// mercenary is allowed.
			return heroTeam.mercenaryData == null || this.isAllowToEnter(heroTeam.mercenaryData.item2.heroExcelEntity);
		}

		/// <summary>
		/// Gets or sets the episode identifier.
		/// </summary>
		/// <value>The episode identifier.</value>
		public string episodeId
		{
			get
			{
				// Depends on the chapter lookup resolving. The chapter table must contain
				// chapterId.
				return this.getChapterExcelEntity.episodeId;
			}
		}

		/// <summary>
		/// A value of -1 marks the level as not yet computed. A computed negative level would not
		/// be cached, and it would be recomputed on each read.
		/// </summary>
		private int _requireLevel = -1;

		public int requireLevel
		{
			get
			{
				if (this._requireLevel < 0)
				{
					int requiredLevel = 1;
					// Only the Level condition affects the result. Other conditions in unlock are
					// ignored here.
					foreach (System.Collections.Generic.KeyValuePair<global::Dorvimex.Game.Utilities.CampaignCondition, System.Collections.Generic.List<string>> keyValuePair in this.unlock)
					{
						if (keyValuePair.Key == global::Dorvimex.Game.Utilities.CampaignCondition.Level)
						{
							// Only the first value of the Level entry is read. A missing value or
							// non-numeric text throws here on first access, not at load time.
							// Because of the requiredLevel == 1 test, the first Level value seen always
							// replaces the default of 1, and after that only a lower value
							// replaces it. Since unlock is keyed by condition, there is at most
							// one Level entry. Example: Level → ["15"] gives 15, and no Level
							// entry gives 1.
							int levelValue = int.Parse(keyValuePair.Value[0]);
							if (levelValue < requiredLevel || requiredLevel == 1)
							{
								requiredLevel = levelValue;
							}
						}
					}
					this._requireLevel = requiredLevel;
				}
				return this._requireLevel;
			}
		}

		/// <summary>
		/// Gets or sets the maximum quota.
		/// </summary>
		/// <value>The maximum quota.</value>
		public int maximumQuota
		{
			get
			{
				// Passes through to the chapter row, which is looked up again on each read.
				return this.getChapterExcelEntity.maximumQuota;
			}
		}

		public bool isAbleToEncountRaidBoss
		{
			get
			{
				// Passes through to the chapter row, which is looked up again on each read.
				return this.getChapterExcelEntity.isAbleToEncountRaidBoss;
			}
		}

		public int recommandPower
		{
			get
			{
				// The log base 1.07 of 600·1.07^(level−1) reduces to log₁.₀₇(600) + level − 1.
				// That value is cubed, divided by 50000, rounded, then multiplied by 150, so the
				// result is a multiple of 150. For example, level 1 gives about 94.55³/50000 ≈
				// 16.9, which rounds to 17 and gives 2550; level 11 gives about 22.85, which
				// rounds to 23 and gives 3450.
				return (int)global::System.Math.Round(global::System.Math.Pow(global::System.Math.Log(600.0 * global::System.Math.Pow(1.07, (double)(this.baseMonsterLevel - 1)), 1.07), 3.0) / 50000.0) * 150;
			}
		}

		public override string ToString()
		{
			// Reads getName, so formatting a stage runs a localization lookup. The output is
			// chapterId, stageId and the name, separated by spaces.
			return string.Concat(new object[]
			{
				this.chapterId,
				" ",
				this.stageId,
				" ",
				this.getName
			});
		}
	}
}

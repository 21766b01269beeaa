/*
 * Lets the player enter a new nickname and sends it to the server. A free-change area shows when
 * changeNickNameCount is zero and a diamond-priced area shows otherwise. On a successful response,
 * the new name and count are written to the player data and the cost item from the response is
 * deducted locally. The profile panels and the resources panel are then refreshed before the popup
 * closes.
 */
using UnityEngine;
using UnityEngine.UI;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.Entity;

namespace Dorvimex.Game.UI
{
	public class UI_ChangeNamePopUp : MultiUIPopUpPanel, IBlackGroundOnClick
	{
		private static UI_ChangeNamePopUp m_instance;

		public static UI_ChangeNamePopUp Instance
		{
			get
			{
				if (m_instance == null)
				{
					m_instance = UI_MainUIManager.Instance.tryGetInstance<UI_ChangeNamePopUp>();
				}
				return m_instance;
			}
		}

		public InputField inpPlayername;
		public ItemObject itemPrice;
		public Text txtPrice;
		public GameObject objFirstArea;
		public GameObject objNonFreeArea;

		public override void Initialize()
		{
			base.Initialize();
			// An ItemDBEntity with the diamond id supplies the price icon; the displayed amount is
			// the CHANGE_NICKNAME_DIAMOND_COST text set next.
			itemPrice.setItem(new ItemDBEntity(GameDefinitions.Instance.ITEM_DIAMOND_ID,0,0));
			txtPrice.text = GameDefinitions.Instance.CHANGE_NICKNAME_DIAMOND_COST.ToString();
		}

		protected override void OnShow()
		{
			base.OnShow();
			objFirstArea.SetActive(DataManager.Instance.GetPlayerData.playerDBEntity.changeNickNameCount == 0);
			objNonFreeArea.SetActive(DataManager.Instance.GetPlayerData.playerDBEntity.changeNickNameCount != 0);
			// Clears the field on each show so text from the previous attempt does not carry over.
			inpPlayername.text = string.Empty;
		}

		public void BlackBackground_OnClick()
		{
			Hide(true);
		}

		public void ConfirmButton_OnClick()
		{
			// An empty name, or one equal to the current nickname, is rejected locally without a
			// request; any other check is left to the server.
			if (inpPlayername.text == string.Empty)
			{
				TextAlertSystem.Instance.Show(GameOPResultCode.NewNicknameIsEmpty, 1.5f);
			}
			else if (inpPlayername.text == DataManager.Instance.GetPlayerData.playerDBEntity.nickname)
			{
				TextAlertSystem.Instance.Show(GameOPResultCode.InvalidInput, 1.5f);
			}
			else
			{
				ChangeNicknameClientRequest request = new ChangeNicknameClientRequest(inpPlayername.text, responseCallback);
				request.doGopSendRequest();
			}
		}

		void responseCallback(ChangeNickNameResponse response)
		{
			// The result is shown whether it succeeded or failed.
			TextAlertSystem.Instance.Show(response.result, 1.5f);
			if (response.result.IsGeneralSuccsess())
			{
				DataManager.Instance.GetPlayerData.playerDBEntity.nickname = response.newNickName;
				DataManager.Instance.GetPlayerData.playerDBEntity.changeNickNameCount = response.count;
				// Deducts the cost the server reports, so the client's item counts match without a
				// full refresh.
				DeleteItemGOP deleteItem = new DeleteItemGOP(response.costItem.itemId, response.costItem.quantity);
				deleteItem.execute(DataManager.Instance.GetPlayerData);

				UI_PlayerRoughInfoPanel.Instance.RenewData();
				// Updates the decoration popup's profile tab so it shows the new name.
				UI_ChangeDecorationPopup.Instance.RenewPlayerData();
				UI_MainUIManager.Instance.RenewResourcesPanelAction();

				Hide(true);
			}
		}

		public void CancelButton_OnClick()
		{
			Hide(true);
		}

		/// <summary>
		/// Registers the instance directly, so once this object has woken, Instance returns it
		/// without going through UI_MainUIManager.
		/// </summary>
		private void Awake()
		{
			m_instance = this;
		}

		private void OnDestroy()
		{
			m_instance = null;
		}

		private void Start()
		{
		}

		private void Update()
		{

		}
	}
}

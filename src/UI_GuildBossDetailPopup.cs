/*
 * A guild boss detail popup that keeps one static instance of itself and closes when its dark
 * background is clicked.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_GuildBossDetailPopup : MultiUIPopUpPanel, IBlackGroundOnClick
{
  private static UI_GuildBossDetailPopup m_instance;
  public Image bossPic;
  public Text bossLevelText;
  public BarControl bossHpBar;
  public Text bossHpText;
  public Text quotaText;

  /// <summary>
  /// Returns the cached instance, or asks UI_MainUIManager through tryGetInstance when none is
  /// cached.
  /// </summary>
  public static UI_GuildBossDetailPopup Instance
  {
    get
    {
      // The casts to UnityEngine.Object use Unity's overloaded equality, so a destroyed popup also
      // counts as null here and is looked up again.
      if ((Object) UI_GuildBossDetailPopup.m_instance == (Object) null)
        UI_GuildBossDetailPopup.m_instance = UI_MainUIManager.Instance.tryGetInstance<UI_GuildBossDetailPopup>();
      return UI_GuildBossDetailPopup.m_instance;
    }
  }

  private void Awake()
  {
    UI_GuildBossDetailPopup.m_instance = this;
  }

  /// <summary>
  /// Clearing the static reference stops Instance from handing out a destroyed popup.
  /// </summary>
  private void OnDestroy()
  {
    UI_GuildBossDetailPopup.m_instance = null;
  }

  public override void Show(bool playAnimation)
  {
    base.Show(playAnimation);
  }

  protected override void OnShow()
  {
    base.OnShow();
  }

  public void BlackBackground_OnClick()
  {
    this.Hide(true);
  }

  public void OnFightButtonClick()
  {
    TextAlertSystem.Instance.Show(TextAlertMessageType.Alert, "NotImplementFunction", 1.5f);
  }
}

/*
 * Enables or disables a UI element based on two guild positions: the viewer's position and another
 * member's position. Each check runs against two editor-set deny lists, and the disableType
 * setting decides whether the whole GameObject is hidden or only its Button is locked.
 */
using Dorvimex.Game.Utilities;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UI_GuildCheck : MonoBehaviour
{
  public UI_GuildCheck.DisableType disableType;
  public List<GuildPositionType> yourDisallowPos = new List<GuildPositionType>();
  public List<GuildPositionType> otherDisallowPos = new List<GuildPositionType>();

  /// <summary>
  /// The element is disabled if either position is in its deny list. For example, if
  /// yourDisallowPos holds one rank, a viewer of that rank gets false whatever otherPos is.
  /// </summary>
  public void checkAvalible(GuildPositionType yourPos, GuildPositionType otherPos)
  {
    if (this.yourDisallowPos.Contains(yourPos))
      this.SetObjectActive(false);
    else if (this.otherDisallowPos.Contains(otherPos))
      this.SetObjectActive(false);
    else
      this.SetObjectActive(true);
  }

  private void SetObjectActive(bool isActive)
  {
    // In DisableButton mode, nothing happens when the object has no Button component.
    if (this.disableType == UI_GuildCheck.DisableType.DisableObject)
      this.gameObject.SetActive(isActive);
    else if (this.disableType == UI_GuildCheck.DisableType.DisableButton && (Object) this.GetComponent<Button>() != (Object) null)
      this.GetComponent<Button>().interactable = isActive;
  }

  public enum DisableType
  {
    DisableObject,
    DisableButton,
  }
}

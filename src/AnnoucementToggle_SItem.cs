using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 活動公告Toggle管理。
/// </summary>
public class AnnoucementToggle_SItem : MonoBehaviour
{
	public Image imgToggle;        // 圖片資訊。
	public int index = 0;          // 總表index位置。
	public bool isTurnOn = false;   // 開或關。
	public Color colorOn = new Color();
	public Color colorOff = new Color();


	/// <summary>
	/// 傳入總表位置。
	/// </summary>
	/// <param name="index"></param>
	public void setIndex(int index)
	{
		this.index = index;
	}

    /// <summary>
    /// 轉成開或關的Toggle狀態。
    /// </summary>
    /// <param name="isTurnOn"></param>
	public void turnOnOff(bool isTurnOn)
	{
		this.isTurnOn = isTurnOn;
		// Only the colour changes; the state is kept in isTurnOn for the owner to read.
		imgToggle.color = isTurnOn ? colorOn : colorOff;
	}
}

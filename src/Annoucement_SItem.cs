/*
 * Represents one announcement entry that can be clicked. setData stores the XAnnouncement and a
 * click callback. onClick_WholeImage then passes this instance back to that callback, so the owner
 * can read data from the clicked entry.
 */
using UnityEngine;
using UnityEngine.UI;
using Dorvimex.Game.XOperation;
using Dorvimex.Game.Entity;

public class Annoucement_SItem : MonoBehaviour
{
	public Image imgBackground;            // 背景
	public XAnnouncement data;             // 資料。
	public System.Action<Annoucement_SItem> onClickCallback;        // 點下背景的回呼。
                                                                    /// <summary>
                                                                    /// 設定資訊。
                                                                    /// </summary>
                                                                    /// <param name="data"></param>
	public void setData(XAnnouncement data, System.Action<Annoucement_SItem> onClickCallback)
	{
		this.data = data;
		this.onClickCallback = onClickCallback;
	}

	/// <summary>
	/// 點背景。
	/// </summary>
	public void onClick_WholeImage()
	{
		// Does nothing if setData was never called or was given a null callback.
		if (onClickCallback != null) onClickCallback(this);
	}

}

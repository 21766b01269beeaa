/*
 * A UI panel that writes a fixed title into TitleText each time the base class shows it.
 */
using UnityEngine;
using UnityEngine.UI;

public class FriendPanel : UIPanelBase
{
	//Friend List的各个UI组件
	public Text TitleText;

	//**********************************************
	#region GameLoop
	protected override void OnShow()
	{
		TitleText.text = "Friend Panel";
	}

	void Update()
	{

	}
	#endregion
	//**********************************************
	
}

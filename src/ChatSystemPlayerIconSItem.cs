/*
 * Scroll-view item that adds nothing to ScrollViewSingleItem.
 */
using UnityEngine;

public class ChatSystemPlayerIconSItem : ScrollViewSingleItem
{
	
}

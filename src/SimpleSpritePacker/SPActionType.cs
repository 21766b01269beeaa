/*
 * Serializable sprite actions: Sprite_Add is 0 and Sprite_Remove is 1.
 */
using System;

namespace SimpleSpritePacker
{
	[Serializable]
	public enum SPActionType
	{
		Sprite_Add,
		Sprite_Remove
	}
}

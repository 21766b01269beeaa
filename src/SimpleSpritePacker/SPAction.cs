/*
 * Serializable packer step: a sprite add or remove, with its source resource and sprite info.
 */
using System;
using UnityEngine;

namespace SimpleSpritePacker
{
	/// <summary>
	/// Sprite packer action.
	/// </summary>
	[Serializable]
	public class SPAction
	{
		public enum ActionType
		{
			Sprite_Add,
			Sprite_Remove
		}
		
		public SPAction.ActionType actionType;
		public UnityEngine.Object resource;
        public SPSpriteInfo spriteInfo;
	}
}

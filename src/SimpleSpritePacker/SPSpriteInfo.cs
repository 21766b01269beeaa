using System;
using UnityEngine;

namespace SimpleSpritePacker
{
	/// <summary>
	/// Sprite packer sprite info class
	/// </summary>
	[Serializable]
	public class SPSpriteInfo : IComparable<SPSpriteInfo>
	{
		public UnityEngine.Object source;
		public Sprite targetSprite;
		
		/// <summary>
		/// Gets the resource for comparison.
		/// </summary>
		/// <value>The name of the resource for comparison.</value>
		public string name
		{
			get
			{
				// The target sprite's name wins over the source's name. When neither is set, the
				// name is empty.
				if(targetSprite!=null) 
					return targetSprite.name;
				else if(source!=null)
					return source.name;
				
				return string.Empty;
				
			}
		}
		
		/// <summary>
		/// Gets the size for comparison.
		/// </summary>
		/// <value>The size for comparison.</value>
		public Vector2 sizeForComparison
		{
			get
			{
				// Source dimensions take priority. A source that is neither Texture2D nor Sprite
				// yields zero, even when a target sprite is set.
				if(source!=null)
				{
					if(source is Texture2D)
					{ 
						return new Vector2((source as Texture2D).width, (source as Texture2D).height);
					}
					else if(source is Sprite)
					{
						Rect rect = (source as Sprite).rect;
						return rect.size;
					} 
					
				}
				else if(targetSprite!=null)
				{
					return targetSprite.rect.size;
				} 
				
				return Vector2.zero;
			}
		}
		
		/// <summary>
		/// Compare this instance to other instance by name.
		/// </summary>
		/// <param name="other">Other.</param>
		/// <returns>Returns a 32-bit signed integer indicating the lexical relationship between the two comparands</returns>
		public int CompareTo(SPSpriteInfo other)
		{
			// Sorts by name with culture-sensitive string comparison. A null other throws.
			return 	name.CompareTo(other.name);
		}
	}
}

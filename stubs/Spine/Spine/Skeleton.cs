// Stand-in for spine-csharp's Skeleton, SkeletonData and Skin: a skeleton's data and its current skin.
// No skeleton file is read, so the data holds no skins unless one is added.
using System;
using System.Collections.Generic;

namespace Spine
{
	public class Skin
	{
		internal string name;

		public Skin(string name)
		{
			this.name = name;
		}

		public override string ToString()
		{
			return name;
		}
	}

	public class SkeletonData
	{
		public List<Skin> skins = new List<Skin>();

		/// <returns>May be null.</returns>
		public Skin FindSkin(string skinName)
		{
			if (skinName == null)
			{
				throw new ArgumentNullException("skinName", "skinName cannot be null.");
			}
			foreach (Skin skin in skins)
			{
				if (skin.name == skinName)
				{
					return skin;
				}
			}
			return null;
		}
	}

	public class Skeleton
	{
		public SkeletonData data;
		internal Skin skin;

		public Skeleton(SkeletonData data)
		{
			if (data == null)
			{
				throw new ArgumentNullException("data", "data cannot be null.");
			}
			this.data = data;
		}

		public SkeletonData Data
		{
			get { return data; }
		}

		/// <summary>Sets a skin by name; throws when the data has no skin of that name.</summary>
		public void SetSkin(string skinName)
		{
			Skin foundSkin = data.FindSkin(skinName);
			if (foundSkin == null)
			{
				throw new ArgumentException("Skin not found: " + skinName, "skinName");
			}
			SetSkin(foundSkin);
		}

		public void SetSkin(Skin newSkin)
		{
			skin = newSkin;
		}
	}
}

// Stand-in for spine-csharp's Event, ExposedList and AtlasPage: named by the game's copies of
// Spine's Timeline and TextureLoader only.
using System.Collections.Generic;

namespace Spine
{
	public class Event
	{
	}

	public class ExposedList<T> : List<T>
	{
	}

	public class AtlasPage
	{
	}
}

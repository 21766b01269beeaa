/*
 * Applies a Spine timeline to a skeleton between lastTime and time, adding fired events to the
 * list and mixing the result by alpha.
 */
namespace Spine
{
	public interface Timeline
	{
		void Apply(Skeleton skeleton, float lastTime, float time, ExposedList<Event> events, float alpha);
	}
}

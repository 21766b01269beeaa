/*
 * Loads a texture for an atlas page from a path, and unloads a texture object.
 */
namespace Spine
{
	public interface TextureLoader
	{
		void Load(AtlasPage page, string path);
		void Unload(object texture);
	}
}

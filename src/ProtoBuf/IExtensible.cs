/*
 * IExtensible hands out an IExtension and creates one only when asked. IExtension streams come in
 * Begin and End pairs, and EndAppend's commit flag tells whether the appended data is kept.
 */
using System.IO;

namespace ProtoBuf
{
	public interface IExtensible
	{
		IExtension GetExtensionObject(bool createIfMissing);
	}
	public interface IExtension
	{
		Stream BeginAppend();
		void EndAppend(Stream stream, bool commit);
		Stream BeginQuery();
		void EndQuery(Stream stream);
		int GetLength();
	}
}

/*
 * Adds type-level hooks to IProtoSerializer: checking for and running callbacks, and creating an
 * instance from a ProtoReader. ISerializerProxy only exposes a wrapped serializer.
 */
namespace ProtoBuf.Serializers
{
	internal interface IProtoTypeSerializer : IProtoSerializer
	{
		bool HasCallbacks(ProtoBuf.Meta.TypeModel.CallbackType callbackType);
		bool CanCreateInstance();
		object CreateInstance(ProtoReader source);
		void Callback(object value, ProtoBuf.Meta.TypeModel.CallbackType callbackType, SerializationContext context);
	}
	internal interface ISerializerProxy
	{
		IProtoSerializer Serializer { get; }
	}
}

/*
 * Defines the base classes for network operations, which travel as Base64 text holding a
 * protobuf-net encoding of the object. Requests, responses and events each add a byte Code and a
 * factory that builds an instance from such a string. The static Serialize and Deserialize pair
 * does the encoding in both directions.
 */
using System.IO;


namespace Dorvimex.Core.Photon.Operations
{
    [ProtoBuf.ProtoContract]
    public abstract class OperationBase
    {
        public static readonly int OperationMaxLength = 32000;

        [ProtoBuf.ProtoMember(10)]
        public int operationId = int.MinValue;//Unrestricted, anyone could give this value. Should be filled when uploaded.

        /// <summary>
        /// Encodes obj with protobuf-net into memory and returns the bytes as Base64, so the result
        /// is plain text; Deserialize&lt;T&gt; reverses it.
        /// </summary>
        public static string Serialize<T>(T obj)
        {
            MemoryStream stream = new MemoryStream();

            ProtoBuf.Serializer.Serialize(stream, obj);

            string dataString = System.Convert.ToBase64String(stream.ToArray());

            return dataString;
        }

        public static T Deserialize<T>(string str)
        {
            // Null or empty text gives default(T), which is null for reference types, rather than
            // an empty decoded object.
            if (str == null || str.Equals(string.Empty))
            {
                return default(T);
            }
            else
            {
                byte[] b = System.Convert.FromBase64String(str);

                MemoryStream stream = new MemoryStream(b);
                T instance = ProtoBuf.Serializer.Deserialize<T>(stream);
                return instance;
            }
        }

        public abstract string Serialize();
        public abstract void Deserialize(string str);
    }



    [ProtoBuf.ProtoContract]
    //Called by NetClient
    public abstract class RequestBase : OperationBase
    {
        public abstract byte Code { get; }
        public abstract string levelConstraintName { get; }

        public abstract RequestBase CreateInstanceFromString(string str);
    }


    [ProtoBuf.ProtoContract]
    //Called by NetServer
    public abstract class ResponseBase : OperationBase
    {
        public abstract byte Code { get; }
        public abstract ResponseBase CreateInstanceFromString(string str);
    }



    /// <summary>
    /// Adds a success flag, which is false until it is set.
    /// </summary>
    [ProtoBuf.ProtoContract]
    public abstract class BoolResponseBase : ResponseBase
    {
        [ProtoBuf.ProtoMember(10)]
        public bool Succeed = false;
    }


    [ProtoBuf.ProtoContract]
    //Called by NetServer(broadcast)
    public abstract class EventBase : OperationBase
    {
        public abstract byte Code { get; }
        public abstract EventBase CreateInstanceFromString(string str);
    }
}

/*
 * Declares delegates for creating JSON wrappers and for converting values to and from JSON, an
 * internal state enum, and a struct that pairs reflected member info with its type.
 */
using System;
using System.Reflection;

namespace LitJson
{
    public delegate IJsonWrapper WrapperFactory();

    internal enum Condition
    {
        InArray,
        InObject,
        NotAProperty,
        Property,
        Value
    }

    public delegate void ExporterFunc(object obj, JsonWriter writer);

    public delegate object ImporterFunc(object input);

    internal struct PropertyMetadata
    {
        public MemberInfo Info;
        public bool IsField;
        public Type Type;
    }
}

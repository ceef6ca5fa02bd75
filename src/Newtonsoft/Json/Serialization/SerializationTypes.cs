/*
 * Serialization extension points: resolving a contract per type, reading and writing member
 * values, metadata class lookup, and constructors taking argument arrays.
 */
using System;

namespace Newtonsoft.Json.Serialization
{
    public interface IContractResolver
    {
        JsonContract ResolveContract(Type type);
    }

    internal interface IMetadataTypeAttribute
    {
        Type MetadataClassType { get; }
    }

    public interface IValueProvider
    {
        void SetValue(object target, object value);

        object GetValue(object target);
    }

    public delegate object ObjectConstructor<T>(params object[] args);
}

/*
 * Adapts XmlSerializer to ISerializerFormatter. Unlike the binary and SOAP adapters, it uses type
 * information: writing uses the runtime type of the instance, and reading uses the first entry of
 * types as the root.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using Talvirel.Runtime.Serialization.ComponentModel;

namespace Talvirel.Runtime.Serialization.Formatter
{
    /// <summary>
    /// Provides serialization capabilities by implementing the <see cref="ISerializerFormatter"/> interface using a <see cref="XmlSerializer"/>
    /// </summary>
    public sealed class XmlFormatter : ISerializerFormatter
    {
        void ISerializerFormatter.Serialize(Stream stream, object instance)
        {
            if (instance == null)
                throw new ArgumentNullException("instance");

            // For a generic type such as List<Foo>, its type arguments (here Foo) are passed as
            // extra types; for any other type, none are.
            var serializer = new XmlSerializerFactory().CreateSerializer(instance.GetType(),
                instance.GetType().IsGenericType ? instance.GetType().GetGenericArguments() : Type.EmptyTypes);
            serializer.Serialize(stream, instance);
        }

        object ISerializerFormatter.Deserialize(Stream stream, Type[] types)
        {
            if(types == null)
                throw new ArgumentNullException("types");
            if (types.Length == 0)
                throw new ArgumentException("Please specify at least one type for types", "types");

            // When types[0] is not generic, the whole array, types[0] included, is passed as extra
            // types.
            var serializer = new XmlSerializerFactory().CreateSerializer(types[0],
                types[0].IsGenericType ? types[0].GetGenericArguments() : types);
            return serializer.Deserialize(stream);
        }
    }
}

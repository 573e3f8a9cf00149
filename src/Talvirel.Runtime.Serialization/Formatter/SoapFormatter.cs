/*
 * Adapts the framework SOAP formatter to ISerializerFormatter for use by Serializer. Like the
 * binary adapter, it creates a fresh formatter for each call and ignores any type information
 * beyond checking it.
 */
using System;
using System.IO;
using System.Runtime.Serialization;
using sf = System.Runtime.Serialization.Formatters.Soap;
using Talvirel.Runtime.Serialization.ComponentModel;

namespace Talvirel.Runtime.Serialization.Formatter
{
    /// <summary>
    /// Provides serialization capabilities by implementing the <see cref="ISerializerFormatter"/> interface using a <see cref="IFormatter"/>
    /// </summary>
    public sealed class SoapFormatter : ISerializerFormatter
    {
        void ISerializerFormatter.Serialize(Stream stream, object instance)
        {
            if (instance == null)
                throw new ArgumentNullException("instance");

            Formatter.Serialize(stream, instance);
        }

        /// <summary>
        /// Throws when types is null or empty, even though the SOAP formatter never receives the
        /// array.
        /// </summary>
        object ISerializerFormatter.Deserialize(Stream stream, Type[] types)
        {
            if (types == null)
                throw new ArgumentNullException("types");
            if (types.Length == 0)
                throw new ArgumentException("Please specify at least one type for types", "types");

            return Formatter.Deserialize(stream);
        }

        private static IFormatter Formatter
        {
            get { return new sf::SoapFormatter(); }
        }
    }
}

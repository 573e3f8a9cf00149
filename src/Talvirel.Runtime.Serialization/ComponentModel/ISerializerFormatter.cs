using System;
using System.IO;

namespace Talvirel.Runtime.Serialization.ComponentModel
{
    /// <summary>
    /// Provides methods for serializing and deserializing objects
    /// </summary>
    public interface ISerializerFormatter
    {
        /// <summary>
        /// Serializes the specified instance into the specifies stream
        /// </summary>
        /// <param name="stream">The stream that recieves the serialized data structures</param>
        /// <param name="instance">the instance to serialize</param>
        void Serialize(Stream stream, object instance);
        
        /// <summary>
        /// Deserializes the specifed stream into an instance respecting the specified type
        /// </summary>
        /// <param name="stream">The stream that contains the data structure</param>
        /// <param name="extraTypes">The types that may exists in a possibly generated stream</param>
        /// <remarks><paramref name="extraTypes"/> is only used by the XML formatter, ignored by other <see cref="ISerializerFormatter"/></remarks>
        /// <returns>The deserialized instance</returns>
        object Deserialize(Stream stream, Type[] extraTypes);
    }
}

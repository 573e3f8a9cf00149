using Talvirel.Runtime.Serialization.ComponentModel;
using Talvirel.Runtime.Serialization.Formatter;

namespace Talvirel.Runtime.Serialization
{
    /// <summary>
    /// Static factory with one method for each pairing of formatter (XML, binary, SOAP) and
    /// compression (none, Deflate, GZip), nine in all.
    /// </summary>
    public sealed class SerializerFactory
    {

        #region Constructor (s) / Destructor

        /// <summary>
        /// The constructor is private, so the class is never created and is used only through its
        /// static methods.
        /// </summary>
        SerializerFactory()
        {
        }

        #endregion

        #region Methods

        /// <summary>
        /// Creates an instance of <see cref="ISerializer{TType}"/> with XML serialization and no compression
        /// </summary>
        public static ISerializer<TType> CreateXmlSerializer<TType>() where TType : new()
        {
            // Each method repeats the new() constraint because ISerializer<TType> declares it, and
            // the call would not compile without it.
            return new Serializer<TType, XmlFormatter>(CompressionAlgorithm.None);
        }

        /// <summary>
        /// Creates an instance of <see cref="ISerializer{TType}"/> with XML serialization and compression using <see cref="CompressionAlgorithm.Deflate"/>
        /// </summary>
        public static ISerializer<TType> CreateXmlSerializerDeflate<TType>() where TType : new()
        {
            // This differs from the XML method above only in its compression value. The same holds
            // for every other Deflate or GZip method here.
            return new Serializer<TType, XmlFormatter>(CompressionAlgorithm.Deflate);
        }

        /// <summary>
        /// Creates an instance of <see cref="ISerializer{TType}"/> with XML serialization and compression using <see cref="CompressionAlgorithm.GZip"/>
        /// </summary>
        public static ISerializer<TType> CreateXmlSerializerGZip<TType>() where TType : new()
        {
            return new Serializer<TType, XmlFormatter>(CompressionAlgorithm.GZip);
        }

        /// <summary>
        /// Creates an instance of <see cref="ISerializer{TType}"/> with binary serialization and no compression
        /// </summary>
        public static ISerializer<TType> CreateBinarySerializer<TType>() where TType : new()
        {
            // The binary and SOAP methods accept any types array that is not empty when
            // deserializing, since those formatters do not read it.
            return new Serializer<TType, BinaryFormatter>(CompressionAlgorithm.None);
        }

        /// <summary>
        /// Creates an instance of <see cref="ISerializer{TType}"/> with binary serialization and compression using <see cref="CompressionAlgorithm.Deflate"/>
        /// </summary>
        public static ISerializer<TType> CreateBinarySerializerDeflate<TType>() where TType : new()
        {
            return new Serializer<TType, BinaryFormatter>(CompressionAlgorithm.Deflate);
        }

        /// <summary>
        /// Creates an instance of <see cref="ISerializer{TType}"/> with binary serialization and compression using <see cref="CompressionAlgorithm.GZip"/>
        /// </summary>
        public static ISerializer<TType> CreateBinarySerializerGZip<TType>() where TType : new()
        {
            return new Serializer<TType, BinaryFormatter>(CompressionAlgorithm.GZip);
        }

        /// <summary>
        /// Creates an instance of <see cref="ISerializer{TType}"/> with SOAP serialization and no compression
        /// </summary>
        public static ISerializer<TType> CreateSoapSerializer<TType>() where TType : new()
        {
            return new Serializer<TType, SoapFormatter>(CompressionAlgorithm.None);
        }

        /// <summary>
        /// Creates an instance of <see cref="ISerializer{TType}"/> with SOAP serialization and compression using <see cref="CompressionAlgorithm.Deflate"/>
        /// </summary>
        public static ISerializer<TType> CreateSoapSerializerDeflate<TType>() where TType : new()
        {
            return new Serializer<TType, SoapFormatter>(CompressionAlgorithm.Deflate);
        }

        /// <summary>
        /// Creates an instance of <see cref="ISerializer{TType}"/> with SOAP serialization and compression using <see cref="CompressionAlgorithm.GZip"/>
        /// </summary>
        public static ISerializer<TType> CreateSoapSerializerGZip<TType>() where TType : new()
        {
            return new Serializer<TType, SoapFormatter>(CompressionAlgorithm.GZip);
        }

        #endregion
    }
}

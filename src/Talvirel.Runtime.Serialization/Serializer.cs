/*
 * Writes an instance to a file or stream, or reads one back, through a pluggable formatter with
 * optional compression and optional symmetric encryption. Every overload funnels into the two
 * stream methods. These run the ISerializerCallback hooks on the instance and wrap any failure in
 * SerializerException. The formatter is created once per Serializer and then reused.
 */
using System;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Security.Cryptography;
using System.Security.Permissions;
using Talvirel.Runtime.Serialization.ComponentModel;

namespace Talvirel.Runtime.Serialization
{
    /// <summary>
    /// Provides deserialization and serialization functionality for a type
    /// </summary>
    [SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.SerializationFormatter)]
    public sealed class Serializer<TType, TSerializerFormatter> : ISerializer<TType>
            where TType : new()
            where TSerializerFormatter : ISerializerFormatter, new()
    {
        /// <summary>
        /// Stays null until the Formatter property first runs.
        /// </summary>
        private ISerializerFormatter _formatter;
        private readonly CompressionAlgorithm _compression;
        
        public Serializer(CompressionAlgorithm compression)
        {
            _compression = compression;
        }

        #region Implementation of ISerializer<TType>

        /// <summary>
        /// Value types get their default, for example 0 for int, because default(TType) is non-null
        /// for them; reference types use the parameterless constructor.
        /// </summary>
        public TType CreateInstance()
        {
            if (default(TType) != null)
                return default(TType);
            return new TType();
        }

        public void Serialize(string fileName, TType instance)
        {
            Serialize(fileName, instance, null);
        }

        public void Serialize(string fileName, TType instance, SymmetricAlgorithm symmetricAlgorithm)
        {
            // FileMode.Create replaces any existing file. Errors from opening it are not wrapped,
            // because they occur outside the stream overload's try block.
            using (Stream stream = new FileStream(fileName, FileMode.Create, FileAccess.Write))
                Serialize(stream, instance, symmetricAlgorithm);
        }

        public void Serialize(Stream stream, TType instance)
        {
            Serialize(stream, instance, null);
        }

        public void Serialize(Stream stream, TType instance, SymmetricAlgorithm symmetricAlgorithm)
        {
            if (instance == null)
                throw new ArgumentNullException("instance");
            
            if (stream == null)
                throw new ArgumentNullException("stream");

            // The argument checks above throw ArgumentNullException directly. Everything in here,
            // callbacks included, is rethrown as SerializerException with the original as the
            // inner exception.
            try
            {
                var callback = instance as ISerializerCallback;
                if(callback != null)
                    callback.Serializing();

                // Bytes go formatter, then crypto, then compression, so data is encrypted before
                // it is compressed. The inner crypto stream is disposed first so its final block
                // reaches the compressor. Disposing these wrappers also disposes the caller's
                // stream.
                using (
                        Stream compressionStream =
                        GetCompressionStream(stream, CompressionMode.Compress))
                using (Stream cryptoStream = GetCryptoStream(compressionStream, symmetricAlgorithm,
                                                             CryptoStreamMode.Write))
                        Formatter.Serialize(cryptoStream, instance);

                // Runs only after the streams are disposed and all data has been flushed.
                if(callback != null)
                    callback.Serialized();
            }
            catch (Exception ex)
            {
                throw new SerializerException(ex.Message, ex);
            }
        }

        public TType Deserialize(string fileName, bool throwIfFileDoesNotExists)
        {
            return Deserialize(fileName, throwIfFileDoesNotExists, null);
        }

        public TType Deserialize(string fileName, bool throwIfFileDoesNotExists, SymmetricAlgorithm symmetricAlgorithm)
        {
            // When the file is missing and throwIfFileDoesNotExists is false, CreateInstance() is
            // returned. Exceptions from opening the file are not wrapped.
            if(!File.Exists(fileName))
                if (throwIfFileDoesNotExists) // We want to throw an exception but we need to be consistent
                    File.Open(fileName, FileMode.Open, FileAccess.Read); // This line will throw the correct exception
                else
                    return CreateInstance();

            using (Stream stream = new FileStream(fileName, FileMode.Open, FileAccess.Read))
                return Deserialize(stream, symmetricAlgorithm);
        }

        public TType Deserialize(Stream stream)
        {
            return Deserialize(stream, null);
        }

        public TType Deserialize(Stream stream, SymmetricAlgorithm symmetricAlgorithm)
        {
            if (stream == null)
                throw new ArgumentNullException("stream");

            TType instance = default(TType);
            try
            {
                // Reading decompresses the raw stream first and then decrypts, reversing the write
                // order. Data of another type fails the cast and becomes a SerializerException.
                using (
                        Stream compressionStream =
                        GetCompressionStream(stream, CompressionMode.Decompress))
                using (Stream cryptoStream = GetCryptoStream(compressionStream, symmetricAlgorithm,
                                                             CryptoStreamMode.Read))
                    instance = (TType) Formatter.Deserialize(cryptoStream, new[] { typeof(TType) });

                // Runs on the fully read instance, after the streams are closed.
                var callback = instance as ISerializerCallback;
                if(callback != null)
                    callback.Deserialized();
            }
            catch (Exception ex)
            {
                throw new SerializerException(ex.Message, ex);
            }

            return instance;
        }
        
        #endregion
        
        /// <summary>
        /// Created on first use and shared by every later call.
        /// </summary>
        private ISerializerFormatter Formatter
        {
            get
            {
                if (_formatter == null)
                    _formatter = new TSerializerFormatter();
                return _formatter;
            }
        }

        /// <summary>
        /// None, and any unlisted value, returns the stream itself without a wrapper.
        /// </summary>
        private Stream GetCompressionStream(Stream stream, CompressionMode cm)
        {
            switch (_compression)
            {
                case CompressionAlgorithm.GZip:
                    return new GZipStream(stream, cm);
                case CompressionAlgorithm.Deflate:
                    return new DeflateStream(stream, cm);
                default:
                    return stream;
            }
        }

        /// <summary>
        /// A null algorithm means no encryption. Reading needs the same key and IV that were used
        /// for writing.
        /// </summary>
        private static Stream GetCryptoStream(Stream stream, SymmetricAlgorithm symmetricAlgorithm, CryptoStreamMode csm)
        {
            if (symmetricAlgorithm == null)
                return stream;

            switch (csm)
            {
                case CryptoStreamMode.Read:
                    return new CryptoStream(stream, symmetricAlgorithm.CreateDecryptor(), csm);
                case CryptoStreamMode.Write:
                    return new CryptoStream(stream, symmetricAlgorithm.CreateEncryptor(), csm);
                default:
                    return stream;
            }
        }

        /// <summary>
        /// For example, Serializer&lt;Foo, XmlFormatter&gt; created with GZip returns
        /// "XmlFormatter, GZip".
        /// </summary>
        public override string ToString()
        {
            return string.Format(CultureInfo.CurrentCulture, "{0}, {1}", typeof(TSerializerFormatter).Name, _compression);
        }
    }
}

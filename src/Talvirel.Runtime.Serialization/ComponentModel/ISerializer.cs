using System.IO;
using System.Security.Cryptography;

namespace Talvirel.Runtime.Serialization.ComponentModel
{
    /// <summary>
    /// Provides methods for serializing and deserializing an instance of type <typeparamref name="TType"/> 
    /// </summary>
    public interface ISerializer<TType> where TType : new()
    {
        /// <summary>
        /// Creates a new instance of type <typeparamref name="TType"/>
        /// </summary>
        TType CreateInstance();

        /// <summary>
        /// Deserializes the specified file
        /// </summary>
        /// <param name="fileName">The name of the file to deserialize</param>
        /// <param name="throwIfFileDoesNotExists">If true the method throws if the file does not exist
        /// otherwise it uses <see cref="CreateInstance"/> to create an intance of type <typeparamref name="TType"/></param>
        TType Deserialize(string fileName, bool throwIfFileDoesNotExists);

        /// <summary>
        /// Deserializes the specified file with an encryption for the input stream <see cref="CryptoStreamMode.Read"/>
        /// </summary>
        /// <param name="fileName">The name of the file to deserialize</param>
        /// <param name="throwIfFileDoesNotExists">If true the method throws if the file does not exist
        /// otherwise it uses <see cref="CreateInstance"/> to create an intance of type <typeparamref name="TType"/></param>
        TType Deserialize(string fileName, bool throwIfFileDoesNotExists, SymmetricAlgorithm symmetricAlgorithm);

        /// <summary>
        /// Deserializes the specified stream
        /// </summary>
        TType Deserialize(Stream stream);

        /// <summary>
        /// Deserializes the specified stream with an encryption for the input stream <see cref="CryptoStreamMode.Read"/>
        /// </summary>
        TType Deserialize(Stream stream, SymmetricAlgorithm symmetricAlgorithm);

        /// <summary>
        /// Serializes the instance of type <typeparamref name="TType"/> to the specifed file
        /// </summary>
        /// <param name="fileName">The path of the file to serialize to</param>
        /// <param name="instance">The instance to serialize</param>
        void Serialize(string fileName, TType instance);

        /// <summary>
        /// Serializes the instance of type <typeparamref name="TType"/> to the specifed file with an encryption for the outgoing stream <see cref="CryptoStreamMode.Write"/>
        /// </summary>
        /// <param name="fileName">The path of the file to serialize to</param>
        /// <param name="instance">The instance to serialize</param>
        void Serialize(string fileName, TType instance, SymmetricAlgorithm symmetricAlgorithm);

        /// <summary>
        /// Serializes the instance of type <typeparamref name="TType"/> to the specifed stream
        /// </summary>
        /// <param name="stream">The stream to serialize into</param>
        /// <param name="instance">The instance to serialize</param>
        void Serialize(Stream stream, TType instance);

        /// <summary>
        /// Serializes the instance of type <typeparamref name="TType"/> to the specifed stream with an encryption for the outgoing stream <see cref="CryptoStreamMode.Write"/>
        /// </summary>
        /// <param name="stream">The stream to serialize into</param>
        /// <param name="instance">The instance to serialize</param>
        void Serialize(Stream stream, TType instance, SymmetricAlgorithm symmetricAlgorithm);
    }
}

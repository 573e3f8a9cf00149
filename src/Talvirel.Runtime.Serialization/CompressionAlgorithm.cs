namespace Talvirel.Runtime.Serialization
{
    /// <summary>
    /// Specifies known <see cref="ISerializer{TType}"/> compressions
    /// </summary>
    public enum CompressionAlgorithm
    {
        /// <summary>
        /// Specifies no compression
        /// </summary>
        None,

        /// <summary>
        /// Specifies to create an instance of <see cref="ISerializer{TType}"/> that uses the <see cref="GZip"/> algorithm when compressing data.
        /// </summary>
        GZip,

        /// <summary>
        /// Specifies to create an instance of <see cref="ISerializer{TType}"/> that uses the <see cref="Deflate"/> algorithm when compressing data.
        /// </summary>
        Deflate
    }
}

using System;
using System.Runtime.Serialization;

namespace Talvirel.Runtime.Serialization.ComponentModel
{
    /// <summary>
    /// The exception that is thrown when a serialization error occurs
    /// </summary>
    [Serializable]
    public class SerializerException : Exception
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SerializerException"/> class
        /// </summary>
        public SerializerException() {}

        public SerializerException(string message) : base(message) {}

        /// <summary>
        /// Keeps the underlying error as the inner exception.
        /// </summary>
        public SerializerException(string message, Exception inner) : base(message, inner) {}

        /// <summary>
        /// The serialization constructor that the [Serializable] pattern needs, so the exception
        /// can be restored after being serialized.
        /// </summary>
        protected SerializerException(SerializationInfo info, StreamingContext context) : base(info, context) {}
    }
}

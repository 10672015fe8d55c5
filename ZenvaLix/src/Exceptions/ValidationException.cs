using System;
using System.Runtime.Serialization;

namespace ZenvaLix.Exceptions
{
    /// <summary>
    /// Exception thrown when a validation has failed.
    /// </summary>
    [Serializable]
    public class ValidationException : Exception
    {
        /// <summary>
        /// Default constructor
        /// </summary>
        public ValidationException()
        {

        }

        /// <summary>
        /// Constructor with message
        /// </summary>
        /// <param name="message">A helpfull message describing what happened</param>
        public ValidationException(string message) : base(message)
        {

        }

        /// <summary>
        /// Constructor with message and inner exception
        /// </summary>
        /// <param name="message">A helpfull message describing what happend</param>
        /// <param name="innerException">An inner exception</param>
        public ValidationException(string message, Exception innerException) : base(message, innerException)
        {

        }

        /// <summary>
        /// This constructor rebuilds the exception from serialized data. It is kept because the
        /// class is marked Serializable.
        /// </summary>
        protected ValidationException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

    }
}

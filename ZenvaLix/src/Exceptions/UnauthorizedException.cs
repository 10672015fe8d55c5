using System;

namespace ZenvaLix.Exceptions
{
    /// <summary>
    /// Exception thrown when a user does not have the right to perform a operation.
    /// </summary>
    public class UnauthorizedException : Exception
    {
        /// <summary>
        /// Default constructor
        /// </summary>
		public UnauthorizedException()
		{

		}

        /// <summary>
        /// Constructor with message
        /// </summary>
        /// <param name="message">A helpfull message describing what happened</param>
		public UnauthorizedException(string message) : base(message)
		{

		}

        /// <summary>
        /// Constructor with message and inner exception
        /// </summary>
        /// <param name="message">A helpfull message describing what happend</param>
        /// <param name="inner">An inner exception</param>
		public UnauthorizedException(string message, Exception inner) : base(message, inner)
		{

		}
	}
}

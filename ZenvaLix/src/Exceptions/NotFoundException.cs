using System;

namespace ZenvaLix.Exceptions
{
    /// <summary>
    /// Exception thrown when an item is not found.
    /// </summary>
	public class NotFoundException : Exception
	{
        /// <summary>
        /// Default constructor
        /// </summary>
		public NotFoundException()
		{

		}

        /// <summary>
        /// Constructor with message
        /// </summary>
        /// <param name="message">A helpfull message describing what happened</param>
		public NotFoundException(string message) : base(message)
		{

		}

        /// <summary>
        /// Constructor with message and inner exception
        /// </summary>
        /// <param name="message">A helpfull message describing what happend</param>
        /// <param name="inner">An inner exception</param>
		public NotFoundException(string message, Exception inner) : base(message, inner)
		{

		}
	}
}

/*
 * Thrown by Pipeline<T> when a task or an undo throws; the original exception becomes the inner
 * one.
 */
using System;

namespace ZenvaLix.Pipelines
{
    public class PipelineException : Exception
    {
        public PipelineException(string message) : base(message)
        {
        }

        public PipelineException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}

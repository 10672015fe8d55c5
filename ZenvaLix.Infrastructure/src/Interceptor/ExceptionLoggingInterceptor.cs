using System;
using Castle.DynamicProxy;
using ZenvaLix.Infrastructure.Logging;

namespace ZenvaLix.Infrastructure.Interceptor
{
    /// <summary>
    /// An exception interceptor
    /// </summary>
    public class ExceptionLoggingInterceptor : IInterceptor
    {
        /// <summary>
        /// Interface for the logging service
        /// </summary>
        private readonly ILoggingService _loggingService;

        /// <summary>
        /// Initializes a new instance of the ExceptionLoggingInterceptor class
        /// </summary>
        /// <param name="loggingService">Reference to the logging service</param>
        public ExceptionLoggingInterceptor(ILoggingService loggingService)
        {
            _loggingService = loggingService;
        }

        /// <summary>
        /// Adds an intercpet to an invocation
        /// </summary>
        /// <param name="invocation">The invocation</param>
        public void Intercept(IInvocation invocation)
        {
            try
            {
                invocation.Proceed();
            }
            catch (System.Threading.ThreadAbortException)
            {
                throw;
            }
            catch (Exception ex)
            {
                // Logged with object as the category type, then rethrown with its original stack
                // trace.
                _loggingService.Log<object>(ex);
                throw;
            }
        }
    }
}

using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using Castle.DynamicProxy;
using ZenvaLix.Infrastructure.Logging;

namespace ZenvaLix.Infrastructure.Interceptor
{
    /// <summary>
    /// A sample intercept call timing dependency
    /// The timing interceptor is an example of how to implement
    /// interceptors that can log time consumption of the services 
    /// you implement
    /// </summary>
    public class TimingInterceptor : IInterceptor
    {
        /// <summary>
        /// Interface for the logging service
        /// </summary>
        private readonly ILoggingService _loggingService;

        /// <summary>
        /// Initializes a new instance of the TimingInterceptor class
        /// </summary>
        /// <param name="loggingService">A reference to the logging service</param>
        public TimingInterceptor(ILoggingService loggingService)
        {
            _loggingService = loggingService;
        }

        /// <summary>
        /// An intercept call for timaing service calls
        /// </summary>
        /// <param name="invocation">proxied method</param>
        public void Intercept(IInvocation invocation)
        {
            var stopWatch = new Stopwatch();
            // The signature is built before timing starts, so its reflection cost is not counted
            // in the measured time.
            var methodSignature = BuildMethodSignatureFrom(invocation);
            
            try
            {
                stopWatch.Start();
                invocation.Proceed();
            }
            finally
            {
                stopWatch.Stop();
                _loggingService.Log<TimingInterceptor>(string.Format("Calling '{0}' took {1} ms", methodSignature, stopWatch.ElapsedMilliseconds));
            }
        }

        private string BuildMethodSignatureFrom(IInvocation invocation)
        {
            var methodName = invocation.Method.Name;
            var typeName = invocation.InvocationTarget.GetType().FullName;
            // Runtime argument types are listed, not declared parameter types; null arguments show
            // as "null".
            List<string> argumentTypes = invocation.Arguments.Select(x => x == null ? "null" : x.GetType().Name).ToList();
            string argumentString = string.Join(", ", argumentTypes);

            return string.Format("{0}.{1}({2})", typeName, methodName, argumentString);
        }
    }
}

// Stands in for the Sitecore kernel's pipelines (Sitecore.Pipelines, Sitecore.Pipelines.HttpRequest): a pipeline is the
// list of <processor type="..."> elements under the configuration's <pipelines>/<name>; it runs them in order, calling
// each one's Process method (or the one its method attribute names) on the arguments, until one aborts it.
using System;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Web;
using System.Xml;
using Sitecore.Configuration;

namespace Sitecore.Pipelines
{
    public class PipelineArgs
    {
        public bool Aborted { get; private set; }

        public void AbortPipeline()
        {
            Aborted = true;
        }
    }

    public static class CorePipeline
    {
        public static void Run(string pipelineName, PipelineArgs args)
        {
            var pipeline = Factory.GetConfigNode("pipelines/" + pipelineName);
            if (pipeline == null)
                throw new InvalidOperationException("Could not find pipeline: " + pipelineName);

            foreach (XmlElement node in pipeline.SelectNodes("processor"))
            {
                var processor = Factory.CreateObject(node);
                var name = node.GetAttribute("method");
                var method = processor.GetType().GetMethod(name.Length == 0 ? "Process" : name, new[] { args.GetType() });
                try
                {
                    method.Invoke(processor, new object[] { args });
                }
                catch (TargetInvocationException e)
                {
                    ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                }
                if (args.Aborted)
                    break;
            }
        }
    }
}

namespace Sitecore.Pipelines.HttpRequest
{
    /// <summary>The arguments of the pipeline the host runs when a request begins ("httpRequestBegin").</summary>
    public class HttpRequestArgs : PipelineArgs
    {
        public HttpRequestArgs(HttpContextBase httpContext)
        {
            HttpContext = httpContext;
        }

        public HttpContextBase HttpContext { get; private set; }
    }

    public abstract class HttpRequestProcessor
    {
        public abstract void Process(HttpRequestArgs args);
    }
}

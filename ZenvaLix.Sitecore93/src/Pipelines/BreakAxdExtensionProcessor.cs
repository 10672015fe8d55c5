/*
 * Ends Sitecore's HTTP request pipeline early for paths whose extension contains "axd", so later
 * processors skip them.
 */
using Sitecore.Pipelines.HttpRequest;
using System.IO;
using Sitecore.Diagnostics;

namespace ZenvaLix.Sitecore93.Pipelines
{
    public class BreakAxdExtensionProcessor : HttpRequestProcessor
    {
        public override void Process(HttpRequestArgs args)
        {
            // This is a substring match, so both ".axd" and ".axdx" abort.
            if(Path.GetExtension(args.HttpContext.Request.FilePath).Contains("axd"))
            {
                args.AbortPipeline();
            }            
        }
    }
}

// Stand-in for ServiceStack v3's ServiceStack.ServiceHost.Feature: the features an app host
// enables (EndpointHostConfig.EnableFeatures). The stand-in serves JSON only and has no Markdown
// pages, so the flags are kept as the host sets them.
using System;

namespace ServiceStack.ServiceHost
{
    [Flags]
    public enum Feature
    {
        None = 0,
        Markdown = 1,
        All = int.MaxValue
    }
}

/*
 * Base for pipeline requests, giving each one a string-keyed Properties bag that is created on
 * first access.
 */
using System.Collections.Generic;

namespace ZenvaLix.Pipelines
{
    public abstract class PipelineRequest
    {
        private Dictionary<string, object> _properties;

        public Dictionary<string, object> Properties => _properties ??
            (_properties = new Dictionary<string, object>());

        public void TransferProperties(PipelineRequest pipelineRequest)
        {
            foreach (var kvp in pipelineRequest.Properties)
            {
                // Add throws ArgumentException if this request already has the key.
                Properties.Add(kvp.Key, kvp.Value);
            }
        }
    }
}

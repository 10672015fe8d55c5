/*
 * Holds the manifest that CreateManifestTask reads from the uploaded package.
 */
using ZenvaLix.Apps;

namespace ZenvaLix.Pipelines.UploadApp
{
    public class UploadAppResponse
    {
        public AppManifest AppMainFest { get; set; }
    }
}

/*
 * Holds the uploaded file and the folder path; tasks join them by plain concatenation, so Path
 * should end with a separator.
 */
using ZenvaLix.Apps;


namespace ZenvaLix.Pipelines.UploadApp
{
    public class UploadAppRequest : PipelineRequest
    {
        public UploadAppRequest(UploadFile file, string path)
        {
            File = file;
            Path = path;
        }

        public UploadFile File { get; set; }
        public string Path { get; set; }
    }
}

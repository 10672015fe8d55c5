/*
 * Decodes the uploaded file's base64 payload and writes it to Path plus the file name, creating
 * the folder first.
 */
using System;
using ZenvaLix.Pipelines;
using ZenvaLix.Apps;
using System.IO;

namespace ZenvaLix.Pipelines.UploadApp
{
    public class SaveAppPackageTask : IPipelineTask<IPipelineArgs<UploadAppRequest, UploadAppResponse>>
    {
        public PipelineExecutionResult Execute(IPipelineArgs<UploadAppRequest, UploadAppResponse> subject)
        {
            if (!IsPlainFileName(subject.Request.File.Name))
                return PipelineExecutionResult.Error;

            // Only the text after the first comma is decoded, as in a "data:...;base64,<payload>"
            // value. With no comma the index throws, and bad base64 throws FormatException.
            var data = Convert.FromBase64String(subject.Request.File.Value.Split(',')[1]);

            Directory.CreateDirectory(subject.Request.Path);

            // WriteAllBytes replaces any existing file with the same name.
            File.WriteAllBytes((string.Format("{0}{1}", subject.Request.Path, subject.Request.File.Name)), data);
            
            return PipelineExecutionResult.Success;
        }

        private static bool IsPlainFileName(string name)
        {
            return !string.IsNullOrEmpty(name)
                   && name.IndexOfAny(Path.GetInvalidFileNameChars()) < 0
                   && name != "." && name != ".."
                   && name == Path.GetFileName(name);
        }
    }
}

using System.Net.Http;

namespace ZenvaLix.Marketing.Targets
{
    /// <summary>
    /// The file built: its content and the name it is downloaded under.
    /// </summary>
    public class VoucherCodeFileBuilderResult
    {
        public HttpContent Content { get; set; }

        public string FileName { get; set; }
    }
}

namespace ZenvaLix.Apps
{
    /// <summary>
    /// Simple name and value pair.
    /// </summary>
    public class UploadFile
    {
        public string Name { get; set; }
        public string Value { get; set; }
    }
}

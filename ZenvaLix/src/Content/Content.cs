/*
 * Plain data holder with settable URL, name, id, icon and node type.
 */
namespace ZenvaLix.Content
{
	public class Content
	{
		public string Url { get; set; }

		public string Name { get; set; }

		public string Id { get; set; }

		public string Icon { get; set; }

		public string NodeType { get; set; }

        public Content()
		{
			
		}
	}
}

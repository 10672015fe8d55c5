/*
 * Gives typed reads of the current request's query string, grouped by area into nested structs
 * that reach the protected static helpers. A missing or empty parameter yields default(T), e.g. 0
 * or null. Otherwise Convert.ChangeType converts the text and throws on values like "abc" read as
 * int.
 */
using System;
using System.Web;

namespace ZenvaLix.Presentation.Web
{
	public class QueryString
	{
		private QueryString()
		{
		}

		protected static bool HasValue(string name)
		{
			return !String.IsNullOrEmpty(HttpContext.Current.Request.QueryString[name]);
		}

		protected static T GetValue<T>(string name)
		{
			if (!HasValue(name))
				return default(T);

			return (T)Convert.ChangeType(HttpContext.Current.Request.QueryString[name], typeof(T));
		}

		public struct Common
		{
			/// <summary>
			/// True only when neither id nor ucid is present and non-empty.
			/// </summary>
			public static bool IsNew { get { return !HasValue("id") && !HasValue("ucid"); } }
			public static int Id
			{
				get
				{
					try
					{
						// id wins when present, and if it fails to convert, ucid is used, e.g.
						// "id=abc&ucid=5" gives 5. A bad ucid still throws from the catch.
						return HasValue("id") ? GetValue<int>("id") : GetValue<int>("ucid");
					}
					catch (Exception)
					{

						return GetValue<int>("ucid");
					}
				}
			}
            public static string Name { get { return GetValue<string>("name"); } }
			public static int ParentId { get { return GetValue<int>("parent"); } }
			public static string ParentUrl { get { return GetValue<string>("parentUrl"); } }
		}

		public struct Catalog
		{
			public static int ProductCatalogGroupId { get { return GetValue<int>("productcataloggroupid"); } }
			public static int ProductCatalogId { get { return GetValue<int>("productcatalogid"); } }
			public static int ProductDefinitionId { get { return GetValue<int>("productdefinitionid"); } }
			public static int ParentCategoryId { get { return GetValue<int>("parentcategoryid"); } }
			public static string CurrentTab { get { return GetValue<string>("currenttab"); } }
            public static string DeletedProductSku { get { return GetValue<string>("deletedProductSku"); } }
		}

		public struct Definitions
		{
			public static int DefinitionId { get { return GetValue<int>("definitionid"); } }
			public static int DefinitionTypeId { get { return GetValue<int>("definitiontypeid"); } }
		}

		public struct Orders
		{
			/// <summary>
			/// Same id-then-ucid fallback as Common.Id.
			/// </summary>
			public static int Id 
			{
				get
				{
					try
					{
						return HasValue("id") ? GetValue<int>("id") : GetValue<int>("ucid");
					}
					catch (Exception)
					{

						return GetValue<int>("ucid");
					}
				}
			}
		}
		public struct Email
		{
			public static int ParentEmailProfileId { get { return GetValue<int>("profileid"); } }
		}
	}
}

using System;
using System.Web.UI;

namespace ZenvaLix.Umbraco.UI
{
    /// <summary>
    /// Abstract class to work as a Base calss for all Zenvalix created usercontrols for new nodes and edit nodes
    /// </summary>
	public abstract class UmbracoAdminLayout : UserControl
	{
		private string cc;
		/// <summary>
		/// Gets the Id for the Umbraco node beeing edited. -1 if new
		/// </summary>
		public int Id
		{
			get
			{
				int result;
				// A missing, empty or non-numeric id, such as "abc", falls back to -1, so any
				// unparsable address counts as a new node.
				if (int.TryParse(Request.QueryString["id"], out result))
					return result;
				return -1;
			}
		}

        /// <summary>
        /// Gets a value indicating if usercontrol loaded is a new node.
        /// </summary>
		public bool IsNew
		{
			get
			{
				// An address that explicitly carries id=-1 is also treated as new.
				return Id == -1;
			}
		}

        /// <summary>
        /// Gets or sets the culture of the usercontrols current node.
        /// </summary>
        public string CultureCode
        {
            get { return cc; }
            set { this.cc = value; }
        }

        protected UmbracoAdminPage AdminPage
        {
            get
            {
                // This is null when the control sits on any other page type, which makes
                // GetParentEntity throw.
                return Page as UmbracoAdminPage;
            }
        }

        protected T GetParentEntity<T>() where T : class, new()
        {
			var adminPage = AdminPage;

			// With no entity on the page this returns null, since T is constrained to a reference
			// type.
			if (adminPage.Entity == null)
			{
                return default(T);
			}

			// The match is on the exact runtime type, so a subclass of T is rejected and throws
			// below rather than being cast.
			if (adminPage.Entity.GetType() == typeof(T))
                return (T)adminPage.Entity;
            
            throw new InvalidOperationException(string.Format("Type of entity parent entity does not match the expected type. Expected: {0} Actual: {1}", typeof(T).FullName, adminPage.Entity.GetType().FullName));
        }
    }
}

/*
 * Builds the tabbed editor for an admin page. BuildTabView takes a key from the page's runtime
 * class name and fetches the admin tabs stored for it. It adds a section per tab, or per language
 * for multilingual tabs, each holding the user control at the tab's virtual path plus its delete
 * and command buttons. It then picks the active tab and runs the section group through the view
 * builder pipeline. Finally it swaps the save and delete placeholders in each section menu for
 * real buttons and returns the group. Callers must pass a Page, and a current HttpContext is
 * required.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using ZenvaLix.EntitiesV2;
using ZenvaLix.EntitiesV2.Queries.Admin;
using ZenvaLix.Infrastructure;
using ZenvaLix.Infrastructure.Components.Windsor;
using ZenvaLix.Infrastructure.Globalization;
using ZenvaLix.Licensing;
using ZenvaLix.Pipelines;
using ZenvaLix.Presentation.UI;
using ZenvaLix.Presentation.Views;
using ZenvaLix.Presentation.Web.Controls;
using ZenvaLix.Presentation.Web.Pages;
using ZenvaLix.Security;

namespace ZenvaLix.Presentation.Web.Pages
{
	public class TabViewBuilder : ITabViewBuilder
	{
        /// <summary>
        /// Compared case-insensitively with each language's culture code when the license limits a
        /// multilingual tab to one language.
        /// </summary>
        [Mandatory]
        public string DefaultCultureCode { get; set; }

        private IJavaScriptFactory JavaScriptFactory { get; set; }
        private ILanguageService LanguageService { get; set; }
        private IResourceManager ResourceManager { get; set; }

        private readonly IRepository<AdminTab> _adminTabRepository;
        private readonly IPipeline<SectionGroup> _viewBuilderPipeline;
	    private readonly IUserService _userService;

	    public TabViewBuilder(IJavaScriptFactory javaScriptFactory, IRepository<AdminTab> adminTabRepository, ILanguageService languageService, IResourceManager resourceManager, IPipeline<SectionGroup> viewBuilderPipeline, IUserService userService)
        {
            _adminTabRepository = adminTabRepository;
            _viewBuilderPipeline = viewBuilderPipeline;
	        _userService = userService;
            JavaScriptFactory = javaScriptFactory;
            LanguageService = languageService;
            ResourceManager = resourceManager;
        }

        /// <summary>
        /// Returns a list of admin tabs which will be part of the tabview for the given ASP.NET Page
        /// </summary>
        /// <param name="view"></param>
        /// <returns></returns>
		protected virtual IEnumerable<AdminTab> GetTabsForView  (IView view)
		{
            // The key is the last two underscore-separated parts of the runtime type name; e.g.
            // "Product_Edit_aspx" gives "Edit_aspx". A name without an underscore makes the first
            // index negative and throws.
            var splittedTypeName = (view as Page).GetType().Name.Split('_');
            string key = string.Format("{0}_{1}", splittedTypeName[splittedTypeName.Length-2], splittedTypeName[splittedTypeName.Length-1]);

		    var result = _adminTabRepository.Select(new TabsForPageQuery(key)).ToList();
		    return result;
            
		}

	    /// <summary>
	    /// This method requires that the Name of the Admin_Page contains {type}_{mode}.
	    /// The least part of .aspx page must contain type and mode should be part of classname. 
	    /// Example: Product_Edit.aspx with classname Product_Edit_aspx
	    /// </summary>
	    /// <param name="view"></param>
	    /// <returns></returns>
	    public virtual Control BuildTabView(IView view)
		{
		    return BuildTabView(view, null);
		}

	    public virtual Control BuildTabView(IView view, ImageClickEventHandler saveMethod)
		{
		    return BuildTabView(view, saveMethod, null);
		}

        public virtual Control BuildTabView(IView view, ImageClickEventHandler saveMethod, ImageClickEventHandler deleteMethod)
        {
            // Checked here because the tab lookup, the section IDs and the admin page lookup all
            // cast the view to Page.
            if (!(view is Page))
            {
                throw new ArgumentException(string.Format("Argument 'view' is not of type {0}.", typeof(Page).Name));
            }

            var sectionGroup = new SectionGroup
                                                  {
                                                      Page = view as Page,
                                                      View = view
                                                  };

            var adminTabs = GetTabsForView(view);
            var languages = LanguageService.GetAllLanguages();

            foreach (var adminTab in adminTabs)
            {
                if (!adminTab.MultiLingual)
                {
                    string name = ResourceManager.GetLocalizedText("Tabs", adminTab.ResouceKey);
                    if (string.IsNullOrEmpty(name))
                        name = adminTab.ResouceKey;
                    AddSection(sectionGroup, adminTab, view, saveMethod, deleteMethod, name);
                }
                else
                {
                    IList<Language> languagesToCreateSectionFor = languages;

                    //if we are not allowed to add another language...
                    if(!LicenseRestrictions.AllowCreate(adminTab))
                    {
                        //first try to find "default" language
                        languagesToCreateSectionFor = languages.Where(x => x.CultureCode.ToLower() == DefaultCultureCode.ToLower()).ToArray();

                        //if we can't - then use first one and make it default
                        if(languagesToCreateSectionFor.Count == 0)
                        {
                            languagesToCreateSectionFor = languages.Take(1).ToArray();
                        }
                    }

                    // Sections follow culture code order, e.g. "da-DK" before "en-GB", whatever
                    // order the language service returns.
                    foreach (var language in languagesToCreateSectionFor.OrderBy(x=>x.CultureCode))
                    {
                        AddSection(sectionGroup, adminTab, view, saveMethod, deleteMethod, language.LanguageName, language.CultureCode);
                    }
                }
            }

            // The active index is counted over the sections as they stand before the pipeline
            // runs.
            SetActiveTab(view, sectionGroup);

            _viewBuilderPipeline.Execute(sectionGroup);

            foreach (var section in sectionGroup.Sections)
            {
                // A new save button is made for each section, since one control can sit in only
                // one control collection.
                var saveMenuItems = new List<ImageButton>();
                ImageButton saveButton = null;
                if (saveMethod != null)
                {
                    saveButton = CreateSaveButton(saveMethod);
                }

                // Each menu control is cast to ImageButton, so any other control type in a menu
                // throws InvalidCastException.
                foreach (ImageButton menuItem in section.Menu.Controls)
                {
                    // Save placeholders are always removed. A real save button goes in at position
                    // 0 only when a saveMethod is given and the section has HasSaveButton set.
                    if (menuItem is SaveButtonPlaceholder)
                    {
                        saveMenuItems.Add(menuItem);
                    }
                    else if(menuItem is DeleteButtonPlaceholder)
                    {
                        // With a deleteMethod, the delete placeholder becomes a working button in
                        // place: it skips validation, and the browser confirm returning false
                        // cancels the postback. Without a deleteMethod the placeholder is removed.
                        if(deleteMethod != null)
                        {
                            menuItem.ImageUrl = Resources.Images.Menu.Delete;
                            menuItem.Click += deleteMethod;
                            menuItem.CausesValidation = false;
                            menuItem.Attributes.Add("onclick", "if (confirm('Are you sure you want to delete?')) { return true; } else return false;");
                        }
                        else
                        {
                            saveMenuItems.Add(menuItem);
                        }
                    }
                }

                // Removal happens after the loop because changing the menu's controls while
                // enumerating them would break the enumeration.
                foreach (var saveMenuItem in saveMenuItems)
                {
                    section.Menu.RemoveMenuButton(saveMenuItem);
                }

                if (saveButton != null && section.HasSaveButton)
                {
                    section.Menu.AddMenuButtonAt(saveButton, 0);
                }
            }

            return sectionGroup;
        }

        protected virtual void AddSection(SectionGroup sectionGroup, AdminTab tab, IView view, ImageClickEventHandler saveMethod, ImageClickEventHandler deleteMethod, string text, string cultureCode = null)
        {
            // A null control skips the tab entirely. For non-multilingual tabs the culture code
            // set below is null.
            Control sectionControl = view.LoadControl(tab.VirtualPath);

            if (sectionControl == null)
                return;

            //if the control is of type IMultiLingual then we must set the culturecode
            if(sectionControl is IMultiLingual)
            {
                (sectionControl as IMultiLingual).CultureCode = cultureCode;
            }

            //if the sectionControl is of type INamed - then we should set the text of the ImageButton to the name of that control
            if(sectionControl is INamed)
            {
                // The control's own name takes precedence over both the localized tab name and the
                // language name.
                text = (sectionControl as INamed).Name;
            }

            // The Guid makes section IDs differ on every request. OriginalName keeps the last path
            // segment with its slash, which GetActiveTabNumber matches against.
            var sectionToAdd = new Section
            {
                Name = text,
                ID = string.Format("{0}_{1}", (view as Page).ClientID, Guid.NewGuid()),
                OriginalName = GetControlName(tab.VirtualPath),
                HasSaveButton = tab.HasSaveButton,
                HasDeleteButton = tab.HasDeleteButton
            };

            // A section whose control reports Show as false is dropped after loading, so neither
            // it nor its buttons reach the group.
            if(sectionControl is ISection && !((ISection)sectionControl).Show)
            {
                return;
            }

            sectionToAdd.AddControl(sectionControl);
            sectionGroup.AddSection(sectionToAdd);

            // A per-tab delete button needs both the tab flag and a deleteMethod. Its skipped
            // validation and confirm prompt work as for the placeholder above.
            if(tab.HasDeleteButton && deleteMethod != null)
            {
                var deleteButton = new LabeledImageButton();

                deleteButton.ImageUrl = Resources.Images.Menu.Delete;
                deleteButton.Click += deleteMethod;
                deleteButton.CausesValidation = false;
                deleteButton.CommandName = "Delete";
                deleteButton.Attributes.Add("onclick", "if (confirm('Are you sure you want to delete?')) { return true; } else return false;");

                sectionToAdd.Menu.AddMenuButton(deleteButton);
            }
			
			if(sectionControl is ISection && ((ISection)sectionControl).GetCommands() != null)
			{
				foreach (var command in (sectionControl as ISection).GetCommands())
				{
					var commandButton = new LabeledImageButton();
					sectionToAdd.Menu.AddMenuButton(commandButton);
					// The server-side command receives the clicked button's CommandArgument
					// through CommandArgs.
					commandButton.Click += delegate(object sender, ImageClickEventArgs args)
						{
							command.Execute(new CommandArgs { Argument = ((ImageButton) (sender)).CommandArgument });
						};

					// Commands that are not IIcon get no image, tooltip or command name.
					var iconCommand = command as IIcon;
					if (iconCommand != null) 
					{
						commandButton.ImageUrl = iconCommand.Icon;
						commandButton.ToolTip = iconCommand.Text;
						commandButton.CommandName = iconCommand.Text;
					}
			    	
					var clientCommand = command as IClientCommand;
					if (clientCommand != null)
					{
						// The trailing return false stops the postback, so for a client command
						// the server-side Execute handler above never runs.
						commandButton.Attributes.Add("onclick", clientCommand.ClientCommand + "; return false;");
					}
				}
			}
        }

        /// <summary>
        /// The final image is the root plus images/save.gif. CommandName carries the Admin global
        /// resource "Save" in the current user's culture, or "Save" if that resource is missing.
        /// </summary>
        protected virtual LabeledImageButton CreateSaveButton(ImageClickEventHandler saveMethod)
        {
            var saveButton = new LabeledImageButton
            {
                ImageUrl = ""
            };

            saveButton.Click += saveMethod;
            saveButton.ImageUrl = ZenvaLixUtility.GetZenvaLixRoot() + "images/save.gif";
            saveButton.OnClientClick = "";
            saveButton.CommandName = GetLocalizedResourceText("Save", _userService.GetCurrentUserCulture());

            return saveButton;
        }

        /// <summary>
        /// Priority goes to the posted activetab field, then the currenttab query value, then the
        /// admin page's ActiveTab, and 0 if none applies. A non-numeric posted value throws
        /// FormatException from Convert.ToInt32.
        /// </summary>
        protected virtual void SetActiveTab(IView view, SectionGroup sectionGroup)
        {
            int activeTabId = 0;

            if (!String.IsNullOrEmpty(HttpContext.Current.Request.Form["activetab"]))
            {
                activeTabId = Convert.ToInt32(HttpContext.Current.Request.Form["activetab"]);
            }
            else if (!string.IsNullOrEmpty(QueryString.Catalog.CurrentTab))
            {
                //is query string a number?
                if (!int.TryParse(QueryString.Catalog.CurrentTab, out activeTabId))
                {
                    // Reached only when currenttab is not a number; a numeric value such as "2"
                    // was already taken as the index by TryParse.
                    activeTabId = GetActiveTabNumber(sectionGroup, QueryString.Catalog.CurrentTab);
                }
            }
            else
            {
                AdminPage adminPage = GetAdminPageFor(view);

                if (adminPage != null)
                {
                    activeTabId = GetActiveTabNumber(sectionGroup, adminPage.ActiveTab);
                }
            }

            sectionGroup.ActiveTabId = activeTabId;
        }

        /// <summary>
        /// Both a full virtual path and a name starting with a slash match. For example, with
        /// sections "/Common.ascx" and "/Price.ascx", "~/Apps/Price.ascx" gives 1. No match gives
        /// 0, the same as the first tab.
        /// </summary>
        protected virtual int GetActiveTabNumber(SectionGroup sectionGroup, string tabName)
        {
            tabName = GetControlName(tabName);

            int sectionNumber = 0;
            foreach (var section in sectionGroup.Sections)
            {
                if (section.OriginalName == tabName)
                {
                    return sectionNumber;
                }

                sectionNumber++;
            }

            return 0;
        }

        protected virtual AdminPage GetAdminPageFor(IView view)
        {
            Guard.Against.NullArgument(view);

            // Uses the same two-part type name key as GetTabsForView.
            var nameParts = (view as Page).GetType().Name.Split('_');
            string fullName = string.Format("{0}_{1}", nameParts[nameParts.Length - 2], nameParts[nameParts.Length - 1]);

            return AdminPage.SingleOrDefault(x => x.FullName == fullName);
        }

        /// <summary>
        /// Returns the part from the last slash on, slash included, e.g. "~/Catalog/Price.ascx"
        /// gives "/Price.ascx". A value without a slash comes back unchanged.
        /// </summary>
        protected virtual string GetControlName(string virtualPath)
        {
            return !virtualPath.Contains("/") ?
                virtualPath :
                virtualPath.Substring(virtualPath.LastIndexOf("/", virtualPath.Length - 1, StringComparison.Ordinal));
        }
  
        protected virtual string GetLocalizedResourceText(string key, CultureInfo culture)
        {
            // A missing key falls back to the key text itself.
            object resGlobal = HttpContext.GetGlobalResourceObject("Admin", key, culture);

            if (resGlobal == null)
                return key;

            return resGlobal.ToString();
        }
	}
}

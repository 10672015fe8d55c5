/*
 * These tests run the shop's Umbraco 8 integration the way the hosted site would. Each test first
 * builds a back-office request, signed in as a named user or as nobody, so that the services
 * resolved from ObjectFactory see that request's context and user. The tests then compare what
 * those services report with the host's own services under Current.Services: languages, users,
 * members and media. Some tests use reflection to read or replace static private fields of
 * LocalizationService and Membership. Controls are rendered to strings so that their markup can be
 * asserted.
 */
using System;
using System.Collections.Specialized;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Principal;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using ClientDependency.Core.Controls;
using Raven.Abstractions.Indexing;
using Umbraco.Core.Composing;
using Umbraco.Core.Models;
using Umbraco.Core.Models.Membership;
using Umbraco.Core.Services.Implement;
using Umbraco.Web.Security;
using Umbraco.Web.Security.Providers;
using Xunit;
using ZenvaLix.Infrastructure;
using ZenvaLix.Infrastructure.Configuration;
using ZenvaLix.Pipelines;
using ZenvaLix.Pipelines.Initialization;
using ZenvaLix.Presentation.UI.Resources;
using ZenvaLix.Presentation.Web;
using ZenvaLix.Presentation.Web.Pages;
using ZenvaLix.Search.RavenDB;
using ZenvaLix.Security;
using ZenvaLix.SystemInformation;
using ZenvaLix.Tree;
using ZenvaLix.Umbraco8;

namespace ZenvaLix.Tests
{
    /// <summary>
    /// The Umbraco 8 integration (ZenvaLix.Umbraco8) as the Umbraco 8 host's stand-in starts and calls it, and the System.Web
    /// sanitizers (ZenvaLix.SystemWeb), through the Umbraco 8 example site's Windsor configuration.
    /// </summary>
    [Collection("database")]
    public class Umbraco8Tests
    {
        /// <summary>A back-office request, signed in through the host as the user of that name (null: nobody).</summary>
        private static Request BackOfficeRequest(string userName)
        {
            // Every helper call makes a fresh request, and later resolutions see whichever request
            // was made last.
            var request = new Request("/umbraco/zenvalix/");
            if (userName != null)
            {
                // SignIn puts the authentication cookie only on the response.
                AuthenticationExtensions.SignIn(new HttpResponseWrapper(request.Context.Response), userName);
                // Copying the cookie into the request's own cookies makes the sign-in visible to
                // code that reads the incoming request, as a following request would. Without this
                // step the user would look signed out.
                request.Context.Request.Cookies.Add(request.Context.Response.Cookies[AuthenticationExtensions.AuthCookieName]);
            }
            return request;
        }

        /// <summary>Starts the host as ASP.NET does for each application of the site: its module, named in web.config.</summary>
        private static void StartHost() => ((IHttpModule)Activator.CreateInstance(Type.GetType("Umbraco.Web.UmbracoModule, Umbraco.Web"))).Init(new HttpApplication());

        /// <summary>
        /// Passing an id resolves that named registration, such as "TreeServiceImagePicker" in the
        /// image tree test. Without an id, the default registration for T is resolved.
        /// </summary>
        private static T Resolve<T>(string id = null) => id == null ? ObjectFactory.Instance.Resolve<T>() : ObjectFactory.Instance.Resolve<T>(id);

        private static string Render(Control control)
        {
            // The control and its children are written into memory, so tests can match the markup
            // as a plain string.
            var text = new StringWriter();
            control.RenderControl(new HtmlTextWriter(text));
            return text.ToString();
        }

        [Fact]
        public void The_site_starts_through_the_Initialize_pipeline_of_its_components()
        {
            // The request exists only to give the pipeline's components a current context; its
            // value is not used.
            BackOfficeRequest(null);
            Assert.Equal(PipelineExecutionResult.Success, PipelineFactory.Create<InitializeArgs>("Initialize").Execute(new InitializeArgs()));
        }

        [Fact]
        public void The_host_starts_the_component_once_and_the_shop_follows_its_languages()
        {
            BackOfficeRequest(null);
            // The host is started twice, as for two applications of the site, and then the
            // component is initialized directly as well.
            StartHost();
            StartHost();
            new RegisterUmbracoEvents().Initialize();
            // SavedLanguage is a static event, so its delegate is read from the private static
            // field. A single invocation entry shows that the handler was attached once despite
            // the repeated starts.
            var saved = (Delegate)typeof(LocalizationService).GetField("SavedLanguage", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            Assert.Single(saved.GetInvocationList());
            // The shop must find the same connection string the host uses, the "umbracoDbDSN"
            // entry.
            Assert.Equal(ConfigurationManager.ConnectionStrings["umbracoDbDSN"].ConnectionString, Resolve<IConnectionStringLocator>().LocateConnectionString());

            // The shop's languages, and the language's products index, which the "SaveLanguage" pipeline makes and
            // "DeleteLanguage" removes.
            var languages = Resolve<ZenvaLix.Infrastructure.Globalization.ILanguageService>();
            var indexes = Resolve<IRavenDbStoreProvider>().GetStore().DatabaseCommands;
            var danish = new Language("da-DK");
            Current.Services.LocalizationService.Save(danish);
            Assert.Contains(languages.GetAllLanguages(), x => x.CultureCode == "da-DK" && x.LanguageName == "Danish (Denmark)");
            // The test takes this throw as proof that saving the language created the products
            // index under that name.
            Assert.Throws<InvalidOperationException>(() => indexes.PutIndex("Products/ByPropertyRecurse/da-DK", new IndexDefinition()));
            Current.Services.LocalizationService.Delete(danish);
            Assert.DoesNotContain(languages.GetAllLanguages(), x => x.CultureCode == "da-DK");
            // Once the language is deleted, putting the index succeeds, which shows it was
            // removed.
            indexes.PutIndex("Products/ByPropertyRecurse/da-DK", new IndexDefinition());
            // The index is deleted again so the shared database does not keep it for later tests.
            indexes.DeleteIndex("Products/ByPropertyRecurse/da-DK");
        }

        [Fact]
        public void The_signed_in_back_office_user_with_the_shops_section_is_the_shops_user_in_their_own_culture()
        {
            // The admin's language is set before sign-in; the culture check below reads it back as
            // "da-DK".
            Current.Services.UserService.GetByUsername("admin").Language = "da-DK";
            var writer = new User("Wanda Writer", "writer");
            // The writer's group grants only the "content" section, so the shop should not treat
            // this user as authenticated.
            writer.AddGroup(new ReadOnlyUserGroup("writer", null, "content"));
            Current.Services.UserService.Save(writer);

            BackOfficeRequest("admin");
            Assert.Equal("admin", Resolve<ICurrentUserNameService>().CurrentUserName);
            Assert.True(Resolve<IAuthenticationService>().IsAuthenticated());
            Assert.True(Resolve<IUserService>().GetCurrentUser().IsAdmin);
            Assert.Equal("da-DK", Resolve<IUserService>().GetCurrentUserCulture().Name);

            BackOfficeRequest("writer");
            Assert.False(Resolve<IAuthenticationService>().IsAuthenticated());
            BackOfficeRequest(null);
            Assert.False(Resolve<IAuthenticationService>().IsAuthenticated());
        }

        [Fact]
        public void A_member_made_through_the_shop_is_the_hosts_member_and_signed_in_as_one()
        {
            var members = Resolve<ZenvaLix.Security.IMemberService>();
            var memberType = members.GetMemberTypes().Single(x => x.Name == "Member");
            // The member is created through the shop with the "Member" type found above and a
            // group built from the id "-1".
            members.MakeNew("anna@shop.example", "secret", "anna@shop.example", memberType, new ZenvaLix.EntitiesV2.MemberGroup("-1"));
            Assert.True(members.IsMember("anna@shop.example"));
            // The shop's member id must be the host member's numeric Id, as text.
            Assert.Equal(Current.Services.MemberService.GetByEmail("anna@shop.example").Id.ToString(), members.GetMemberFromEmail("anna@shop.example").MemberId);

            // The site's members' provider (ZenvaLix.Umbraco8/site/web.config), which Mono's System.Web reads only in a hosted site.
            var provider = new MembersMembershipProvider();
            provider.Initialize("UmbracoMembershipProvider", new NameValueCollection());
            var providers = new MembershipProviderCollection { provider };
            // Both the provider collection and the default provider are replaced, so Membership
            // calls reach MembersMembershipProvider rather than anything read from configuration.
            typeof(Membership).GetField("providers", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, providers);
            typeof(Membership).GetField("provider", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, provider);
            // The visitor of a request, as ASP.NET's authentication hands it on: nobody, then the member.
            var request = BackOfficeRequest(null);
            // An identity with an empty name stands for an anonymous visitor, so IsLoggedIn must
            // be false.
            request.Context.User = new GenericPrincipal(new GenericIdentity(""), new string[0]);
            Assert.False(members.IsLoggedIn());
            request.Context.User = new GenericPrincipal(new GenericIdentity("anna@shop.example"), new string[0]);
            Assert.True(members.IsLoggedIn());
            Assert.Equal("anna@shop.example", members.GetCurrentMember().LoginName);
        }

        [Fact]
        public void The_image_tree_shows_the_hosts_media_from_the_users_start_folder_down()
        {
            var media = Current.Services.MediaService;
            // A parent id of -1 creates the folder at the media root, next to "Other".
            var products = media.CreateMedia("Products", -1, "Folder");
            media.Save(products);
            media.Save(media.CreateMedia("shoe.jpg", products.Id, "Image"));
            var other = media.CreateMedia("Other", -1, "Folder");
            media.Save(other);
            // The editor's start folder is "Products", so the tree must hide "Other".
            var editor = new User("Ed Itor", "ed") { StartMediaIds = new[] { products.Id } };
            // The group grants the media section and the shop's "Zenvalix" section.
            editor.AddGroup(new ReadOnlyUserGroup("editor", null, "media", "Zenvalix"));
            Current.Services.UserService.Save(editor);

            BackOfficeRequest("ed");
            var tree = Resolve<ITreeContentService>("TreeServiceImagePicker");
            // Asking for the root's children returns only the start folder, not the whole media
            // root, hence the single result.
            var root = tree.GetChildren("root", "-1").Single();
            Assert.Equal("Products", root.Name);
            Assert.Equal(new[] { "Image" }, tree.GetChildren(root.NodeType, root.ItemId).Select(x => x.NodeType));
            // "Other" is outside the editor's start folder, so asking for it by key returns no
            // children.
            Assert.Empty(tree.GetChildren("Folder", other.Key.ToString()));
        }

        [Fact]
        public void The_back_office_knows_its_host_its_paths_and_which_buttons_an_editor_has()
        {
            BackOfficeRequest("admin");
            var host = Resolve<IGetHostSystemInfo>().Get();
            Assert.Equal("Umbraco", host.Name);
            Assert.Equal(8, host.Version.Major);
            // The shop-relative path is prefixed with the back office's shop folder.
            Assert.Equal("/umbraco/zenvalix/catalog/editproduct.aspx", Resolve<IUrlResolver>().ResolveUrl("/catalog/editproduct.aspx"));

            // Only a save handler is passed, so the save button is shown and the delete button is
            // rendered hidden with "display: none;".
            var html = Render(Resolve<ISectionGroupFactory>().CreateSectionGroup(new Page(), null, (sender, e) => { }, null));
            Assert.Contains("<button class=\"save-button\" onclick=\"hitSaveButton(); return false;\" style=\"\">", html);
            Assert.Contains("<button class=\"delete-button\" onclick=\"hitDeleteButton(); return false;\" style=\"display: none;\">", html);
        }

        [Fact]
        public void The_host_s_section_group_factory_called_on_its_own_type_shows_the_button_it_is_given_a_handler_for()
        {
            BackOfficeRequest("admin");
            // The host's factory is constructed directly rather than resolved, to check its own
            // behaviour apart from the container's registration.
            var html = Render(new ZenvaLix.Umbraco8.Web.SectionGroupFactory().CreateSectionGroup(new Page(), null, (sender, e) => { }, null));
            Assert.Contains("<button class=\"save-button\" onclick=\"hitSaveButton(); return false;\" style=\"\">", html);
        }

        [Fact]
        public void The_dependency_loader_writes_the_back_offices_scripts_then_styles_from_the_shops_folder()
        {
            BackOfficeRequest("admin");
            var loader = Resolve<ClientDependencyLoader>();
            // Each registered include list adds one control to the loader, which then writes all
            // their scripts and styles.
            foreach (var includeList in ObjectFactory.Instance.ResolveAll<IResourcesIncludeList>())
            {
                loader.Controls.Add(includeList.GetControl());
            }

            var html = Render(loader);
            Assert.StartsWith("<script type=\"text/javascript\" src=\"/umbraco/zenvalix/scripts/Shell/ui/jquery.js\"></script>", html);
            Assert.Contains("<link href=\"/umbraco/assets/css/umbraco.css\" type=\"text/css\" rel=\"stylesheet\" />", html);
            // The last script tag comes before the first link tag, so every script is written
            // before any stylesheet.
            Assert.True(html.LastIndexOf("<script", StringComparison.Ordinal) < html.IndexOf("<link", StringComparison.Ordinal));
            // Within the styles, Widget.css is written before shell.css.
            Assert.True(html.IndexOf("/umbraco/zenvalix/css/Umbraco8/Widget.css", StringComparison.Ordinal) < html.IndexOf("/umbraco/zenvalix/css/Umbraco8/shell.css", StringComparison.Ordinal));
        }

        [Fact]
        public void Text_and_html_pass_through_the_System_Web_sanitizers_the_site_resolves()
        {
            BackOfficeRequest(null);
            var text = Resolve<ITextSanitizer>();
            var html = Resolve<IHtmlSanitizer>();

            Assert.IsType<ZenvaLix.SystemWeb.Security.TextSanitizer>(text);
            // Sanitizing the input and then the output must give back the original text, with its
            // ampersand and angle bracket intact.
            Assert.Equal("Tom & Jerry <3", text.SanitizeOutput(text.SanitizeInput("Tom & Jerry <3")));
            Assert.IsType<ZenvaLix.SystemWeb.Security.HtmlSanitizer>(html);
            // Plain paragraph and bold markup passes through the HTML sanitizer unchanged.
            Assert.Equal("<p>Hi <b>there</b></p>", html.Sanitize("<p>Hi <b>there</b></p>"));
        }
    }
}

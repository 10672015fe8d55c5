using System;
using System.Data.Common;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Web;
using System.Web.UI;
using System.Xml;
using System.Xml.Linq;
using umbraco.cms.businesslogic.packager;
using umbraco.cms.businesslogic.packager.standardPackageActions;
using umbraco.cms.businesslogic.template;
using umbraco.cms.businesslogic.web;
using umbraco.cms.presentation.Trees;
using Xunit;

namespace ZenvaLix.Tests
{
    /// <summary>
    /// The Umbraco 4/6 integration (ZenvaLix.Umbraco), the installers of its packages (ZenvaLix.Umbraco.Installer for 4/6,
    /// ZenvaLix.Installer for 4) and the example store's package (zenvaLix_Store), as that host calls them, on sites of
    /// their own.
    /// </summary>
    public class Umbraco46Tests
    {
        private static readonly string TestBin = AppDomain.CurrentDomain.BaseDirectory.TrimEnd('/');

        static Umbraco46Tests()
        {
            // The rules' tests below run the assemblies here, from where the build puts them (they are kept out of this bin).
            AppDomain.CurrentDomain.AssemblyResolve += (sender, e) =>
            {
                var file = Path.Combine(TestBin, "umbraco46", new AssemblyName(e.Name).Name + ".dll");
                return File.Exists(file) ? Assembly.LoadFrom(file) : null;
            };
        }

        /// <summary>
        /// A site of the Umbraco 4/6 host: a copy of the site with the files of the packages named (laid over it in that
        /// order, as the host unpacks them), whose bin holds the named assemblies of that host in place of the Umbraco 7
        /// installer, and whose components add that host's tree's (Umbraco.config) to the tree service's.
        /// </summary>
        private static SiteCopy Site(string name, string[] packages, params string[] assemblies)
        {
            var site = new SiteCopy(name);
            Sh($"cd '{site.Root}' && rm bin && mkdir bin && find '{TestBin}' -maxdepth 1 -type f -exec ln -s {{}} bin/ ';' && rm bin/ZenvaLix.Umbraco7.Installer.*");
            foreach (var assembly in assemblies)
                File.Copy($"{TestBin}/umbraco46/{assembly}.dll", $"{site.Root}bin/{assembly}.dll");
            foreach (var package in packages)
                Sh($"cp -r '{TestBin}/umbraco46/{package}/.' '{site.Root}'");
            var components = site.Root + "umbraco/zenvalix/Configuration/components.config";
            File.WriteAllText(components, File.ReadAllText(components).Replace("<include uri=\"file://Tree.config\" />", "<include uri=\"file://Tree.config\" /><include uri=\"file://Umbraco.config\" />"));
            File.WriteAllText(site.Root + "web.config", File.ReadAllText(site.Root + "web.config").Replace("\"ZenvaLixComponentsConfig\" value=\"(auto)\"", "\"ZenvaLixComponentsConfig\" value=\"" + components + "\""));
            return site;
        }

        /// <summary>Runs the action in the site's domain; what fails there comes back with its whole story.</summary>
        private static string Run(SiteCopy site, CrossAppDomainDelegate action)
        {
            site["checked"] = action;
            return site.Run(Checked);
        }

        private static void Checked()
        {
            try
            {
                ((CrossAppDomainDelegate)SiteCopy.Data("checked"))();
            }
            catch (Exception e)
            {
                throw new InvalidOperationException(e.ToString());
            }
        }

        /// <summary>A page of the back office on the current request, as ASP.NET hands a page its request, holding the control.</summary>
        private static void Load(Control control)
        {
            var page = new Page();
            typeof(Page).GetMethod("SetContext", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(page, new object[] { HttpContext.Current });
            page.Controls.Add(control);
            control.GetType().GetMethod("Page_Load", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(control, new object[] { control, EventArgs.Empty });
        }

        private static void Sh(string command)
        {
            using (var process = Process.Start(new ProcessStartInfo("/bin/sh", "-c \"" + command + "\"") { UseShellExecute = false }))
            {
                process.WaitForExit();
                Assert.Equal(0, process.ExitCode);
            }
        }

        private static string Text(string virtualPath) => File.ReadAllText(HttpContext.Current.Server.MapPath(virtualPath));

        private static int Count(string text, string part) => text.Split(new[] { part }, StringSplitOptions.None).Length - 1;

        private static bool Run(XmlElement action, bool undo = false)
        {
            var alias = action.GetAttribute("alias");
            return undo ? PackageAction.UndoPackageAction("ZenvaLix", alias, action) : PackageAction.RunPackageAction("ZenvaLix", alias, action);
        }

        private static XmlElement Action(string xml) => (XmlElement)helper.parseStringToXmlNode(xml);

        /// <summary>The actions of the package's manifest (~/umbraco/zenvalix/install/package.xml), in their order.</summary>
        private static XmlElement[] Manifest()
        {
            var manifest = new XmlDocument();
            manifest.Load(HttpContext.Current.Server.MapPath("~/umbraco/zenvalix/install/package.xml"));
            return manifest.SelectNodes("/umbPackage/Actions/Action").Cast<XmlElement>().ToArray();
        }

        /// <summary>The host installs the package twice (a reinstall), then uninstalls it: it undoes, last first, the actions that undo.</summary>
        private static void InstallTwiceAndUninstall(Action installed)
        {
            SiteCopy.BackOfficeRequest("/umbraco/zenvalix/install/InstallPage.aspx");
            foreach (var action in Manifest().Concat(Manifest()))
                Assert.True(Run(action), action.GetAttribute("alias"));
            installed();
            foreach (var action in Manifest().Where(x => x.GetAttribute("undo") == "true").Reverse())
                Assert.True(Run(action, undo: true), action.GetAttribute("alias"));

            Assert.DoesNotContain("alias=\"zenvaLix\"", Text("~/config/applications.config"));
            Assert.DoesNotContain("<sectionGroup name=\"ZenvaLix\"", Text("~/web.config"));
            Assert.DoesNotContain("zenvaLix", Text("~/umbraco/config/lang/en.xml"));
        }

        /// <summary>The host installs the Umbraco 4/6 package, shows its install page's control, and uninstalls the package.</summary>
        private static void InstallUmbraco46Package()
        {
            InstallTwiceAndUninstall(() =>
            {
                Assert.Equal(1, Count(Text("~/config/applications.config"), "alias=\"zenvaLix\""));
                Assert.Equal(1, Count(Text("~/config/trees.config"), "type=\"ZenvaLix.Umbraco.Menu.LoadzenvaLixTree, ZenvaLix.Umbraco\""));
                Assert.Equal(1, Count(Text("~/config/trees.config"), "alias=\"zenvaLix\""));
                var webConfig = XDocument.Parse(Text("~/web.config")).Root;
                Assert.Single(webConfig.Element("configSections").Elements("sectionGroup").Where(x => (string)x.Attribute("name") == "ZenvaLix"));
                Assert.Single(webConfig.Element("ZenvaLix").Elements("commerce"));
                Assert.Single(webConfig.Element("system.web").Element("httpHandlers").Elements().Where(x => (string)x.Attribute("path") == "paymentrequest.axd"));
                Assert.Single(webConfig.Element("system.webServer").Element("handlers").Elements().Where(x => (string)x.Attribute("name") == "PaymentRequest"));
                Assert.Equal(2, Count(Text("~/umbraco/config/lang/en.xml"), "type=\"zenvaLix\""));

                // The install page's control, twice: the create dialogs, the URL rewrites and the database, each once; every
                // role for the signed-in user.
                SystemHttpTests.AddBackOfficeUsers();
                for (var i = 0; i < 2; i++)
                    Load(new ZenvaLix.Umbraco.Installer.PostInstaller());
                Assert.Equal(1, Count(Text("~/umbraco/config/create/ui.xml"), "nodeType alias=\"zenvaLix\""));
                Assert.Equal(1, Count(Text("~/config/UrlRewriting.config"), "ZenvaLixProductUrl"));
            });
            Assert.DoesNotContain("alias=\"zenvaLix\"", Text("~/config/trees.config"));
            MergeIntoAnotherConfig();

            // A file the package moves into place stays as the site has it; a file it deletes may be gone already.
            var root = HttpContext.Current.Server.MapPath("~/");
            File.WriteAllText(root + "a.txt", "a");
            var move = Action("<Action alias=\"MoveFileIfDoesntExist\" sourceFile=\"~/a.txt\" targetFile=\"~/b.txt\" />");
            Assert.True(Run(move) && File.Exists(root + "b.txt") && !File.Exists(root + "a.txt"));
            File.WriteAllText(root + "a.txt", "new");
            Assert.True(Run(move));
            Assert.Equal("a", File.ReadAllText(root + "b.txt"));
            Assert.True(Run(move, undo: true) && !File.Exists(root + "b.txt"));
            var delete = Action("<Action alias=\"DeleteFile\" file=\"~/a.txt\" />");
            Assert.True(Run(delete) && Run(delete) && !File.Exists(root + "a.txt"));
        }

        [Fact]
        public void The_Umbraco_4_6_package_s_actions_merge_once_its_install_page_installs_the_database_and_uninstall_takes_out_what_they_added()
        {
            var site = Site("install46", new[] { "ZenvaLix.Umbraco" }, "ZenvaLix.Umbraco", "ZenvaLix.Umbraco.Installer");
            Assert.DoesNotContain("Error (", Run(site, InstallUmbraco46Package));
            Assert.Equal("1.0.0.0", site.Query("SELECT AssemblyVersion FROM zenvaLix_SystemVersion"));
            Assert.NotEqual("0", site.Query("SELECT COUNT(*) FROM zenvaLix_Permission"));
            Assert.Equal(site.Query("SELECT COUNT(*) FROM zenvaLix_Role"), site.Query("SELECT COUNT(*) FROM zenvaLix_Permission"));
        }

        /// <summary>The host installs the Umbraco 4 package and uninstalls it.</summary>
        private static void InstallUmbraco4Package()
        {
            SiteCopy.BackOfficeRequest("/");
            var connectionString = Text("~/web.config").Split(new[] { "name=\"umbracoDbDSN\" connectionString=\"" }, StringSplitOptions.None)[1].Split('"')[0];
            InstallTwiceAndUninstall(() =>
            {
                Assert.Equal(1, Count(Text("~/config/applications.config"), "alias=\"zenvaLix\""));
                var webConfig = XDocument.Parse(Text("~/web.config"));
                Assert.Single(webConfig.Descendants("sectionGroup").Where(x => (string)x.Attribute("name") == "ZenvaLix"));
                Assert.Equal(@".\umbraco\zenvalix\configuration\Components.config", (string)webConfig.Descendants("runtimeConfiguration").Single().Attribute("componentsConfigurationFile"));
                // The host's connection string becomes ZenvaLix's.
                var zenvaLix = (string)webConfig.Descendants("add").Single(x => (string)x.Attribute("name") == "ZenvaLix").Attribute("connectionString");
                Assert.True(new DbConnectionStringBuilder { ConnectionString = connectionString }.EquivalentTo(new DbConnectionStringBuilder { ConnectionString = zenvaLix }));
                Assert.Equal(2, Count(Text("~/umbraco/config/lang/en.xml"), "type=\"zenvaLix\""));
            });
            var file = HttpContext.Current.Server.MapPath("~/old.txt");
            File.WriteAllText(file, "old");
            var delete = Action("<Action alias=\"DeleteFile\" file=\"~/old.txt\" />");
            Assert.True(Run(delete) && Run(delete) && !File.Exists(file));
            MergeIntoAnotherConfig();
        }

        /// <summary>The package's config merge, given another target file than web.config: it merges into that file and cleans it, and web.config stays as it was.</summary>
        private static void MergeIntoAnotherConfig()
        {
            var webConfig = Text("~/web.config");
            File.WriteAllText(HttpContext.Current.Server.MapPath("~/other.config"), "<configuration />");
            var merge = Action("<Action alias=\"MergeConfig\" targetConfig=\"~/other.config\" sourceConfig=\"~/umbraco/zenvalix/install/zenvaLix.config\" sourceConfigIntegratedMode=\"~/umbraco/zenvalix/install/zenvaLix.IIS7.config\" />");
            Assert.True(Run(merge));
            Assert.Contains("<sectionGroup name=\"ZenvaLix\"", Text("~/other.config"));
            Assert.True(Run(merge, undo: true));
            Assert.DoesNotContain("<sectionGroup name=\"ZenvaLix\"", Text("~/other.config"));
            Assert.Equal(webConfig, Text("~/web.config"));
        }

        [Fact]
        public void The_Umbraco_4_package_s_actions_merge_once_giving_ZenvaLix_the_host_s_connection_string_and_uninstall_takes_out_what_they_added()
        {
            var site = Site("install4", new[] { "ZenvaLix.Umbraco", "ZenvaLix.Installer" }, "ZenvaLix.Installer");
            site.Query(File.ReadAllText(TestBin + "/schema.sql"));
            Assert.DoesNotContain("Error (", Run(site, InstallUmbraco4Package));
        }

        /// <summary>What the host's tree request (umbraco/tree.aspx) answers the signed-in administrator.</summary>
        private static string TreeRequest(string url)
        {
            var request = SiteCopy.BackOfficeRequest(url);
            new TreeRequestHandler().ProcessRequest(request.Context);
            // The body comes in HTTP/1.1 chunks, each after its size in hex, the first request's after the licence's Developer
            // Edition banner (the request comes from another machine).
            var body = Regex.Replace(request.ResponseBody, @"(^|\r\n)[0-9a-f]+\r\n", "");
            return body.Substring(body.StartsWith("<div") ? body.IndexOf("</div>") + 6 : 0);
        }

        private static XElement Node(string url, string text)
        {
            return XElement.Parse(TreeRequest(url)).Descendants("tree").Single(x => (string)x.Attribute("text") == text);
        }

        /// <summary>The host's tree request, for the tree the package registered in trees.config, opened down to a category.</summary>
        private static void OpenTheTree()
        {
            SiteCopy.BackOfficeRequest("/");
            SystemHttpTests.AddBackOfficeUsers();
            // The site's global resources, as the ASP.NET host has them once it has compiled them.
            typeof(HttpContext).GetField("AppGlobalResourcesAssembly", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, Assembly.Load("App_GlobalResources"));
            var shop = Shop.Create("Tree46");

            var root = XElement.Parse(TreeRequest("/umbraco/tree.aspx?treeType=zenvaLix")).Element("tree");
            var stores = root.Elements("tree").Single(x => (string)x.Attribute("nodeType") == "Catalog_Root");
            var store = Node((string)stores.Attribute("src"), "Tree46");
            var catalog = Node((string)store.Attribute("src"), "Tree46");
            var category = Node((string)catalog.Attribute("src"), "Tree46 category");

            Assert.Equal("ZenvaLix", (string)root.Attribute("text"));
            Assert.Equal("javascript:openStoresStartPage();", (string)stores.Attribute("action"));
            Assert.Equal($"javascript:openProductCatalogGroup({shop.Store.ProductCatalogGroupId});", (string)store.Attribute("action"));
            Assert.Equal($"javascript:openCategory({shop.Category.CategoryId})", (string)category.Attribute("action"));
            Assert.Equal($"Category_{shop.Category.CategoryId}", (string)category.Attribute("nodeID"));
            // The host integration's category node: its options become the host's actions and the section's own.
            Assert.Equal("create,contextMenuSeperator,delete,contextMenuSeperator,Sort categories,Sort products,contextMenuSeperator,refreshNode", (string)category.Attribute("menu"));
            Assert.Contains("Sort catalogs", (string)catalog.Attribute("menu") + (string)store.Attribute("menu"));

            // The functions the nodes call open the screens in the back office's right frame.
            var script = TreeRequest("/umbraco/tree.aspx?treeType=zenvaLix&js=true");
            Assert.Contains("function openCategory(id) {\nparent.right.document.location.href = '/umbraco/zenvalix/catalog/editcategory.aspx?id=' + id;", script);
            Assert.Contains("function openStoresStartPage() {\nparent.right.document.location.href = '/umbraco/zenvalix/Catalog/StoresStartPage.aspx';", script);

            // The host's user groups, found again by the ExternalId that the tree's group nodes give the access screen.
            var userGroups = new ZenvaLix.Umbraco.Security.UmbracoUserGroupService();
            Assert.Equal(new[] { "Administrators", "Editors" }, userGroups.GetAllUserGroups().Select(x => userGroups.GetUserGroup(x.ExternalId).Name));
        }

        [Fact]
        public void The_host_s_tree_request_renders_LoadzenvaLixTree_s_nodes_from_the_database_with_each_node_s_menu()
        {
            var site = Site("tree46", new[] { "ZenvaLix.Umbraco" }, "ZenvaLix.Umbraco");
            site.Query(File.ReadAllText(TestBin + "/schema.sql"));
            var trees = site.Root + "config/trees.config";
            // The tree as the package registers it (reinstallableAddApplicationTree) in place of the Umbraco 7 host's.
            File.WriteAllText(trees, File.ReadAllText(trees).Replace("ZenvaLix.Umbraco7.Menu.LoadZenvalixTree, ZenvaLix.Umbraco7", "ZenvaLix.Umbraco.Menu.LoadzenvaLixTree, ZenvaLix.Umbraco"));
            Assert.DoesNotContain("Error (", Run(site, OpenTheTree));
        }

        /// <summary>
        /// The host installs the example store's package: it makes the package's templates and content, then shows the
        /// package's control, which gives each page its template.
        /// </summary>
        private static void InstallTheStore()
        {
            var folder = (string)SiteCopy.Data("package");
            new umbraco.cms.businesslogic.packager.Installer().InstallBusinessLogic(1, folder);
            var request = SiteCopy.BackOfficeRequest("/umbraco/developer/packages/installer.aspx?installing=custominstaller&dir=" + HttpUtility.UrlEncode(folder) + "&pId=1");
            Load(new zenvaLix_Store.install.Install());

            var store = Document.GetRootDocuments().Single(x => x.Text == "zenvaLix Store");
            var basket = store.Children.Single(x => x.Text == "Basket");
            Assert.Equal(Template.GetByAlias("zenvaLix").Id, store.Template);
            Assert.Equal(Template.GetByAlias("Catalog").Id, store.Children.Single(x => x.Text == "Catalog").Template);
            Assert.Equal(Template.GetByAlias("Basket").Id, basket.Template);
            Assert.Equal(Template.GetByAlias("Checkout").Id, basket.Children.Single(x => x.Text == "Checkout").Template);
            Assert.Equal(Template.GetByAlias("zenvaLix").Id, basket.Children.Single(x => x.Text == "Payment").Template);
            // The e-mails are not pages of the site.
            var emails = store.Children.Single(x => x.Text == "Emails");
            Assert.Equal(0, emails.Template + emails.Children.Single().Template);
            Assert.Equal("/umbraco/developer/packages/installer.aspx?installing=finished&dir=" + folder + "&pId=1", request.Context.Response.RedirectLocation);
        }

        [Fact]
        public void The_store_package_s_install_control_gives_each_page_of_the_store_its_template_or_the_default_one()
        {
            var site = Site("store46", new string[0], "zenvaLix_Store");
            site["package"] = TestBin + "/umbraco46/zenvaLix_Store";
            Run(site, InstallTheStore);
        }
            private static XDocument Config(string xml) => XDocument.Parse("<configuration>" + xml + "</configuration>");

        private static string Inner(XDocument config) => string.Concat(config.Root.Nodes().Select(x => x.ToString(SaveOptions.DisableFormatting)));

        [Fact]
        public void A_config_element_merges_into_each_one_that_has_all_its_attributes_and_is_added_where_none_has()
        {
            var target = Config("<appSettings><add key=\"a\" value=\"1\" /></appSettings><location path=\"x\" mode=\"m\"><a /></location><location path=\"x\"><b /></location>");
            var installer = new ZenvaLix.Umbraco.Installer.PackageActions.ConfigInstaller();

            installer.Merge(target, Config("<appSettings><add key=\"a\" /><add key=\"a\" value=\"2\" /></appSettings><location path=\"x\"><c /></location>"));

            Assert.Equal("<appSettings><add key=\"a\" value=\"1\" /><add key=\"a\" value=\"2\" /></appSettings><location path=\"x\" mode=\"m\"><a /><c /></location><location path=\"x\"><b /><c /></location>", Inner(target));
        }

        [Fact]
        public void ZenvaLix_s_assembly_redirects_are_told_apart_by_their_code_base_merged_in_place_and_cleaned_out_with_ZenvaLix_s_named_elements()
        {
            const string redirect = "<dependentAssembly><assemblyIdentity name=\"{0}\" /><bindingRedirect oldVersion=\"0.0.0.0-{1}\" newVersion=\"{1}\" />{2}</dependentAssembly>";
            string ZenvaLixRedirect(string version) => string.Format(redirect, "ZenvaLix", version, "<codeBase version=\"" + version + "\" href=\"bin\\zenvalix\\ZenvaLix.dll\" />");
            var target = Config("<runtime><assemblyBinding>" + string.Format(redirect, "Other", "1.0", "") + ZenvaLixRedirect("1.0") + "</assemblyBinding></runtime><appSettings><add name=\"SysCache\" /><add name=\"Other\" /></appSettings>");
            var installer = new ZenvaLix.Umbraco.Installer.PackageActions.ConfigInstaller();

            // A redirect of another assembly is never the same element, even to one alike; ZenvaLix's takes the new version.
            installer.Merge(target, Config("<runtime><assemblyBinding>" + string.Format(redirect, "Other", "1.0", "") + ZenvaLixRedirect("2.0") + "</assemblyBinding></runtime>"));
            var redirects = target.Descendants("dependentAssembly").ToList();
            Assert.Equal(new[] { "Other", "ZenvaLix", "Other" }, redirects.Select(x => (string)x.Element("assemblyIdentity").Attribute("name")));
            Assert.Equal("2.0", (string)redirects[1].Element("bindingRedirect").Attribute("newVersion"));
            Assert.Equal("2.0", (string)redirects[1].Element("codeBase").Attribute("version"));

            installer.CleanConfig(target);
            Assert.Equal(new[] { "Other", "Other" }, target.Descendants("dependentAssembly").Select(x => (string)x.Element("assemblyIdentity").Attribute("name")));
            Assert.Equal(new[] { "Other" }, target.Descendants("add").Select(x => (string)x.Attribute("name")));
        }

        [Fact]
        public void Language_texts_merge_into_the_area_of_the_same_alias_and_cleaning_takes_out_what_is_marked_zenvaLix()
        {
            var target = XDocument.Parse("<language><area alias=\"sections\"><key alias=\"content\">Content</key><key alias=\"old\" type=\"Zenvalix\">Old</key></area></language>");
            var installer = new ZenvaLix.Umbraco.Installer.PackageActions.LanguageTextInstaller();

            installer.Merge(target, XDocument.Parse("<language><area alias=\"sections\"><key alias=\"zenvaLix\" type=\"zenvaLix\">ZenvaLix</key></area><area alias=\"zenvaLix\" type=\"zenvaLix\" /></language>"));
            Assert.Equal(new[] { "content", "old", "zenvaLix" }, target.Root.Element("area").Elements("key").Select(x => (string)x.Attribute("alias")));
            Assert.Equal(2, target.Root.Elements("area").Count());

            installer.CleanConfig(target);
            Assert.Equal("<language><area alias=\"sections\"><key alias=\"content\">Content</key><key alias=\"old\" type=\"Zenvalix\">Old</key></area></language>", target.ToString(SaveOptions.DisableFormatting));
            Assert.Throws<System.Configuration.ConfigurationErrorsException>(() => installer.Merge(target, XDocument.Parse("<area />")));
        }

        [Fact]
        public void The_Umbraco_4_config_merge_matches_elements_by_their_attributes_and_needs_the_runtime_s_components_setting_in_its_source()
        {
            var target = Config("<appSettings><add key=\"a\" value=\"1\" /></appSettings>");
            var installer = new ZenvaLix.Installer.ConfigInstaller();

            installer.Merge(target, Config("<appSettings><add key=\"a\" /><add key=\"b\" /></appSettings>"));
            Assert.Equal("<appSettings><add key=\"a\" value=\"1\" /><add key=\"b\" /></appSettings>", Inner(target));
            // Children go into the element that matches, not the first one of its name.
            target = Config("<location path=\"x\"><a /></location><location path=\"y\"><b /></location>");
            installer.Merge(target, Config("<location path=\"y\"><c /></location>"));
            Assert.Equal("<location path=\"x\"><a /></location><location path=\"y\"><b /><c /></location>", Inner(target));
            Assert.Throws<System.Configuration.ConfigurationErrorsException>(() => installer.ModifyRuntimeConfig(target, Config("<connectionStrings><add name=\"ZenvaLix\" connectionString=\"\" /></connectionStrings>")));
            Assert.Throws<System.Configuration.ConfigurationErrorsException>(() => installer.Merge(target, XDocument.Parse("<appSettings />")));
        }
    }
}

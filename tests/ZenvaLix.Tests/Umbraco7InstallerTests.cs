/*
 * Tests the Umbraco 7 installer on copies of a site. The main test drives a full install through
 * the installer module's PreStart and checks the logged step names, the stored assembly version
 * and the merged config files. It then lowers the stored version, restarts the site and runs the
 * install again, expecting an unchanged file snapshot. Last, it undoes the manifest's undoable
 * actions in reverse order. Other tests call each package action by its alias through the host's
 * PackageAction, or exercise the merge classes and ConfigurationTransformer on XML in memory or in
 * temporary files.
 */
using System;
using System.IO;
using System.Linq;
using System.Web;
using System.Xml;
using System.Xml.Linq;
using umbraco.cms.businesslogic.packager;
using umbraco.cms.businesslogic.packager.standardPackageActions;
using Xunit;
using ZenvaLix.Umbraco7.Installer.PackageActions;

namespace ZenvaLix.Tests
{
    /// <summary>The Umbraco 7 installer (ZenvaLix.Umbraco7.Installer) as the Umbraco 7 host runs it, on fresh copies of the site.</summary>
    public class Umbraco7InstallerTests
    {
        /// <summary>
        /// The first test compares the installer's logged step names to this array, element by
        /// element and in order, so adding, dropping or reordering a step in the installer means
        /// changing this list too.
        /// </summary>
        private static readonly string[] Steps =
        {
            "DatabaseInstallerStep", "GrantAccessToZenvalixApplication", "UpdateZenvalixAssemblyVersionInDatabase", "AddZenvalixApplicationTree",
            "AddZenvalixApplicationSection", "MergeUmbracoDashboard", "MergeUiXml", "MergeClientDependecies", "MergeRewriteRules", "MergeLog4net",
            "DeleteFile", "DeleteDirectory", "RenameCustomConfig", "MergeLanguageTextXmlFiles", "MergeTransformations", "MergeWebConfig"
        };

        /// <summary>The installer's module on a back-office request (the install page's), as the host hands it each request.</summary>
        private static void RequestInstallPage()
        {
            // The request is opened first: the installer and the Text helper work against the
            // request that is current.
            SiteCopy.BackOfficeRequest("/umbraco/zenvalix/install/InstallPage.aspx");
            // PreStart is called directly, with no sender and empty arguments, in place of the
            // host raising it.
            new ZenvaLix.Umbraco7.Installer.Installer().PreStart(null, EventArgs.Empty);
        }

        /// <summary>The host uninstalls the package: it undoes the actions of its manifest that can be undone, last first.</summary>
        private static void UninstallPackage()
        {
            // The manifest path is mapped through this request's own context.
            var request = SiteCopy.BackOfficeRequest("/umbraco/zenvalix/install/Uninstall.aspx");
            var manifest = new XmlDocument();
            manifest.Load(request.Context.Server.MapPath("~/umbraco/zenvalix/install/package.xml"));
            // Only actions marked undo='true' are selected, and Reverse undoes them from the last
            // installed to the first. The assert message is the alias, so a failure names the
            // action that returned false.
            foreach (var action in manifest.SelectNodes("/umbPackage/Actions/Action[@undo='true']").Cast<XmlElement>().Reverse())
                Assert.True(PackageAction.UndoPackageAction("ZenvaLix", action.GetAttribute("alias"), action), action.GetAttribute("alias"));
        }

        /// <summary>
        /// A test compares two snapshots for equality, so a snapshot must change whenever any
        /// included file's set or contents change.
        /// </summary>
        private static string[] Snapshot(SiteCopy site)
        {
            // Leaves out everything under bin/, Umbraco/ and Config/ (prefixes matched as written)
            // and any path containing /Zenvalix/. Each remaining entry is the path, a space and
            // the file's bytes in Base64, sorted by path.
            return Directory.GetFiles(site.Root, "*", SearchOption.AllDirectories).Where(x => !x.StartsWith(site.Root + "bin/") && !x.StartsWith(site.Root + "Umbraco/") && !x.StartsWith(site.Root + "Config/") && !x.Contains("/Zenvalix/"))
                .OrderBy(x => x).Select(x => x + " " + Convert.ToBase64String(File.ReadAllBytes(x))).ToArray();
        }

        [Fact]
        public void Install_runs_the_steps_in_order_on_a_fresh_site_again_changes_nothing_and_uninstall_takes_out_what_it_added()
        {
            var site = new SiteCopy("install");
            var log = site.Run(RequestInstallPage);

            // For a log line holding "Installation step MergeUiXml …", the text after
            // "Installation step " is cut at its first space, which gives "MergeUiXml". Lines
            // without that phrase are skipped.
            Assert.Equal(Steps, log.Split('\n').Where(x => x.Contains("Installation step")).Select(x => x.Split(new[] { "Installation step " }, StringSplitOptions.None)[1].Split(' ')[0]));
            // Any occurrence of "failed" anywhere in the log fails the test.
            Assert.DoesNotContain("failed", log);
            Assert.Equal("1.0.0.0", site.Query("SELECT AssemblyVersion FROM zenvaLix_SystemVersion"));
            Assert.Contains("alias=\"zenvaLix\"", File.ReadAllText(site.Root + "config/applications.config"));
            Assert.Contains("ZenvaLixDashboard", File.ReadAllText(site.Root + "config/Dashboard.config"));
            Assert.Contains("ZenvaLixProductUrl", File.ReadAllText(site.Root + "config/UrlRewriting.config"));
            Assert.Contains("Katalog", File.ReadAllText(site.Root + "umbraco/config/lang/da.xml"));
            Assert.Contains("<sectionGroup name=\"ZenvaLix\"", File.ReadAllText(site.Root + "web.config"));
            Assert.Contains("Zenvalix section begins", File.ReadAllText(site.Root + "web.live.xdt.config"));
            // Taken after the first install; it is the baseline the rerun must match.
            var installed = Snapshot(site);

            // The next upgrade runs every step again, and they find nothing left to do.
            site.Query("UPDATE zenvaLix_SystemVersion SET AssemblyVersion = '0.9.0.0'");
            // Restart gives the site a new run, so PreStart executes again. The log of that rerun
            // must also be free of "failed".
            Assert.DoesNotContain("failed", site.Restart().Run(RequestInstallPage));
            // An identical snapshot shows that the rerun of every step changed no included file.
            Assert.Equal(installed, Snapshot(site));
            // The rerun must update the version row, not add a second one.
            Assert.Equal("1", site.Query("SELECT COUNT(*) FROM zenvaLix_SystemVersion"));

            // Runs on the same site copy, so it undoes what the two installs above left.
            site.Run(UninstallPackage);
            Assert.DoesNotContain("alias=\"zenvaLix\"", File.ReadAllText(site.Root + "config/applications.config"));
            Assert.DoesNotContain("zenvaLix", File.ReadAllText(site.Root + "config/trees.config"));
            Assert.DoesNotContain("<sectionGroup name=\"ZenvaLix\"", File.ReadAllText(site.Root + "web.config"));
            Assert.DoesNotContain("Zenvalix", File.ReadAllText(site.Root + "umbraco/config/lang/en.xml"));
        }
        /// <summary>
        /// Maps the virtual path through the current request, so it needs a BackOfficeRequest
        /// first.
        /// </summary>
        private static string Text(string virtualPath) => File.ReadAllText(HttpContext.Current.Server.MapPath(virtualPath));

        /// <summary>
        /// Counts non-overlapping occurrences: "a-b-a" split on "a" gives three pieces, so the
        /// count is 2.
        /// </summary>
        private static int Count(string text, string part) => text.Split(new[] { part }, StringSplitOptions.None).Length - 1;

        /// <summary>
        /// The alias attribute picks the action, and the package name passed is always "ZenvaLix".
        /// Returns whatever the action reports.
        /// </summary>
        private static bool Run(string xml, bool undo = false)
        {
            var node = helper.parseStringToXmlNode(xml);
            var alias = node.Attributes["alias"].Value;
            return undo ? PackageAction.UndoPackageAction("ZenvaLix", alias, node) : PackageAction.RunPackageAction("ZenvaLix", alias, node);
        }

        /// <summary>The host runs each package action on its XML (those that merge, twice) and undoes those that undo.</summary>
        private static void RunEachPackageAction()
        {
            // Opens the request that Text, MapPath and the actions below rely on.
            SiteCopy.BackOfficeRequest("/umbraco/zenvalix/install/InstallPage.aspx");
            Assert.True(Run("<Action alias=\"InstallDatabase\" />"));
            Assert.True(Run("<Action alias=\"UpdateZenvalixDatabaseAssemblyVersion\" />"));
            Assert.True(Run("<Action alias=\"InitializeObjectFactory\" />"));

            var section = "<Action alias=\"addApplicationCustom\" appName=\"zenvaLix\" appAlias=\"zenvaLix\" appIcon=\"zenvaLix.gif\" />";
            // Running it twice and then counting one entry shows that a reinstall does not add the
            // section again. The undo then brings the count to zero.
            Assert.True(Run(section) && Run(section));
            Assert.Equal(1, Count(Text("~/config/applications.config"), "alias=\"zenvaLix\""));
            Assert.True(Run(section, undo: true));
            Assert.Equal(0, Count(Text("~/config/applications.config"), "alias=\"zenvaLix\""));

            var tree = "<Action alias=\"reinstallableAddApplicationTree\" applicationAlias=\"zenvaLix\" treeAlias=\"zenvaLix\" treeTitle=\"ZenvaLix\" iconOpened=\"o\" iconClosed=\"c\" assemblyName=\"ZenvaLix.Umbraco7\" treeHandlerType=\"ZenvaLix.Umbraco7.Menu.LoadZenvalixTree\" />";
            // The tree action gets the same twice-then-undo check against trees.config.
            Assert.True(Run(tree) && Run(tree));
            Assert.Equal(1, Count(Text("~/config/trees.config"), "alias=\"zenvaLix\""));
            Assert.True(Run(tree, undo: true));
            Assert.Equal(0, Count(Text("~/config/trees.config"), "alias=\"zenvaLix\""));

            // The two Transformation children are listed in order: CleanConfig first, then
            // Zenvalix.config.
            var config = "<Action alias=\"MergeConfig\" targetConfig=\"~/web.config\"><Transformation virtualPath=\"~/umbraco/Zenvalix/install/CleanConfig.config\" /><Transformation virtualPath=\"~/umbraco/Zenvalix/install/Zenvalix.config\" /></Action>";
            // Read before merging: the value between `name="zenvaLix" connectionString="` and the
            // next quote. It must still be in web.config after both merges.
            var connectionString = Text("~/web.config").Split(new[] { "name=\"zenvaLix\" connectionString=\"" }, StringSplitOptions.None)[1].Split('"')[0];
            Assert.True(Run(config) && Run(config));
            Assert.Equal(1, Count(Text("~/web.config"), "<sectionGroup name=\"ZenvaLix\""));
            Assert.Contains(connectionString, Text("~/web.config"));
            Assert.True(Run(config, undo: true));
            Assert.Equal(0, Count(Text("~/web.config"), "<sectionGroup name=\"ZenvaLix\""));

            // After undo, no "Zenvalix" text at all may remain in en.xml, not only the key added
            // here.
            var language = "<Action alias=\"MergeLanguageText\" targetConfig=\"~/umbraco/config/lang/en.xml\" sourceConfig=\"~/umbraco/Zenvalix/install/languagetext/en.xml\" />";
            Assert.True(Run(language) && Run(language));
            Assert.Equal(1, Count(Text("~/umbraco/config/lang/en.xml"), "<key alias=\"zenvaLix\""));
            Assert.True(Run(language, undo: true));
            Assert.Equal(0, Count(Text("~/umbraco/config/lang/en.xml"), "Zenvalix"));

            // Each action runs twice; one node type and one rewrite rule afterwards show that the
            // merge replaces rather than appends.
            Assert.True(Run("<Action alias=\"InstallUi\" />") && Run("<Action alias=\"InstallUi\" />"));
            Assert.Equal(1, Count(Text("~/umbraco/config/create/ui.xml"), "nodeType alias=\"zenvaLix\""));
            Assert.True(Run("<Action alias=\"InstallRewriteRules\" />") && Run("<Action alias=\"InstallRewriteRules\" />"));
            Assert.Equal(1, Count(Text("~/config/UrlRewriting.config"), "ZenvaLixProductUrl"));
            // Only the resulting maxRequestLength value is checked.
            Assert.True(Run("<Action alias=\"ModifyRequestLength\" targetConfig=\"~/web.config\" />"));
            Assert.Contains("maxRequestLength=\"512000\"", Text("~/web.config"));

            var root = HttpContext.Current.Server.MapPath("~/");
            File.WriteAllText(root + "a.txt", "a");
            // Moves a.txt to b.txt with backupTargetFile set; the undo below deletes b.txt again.
            var move = "<Action alias=\"uCommMoveFile\" sourceFile=\"~/a.txt\" targetFile=\"~/b.txt\" backupTargetFile=\"true\" />";
            Assert.True(Run(move) && File.Exists(root + "b.txt") && !File.Exists(root + "a.txt"));
            Assert.True(Run(move, undo: true) && !File.Exists(root + "b.txt"));
            // The backup is found by the pattern web.config.*.backup, not by an exact name.
            Assert.True(Run("<Action alias=\"FileBackup\" sourceFile=\"~/web.config\" />") && Directory.GetFiles(root, "web.config.*.backup").Any());
            // Deleting a file that does not exist still reports success.
            Assert.True(Run("<Action alias=\"DeleteFile\" file=\"~/web.config.none\" />"));
            Directory.CreateDirectory(root + "old/x");
            // The directory is not empty (it holds old/x), and it must still be removed.
            Assert.True(Run("<Action alias=\"DeleteDirectory\" file=\"~/old\" />") && !Directory.Exists(root + "old"));
            File.WriteAllText(root + "umbraco/zenvalix/Configuration/New.config.default", "<configuration />");
            // Every file ending .config.default in the target directory should gain a .config
            // twin; New.config is checked.
            Assert.True(Run("<Action alias=\"RenameConfigDefaultFilesToConfigFiles\" targetDirectory=\"~/umbraco/zenvalix/Configuration\" />"));
            Assert.True(File.Exists(root + "umbraco/zenvalix/Configuration/New.config"));
            Directory.CreateDirectory(root + "umbraco/zenvalix/Apps/Zenvalix.Search.Lucene");
            Directory.CreateDirectory(root + "umbraco/zenvalix/Apps/Zenvalix.Search.ElasticSearch");
            // With both provider folders present, the action renames Lucene's to Lucene.disabled
            // and leaves ElasticSearch's as it is.
            Assert.True(Run("<Action alias=\"EnableActiveSearchProvider\" />"));
            Assert.True(Directory.Exists(root + "umbraco/zenvalix/Apps/Zenvalix.Search.Lucene.disabled") && Directory.Exists(root + "umbraco/zenvalix/Apps/Zenvalix.Search.ElasticSearch"));
        }

        [Fact]
        public void Each_package_action_executes_on_its_xml_merges_once_and_undoes()
        {
            // Each test builds its own named site copy, so the tests share no files.
            new SiteCopy("actions").Run(RunEachPackageAction);
        }

        [Fact]
        public void Language_texts_merge_into_the_area_of_the_same_alias_and_cleaning_takes_out_every_element_marked_Zenvalix()
        {
            var target = XDocument.Parse("<language><area alias=\"sections\"><key alias=\"content\">Content</key></area></language>");
            // The source adds a key to the existing "sections" area and a whole new area, both
            // marked type="Zenvalix".
            var source = XDocument.Parse("<language><area alias=\"sections\"><key alias=\"zenvaLix\" type=\"Zenvalix\">ZenvaLix</key></area><area alias=\"zenvaLix\" type=\"Zenvalix\"><key alias=\"a\">A</key></area></language>");
            var installer = new LanguageTextInstaller();

            installer.Merge(target, source);
            Assert.Equal(2, target.Root.Elements("area").Count());
            // The new key goes into the area with the same alias, after the existing key, not into
            // a second "sections" area.
            Assert.Equal(new[] { "content", "zenvaLix" }, target.Root.Element("area").Elements("key").Select(x => (string)x.Attribute("alias")));
            // Cleaning removes every element marked Zenvalix, including the whole added area, and
            // leaves the original markup exactly as it was.
            installer.CleanConfig(target);
            Assert.Equal("<language><area alias=\"sections\"><key alias=\"content\">Content</key></area></language>", target.ToString(SaveOptions.DisableFormatting));
            // A source whose root is not language is rejected with ConfigurationErrorsException.
            Assert.Throws<System.Configuration.ConfigurationErrorsException>(() => installer.Merge(target, XDocument.Parse("<area />")));
        }

        [Fact]
        public void Ui_and_rewrite_rule_merges_replace_the_entries_of_the_same_alias_or_name_instead_of_adding_them_twice()
        {
            var ui = XElement.Parse("<createUI><nodeType alias=\"a\">old</nodeType><nodeType alias=\"b\" /></createUI>");
            // The nodeType with the same alias "a" is replaced: the old one is dropped and the new
            // one is appended, so the order becomes b, a.
            new UiInstaller().Merge(ui, XElement.Parse("<createUI><nodeType alias=\"a\">new</nodeType></createUI>"));
            Assert.Equal(new[] { "b", "a" }, ui.Elements().Select(x => (string)x.Attribute("alias")));
            Assert.Equal("new", ui.Elements().Last().Value);

            XNamespace ns = "http://www.urlrewriting.net/schemas/config/2006/07";
            // The target's elements are in the urlrewriting.net namespace, while the sources below
            // have none.
            var rules = new XElement(ns + "urlrewritingnet", new XElement(ns + "rewrites", new XElement(ns + "add", new XAttribute("name", "r"), new XAttribute("virtualUrl", "old"))));
            var installer = new UrlRewriteRulesInstaller();
            installer.Merge(rules, XElement.Parse("<urlrewritingnet><rewrites><add name=\"r\" virtualUrl=\"new\" /></rewrites></urlrewritingnet>"));
            // A second merge of the same rule still leaves a single entry, matched by name across
            // the namespace difference, carrying the new virtualUrl.
            installer.Merge(rules, XElement.Parse("<urlrewritingnet><rewrites><add name=\"r\" virtualUrl=\"new\" /></rewrites></urlrewritingnet>"));
            Assert.Equal(new[] { "new" }, rules.Element(ns + "rewrites").Elements().Select(x => (string)x.Attribute("virtualUrl")));
        }

        [Fact]
        public void A_config_transform_for_iis_integrated_mode_or_one_that_fails_or_changes_only_layout_leaves_the_file_as_it_was()
        {
            var folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "zenvalix-transform-" + Guid.NewGuid())).FullName + "/";
            // Includes odd whitespace, so the exact string comparison below also catches a change
            // to layout alone.
            const string config = "<configuration>\n<appSettings>   <add key=\"a\" value=\"1\" />\n</appSettings>\n</configuration>";
            File.WriteAllText(folder + "web.config", config);
            File.WriteAllText(folder + "add.config", "<configuration xmlns:xdt=\"http://schemas.microsoft.com/XML-Document-Transform\"><appSettings><add key=\"b\" value=\"2\" xdt:Transform=\"Insert\" /></appSettings></configuration>");
            File.WriteAllText(folder + "same.config", "<configuration xmlns:xdt=\"http://schemas.microsoft.com/XML-Document-Transform\"><appSettings><add key=\"a\" value=\"1\" xdt:Transform=\"InsertIfMissing\" xdt:Locator=\"Match(key)\" /></appSettings></configuration>");
            File.WriteAllText(folder + "broken.config", "<configuration xmlns:xdt=\"http://schemas.microsoft.com/XML-Document-Transform\"><appSettings xdt:Transform=\"Unknown\" /></configuration>");
            var errors = new System.Collections.Generic.List<Exception>();

            using (var transformer = new ZenvaLix.Installer.ConfigurationTransformer(new FileInfo(folder + "web.config")))
            {
                // The true flag here goes with the test's integrated-mode case; the Insert in
                // add.config must not reach the file.
                transformer.Transform(new FileInfo(folder + "add.config"), true, errors.Add);
                // InsertIfMissing finds key a already present, so this transform changes nothing
                // but layout.
                transformer.Transform(new FileInfo(folder + "same.config"), false, errors.Add);
                // The unknown xdt:Transform fails. The failure is reported through the callback
                // instead of thrown.
                transformer.Transform(new FileInfo(folder + "broken.config"), false, errors.Add);
            }
            // Exactly one error comes back from the three calls together.
            Assert.Single(errors);
            // The file must match its original text byte for byte after the transformer is
            // disposed.
            Assert.Equal(config, File.ReadAllText(folder + "web.config"));

            using (var transformer = new ZenvaLix.Installer.ConfigurationTransformer(new FileInfo(folder + "web.config")))
                transformer.Transform(new FileInfo(folder + "add.config"), false, errors.Add);
            Assert.Contains("key=\"b\"", File.ReadAllText(folder + "web.config"));
        }
    }
}

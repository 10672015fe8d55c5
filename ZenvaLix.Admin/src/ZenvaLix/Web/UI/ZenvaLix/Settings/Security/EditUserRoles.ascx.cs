/*
 * Shows every role in a checkbox tree and saves the roles a user ticks. GetXmlMap builds an XML
 * tree of the roles, and on the first request OnDataBinding feeds it to an XmlDataSource and binds
 * the TreeView. TreeNodeDataBound then ticks each node, hides some checkboxes and sets icons. Each
 * node value has the form "TypeName_Id". The tree and SelectedRoles rely on it: the id after the
 * underscore is -1 for grouping nodes. When the view raises Save, the ticked nodes are mapped back
 * to roles and passed with the edited user to the SaveUserRoles pipeline.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Web.UI.WebControls;
using System.Xml.Linq;
using Resources;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Infrastructure;
using ZenvaLix.Pipelines;
using ZenvaLix.Pipelines.SaveUserRoles;
using ZenvaLix.Presentation;
using ZenvaLix.Presentation.Views;
using ZenvaLix.Presentation.Views.Catalog;
using ZenvaLix.Presentation.Views.Security;
using ZenvaLix.Presentation.Web.Controls;
using ZenvaLix.Security;
using ZenvaLix.Web.UI.Umbraco.ZenvaLix.Settings.Security;
using Role = ZenvaLix.EntitiesV2.Role;

namespace ZenvaLix.Web.UI.ZenvaLix.Settings.Security
{
    public class EditUserRoles : ViewEnabledControl<IEditUserAccessView>
    {
        protected Localize Localize4;
        protected XmlDataSource XmlRoleSource;
        protected TreeView RoleTreeView;

        /// <summary>
        /// The XML is serialized to a string before the tree binds, so the tree reflects the view's
        /// roles as they stand at bind time.
        /// </summary>
        protected override void OnDataBinding(EventArgs e)
        {
            base.OnDataBinding(e);
            XmlRoleSource.Data = GetXmlMap().ToString();
            RoleTreeView.DataBind();
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            // Subscribed on every request, because the handler must be attached for the Save
            // raised during a postback.
            View.Save += View_Save;
            // The role tree is bound once; a postback keeps its nodes and their ticks.
            if (!Page.IsPostBack)
                DataBind();
        }

        /// <summary>
        /// Builds a request from the user being edited and the currently ticked roles. It runs it
        /// through the named SaveUserRoles pipeline. The response object is not read afterwards.
        /// </summary>
        void View_Save(object sender, EntityCommandEventArgs<User> e)
        {
            IPipeline<IPipelineArgs<SaveUserRolesRequest, SaveUserRolesResponse>> pipeline =
                ObjectFactory.Instance.Resolve<IPipeline<IPipelineArgs<SaveUserRolesRequest, SaveUserRolesResponse>>>(
                    "SaveUserRoles");

            SaveUserRolesArgs saveUserRolesArgs = new SaveUserRolesArgs(
                new SaveUserRolesRequest()
                    {
                        EditingUser = e.Entity,
                        Roles = SelectedRoles()
                    },
                    new SaveUserRolesResponse());

            pipeline.Execute(saveUserRolesArgs);
        }

        /// <summary>
        /// Maps each ticked node back to a role by the id after the underscore. For example,
        /// "LanguageRole_12" selects the role with Id 12. Grouping nodes such as "Roles_-1" are
        /// skipped. Single throws when View.AllRoles holds no role, or more than one, with that id.
        /// </summary>
        public IList<Role> SelectedRoles()
        {
            var roles = new List<Role>();

            foreach (TreeNode node in RoleTreeView.CheckedNodes)
            {
                var sections = node.Value.Split(new[] { '_' });
                var nodeID = sections[1];
                // The id must contain a digit and must not be "-1". This filters out the three
                // grouping nodes.
                if (Regex.IsMatch(nodeID, @"\d") && nodeID != "-1")
                {
                    var role = View.AllRoles.Single(x => x.Id == Convert.ToInt32(nodeID));
                    roles.Add(role);
                }
            }

            return roles;
        }

        /// <summary>
        /// Builds one XML tree: a "Roles_-1" root, then every top-level role under it, each
        /// expanded by RenderChildren. Top-level roles are those with no ParentRole.
        /// </summary>
        private XDocument GetXmlMap()
        {
            var document = new XDocument();
            var roots = new XElement("Role");
            // Concatenating -1 gives the value "Roles_-1". The -1 marks the root as a grouping
            // node, not a role.
            roots.SetAttributeValue("ID", "Roles_" + -1);
            roots.SetAttributeValue("Name", "Roles");
            roots.SetAttributeValue("checked", "false");
            // XElement(roots) makes a copy, so Root is that copy and the later Adds go to it.
            document.AddFirst(new XElement(roots));

            // OrderByDescending on a bool puts catalog group roles (true) before all other roots.
            // Their relative order otherwise follows AllRoles.
            var parentRoles = View.AllRoles
                .Where(x => x.ParentRole == null)
                .OrderByDescending(x => x.GetType() == typeof(ProductCatalogGroupRole))
                .ToList();
            foreach (var role in parentRoles)
            {
                if (role is ProductCatalogGroupRole)
                {
                    // A catalog group whose ProductCatalogGroup is deleted is left out, together
                    // with its whole subtree.
                    if (((ProductCatalogGroupRole)role).ProductCatalogGroup.Deleted)
                    {
                        continue;
                    }
                }
                document.Root.Add(RenderChildren(role));
            }

            return document;
        }

        /// <summary>
        /// Turns a role into an XML element and adds its children recursively. The element ID is
        /// the role's type name and id, so a SettingsRole with Id 5 becomes "SettingsRole_5". Its
        /// checked value is "True" or "False" depending on whether the user holds the role.
        /// Language and price group children are gathered under two grouping nodes, which are
        /// attached only for top-level catalog group roles.
        /// </summary>
        private XElement RenderChildren(Role role)
        {
            // These grouping nodes are created on every call, but only a top-level catalog group
            // keeps them. Under any other role, language and price group children are collected
            // here and then discarded.
            var languages = new XElement("Role");
            languages.SetAttributeValue("ID", String.Format("Languages_{0}", -1));
            languages.SetAttributeValue("Name", RoleName.LanguageRoleRoot);
            languages.SetAttributeValue("checked", "false");

            var priceGroups = new XElement("Role");
            priceGroups.SetAttributeValue("ID", String.Format("PriceGroups_{0}", -1));
            priceGroups.SetAttributeValue("Name", RoleName.PriceGroupRoleRoot);
            priceGroups.SetAttributeValue("checked", "false");

            var xmlRole = new XElement("Role");
            xmlRole.SetAttributeValue("ID", String.Format("{0}_{1}", role.GetType().Name, role.Id));
            // The display name is localized, then run through SanitizeOutput before it goes into
            // the XML.
            xmlRole.SetAttributeValue("Name", TextSanitizer.SanitizeOutput(role.GetGlobalizedName()));
            // Boolean.ToString gives "True" or "False". TreeNodeDataBound ticks a node only for
            // "True".
            xmlRole.SetAttributeValue("checked", View.UserRoles.Contains(role).ToString());

            // Catalog roles are listed before the other child roles.
            var renderOrder = role.Roles.OrderByDescending(x => (x.GetType() == typeof(ProductCatalogRole)));
            foreach (var child in renderOrder)
            {
                if (child is ProductCatalogRole)
                {
                    // A catalog role whose ProductCatalog is deleted is skipped, and so are its
                    // children.
                    if (((ProductCatalogRole)child).ProductCatalog.Deleted)
                    {
                        continue;
                    }
                }

                // An exact type match, so a subclass of LanguageRole would go directly under the
                // parent.
                if (child.GetType() == typeof(LanguageRole))
                {
                    languages.Add(RenderChildren(child));
                    continue;
                }

                if (child.GetType() == typeof(PriceGroupRole))
                {
                    priceGroups.Add(RenderChildren(child));
                    continue;
                }

                xmlRole.Add(RenderChildren(child));
            }

            // The two grouping nodes are appended after all other children, and only on a catalog
            // group that has no parent.
            if (role.ParentRole == null && role is ProductCatalogGroupRole)
            {
                xmlRole.Add(languages);
                xmlRole.Add(priceGroups);
            }

            return xmlRole;
        }

        /// <summary>
        /// Runs once for every bound node. The part after the underscore must be an integer, so
        /// every value is assumed to follow the TypeName_Id form. A value without an underscore or
        /// a number throws here.
        /// </summary>
        protected void TreeNodeDataBound(object sender, TreeNodeEventArgs e)
        {
            var sections = e.Node.Value.Split(new[] { '_' });
            var nodeID = Convert.ToInt32(sections[1]);

            var _userService = ObjectFactory.Instance.Resolve<IUserService>();

            // A node is ticked only when its Target is exactly "True". The root and grouping nodes
            // carry a lowercase "false", so they start unticked.
            e.Node.Checked = e.Node.Target == "True";

            // The settings node gets no checkbox when the user whose access is being edited is the
            // current user. The match uses the node's display text, not its type.
            if (e.Node.Text == RoleName.SettingsRole && View.EditingPermissionForUser == _userService.GetCurrentUser())
            {
                e.Node.ShowCheckBox = false;
            }

            // Grouping nodes (id -1) never show a checkbox.
            if (nodeID == -1)
            {
                e.Node.ShowCheckBox = false;
            }

            SetImageUrl(e.Node);
        }

        /// <summary>
        /// Picks an icon from the type part of the node value. Several types share the gear or
        /// documents icons, and a type not listed here keeps the tree's default image.
        /// </summary>
        private void SetImageUrl(TreeNode node)
        {
            var sections = node.Value.Split(new[] { '_' });
            var type = sections[0];

            if (type == "Roles")
            {
                node.ImageUrl = "../../images/ui/box.png";
                return;
            }
            if (type == "SettingsRole")
            {
                node.ImageUrl = "../../images/ui/gear.png";
                return;
            }
            if (type == "MarketingRole")
            {
                node.ImageUrl = "../../images/ui/chart_pie.png";
                return;
            }
            if (type == "ProductCatalogGroupRole")
            {
                node.ImageUrl = "../../images/ui/cart.png";
                return;
            }
            if (type == "AnalyticsRole")
            {
                node.ImageUrl = "../../images/ui/chart-up-color.png";
                return;
            }
            if (type == "PurchaseOrderRole")
            {
                node.ImageUrl = "../../images/ui/documents-stack.png";
                return;
            }
            if (type == "CreateProductRole")
            {
                node.ImageUrl = "../../images/ui/gear.png";
                return;
            }
            if (type == "EditProductRole")
            {
                node.ImageUrl = "../../images/ui/gear.png";
                return;
            }
            if (type == "LanguageRole")
            {
                node.ImageUrl = "../../images/ui/globe-green.png";
                return;
            }
            if (type == "DeleteProductRole")
            {
                node.ImageUrl = "../../images/ui/gear.png";
                return;
            }
            if (type == "Languages")
            {
                node.ImageUrl = "../../images/ui/globe-green.png";
                return;
            }
            if (type == "PriceGroups")
            {
                node.ImageUrl = "../../images/ui/money-coin.png";
                return;
            }
            if (type == "PriceGroupRole")
            {
                node.ImageUrl = "../../images/ui/money.png";
                return;
            }
            if (type == "EditPurchaseOrderRole")
            {
                node.ImageUrl = "../../images/ui/documents-stack.png";
                return;
            }
            if (type == "EditOrderStatusRole")
            {
                node.ImageUrl = "../../images/ui/documents-stack.png";
                return;
            }
            if (type == "ProductCatalogRole")
            {
                node.ImageUrl = "../../images/ui/layout.png";
                return;
            }
            if (type == "CreateProductCatalogGroupRole")
            {
                node.ImageUrl = "../../images/ui/gear.png";
                return;
            }
            if (type == "DeleteProductCatalogGroupRole")
            {
                node.ImageUrl = "../../images/ui/gear.png";
                return;
            }
            if (type == "CreateProductCatalogRole")
            {
                node.ImageUrl = "../../images/ui/gear.png";
                return;
            }
            if (type == "DeleteProductCatalogRole")
            {
                node.ImageUrl = "../../images/ui/gear.png";
            }
        }

        private void IsValid(TreeNode node, bool nodeChecked)
        {
            if (node.ChildNodes.Count == 0)
            {
                return;
            }

            if (!nodeChecked && HasCheckedNodes(node.ChildNodes))
                node.Checked = true;

            foreach (TreeNode n in node.ChildNodes)
            {
                IsValid(n, n.Checked);
            }
        }

        private bool HasCheckedNodes(TreeNodeCollection collection)
        {
            return collection
                .Cast<TreeNode>()
                .Any(treeNode => treeNode.Checked);
        }
    }
}

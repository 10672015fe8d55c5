/*
 * Shows the edited user's roles as a checkbox tree and writes the checked set back when the host
 * view raises Save. On data binding, the roles in View.AllRoles are turned into nested XML Role
 * elements. Each element carries an ID of the form "TypeName_Id", a display name and a checked
 * flag, and the XML is fed to XmlRoleSource and bound to RoleTreeView. TreeNodeDataBound then
 * splits each node value on '_' to set the checkbox state and pick the icon. SelectedRoles parses
 * the checked nodes the same way to map them back to Role objects from View.AllRoles.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Web.UI.WebControls;
using System.Xml.Linq;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Infrastructure;
using ZenvaLix.Presentation.Views.Catalog;
using ZenvaLix.Presentation.Views.Security;
using ZenvaLix.Presentation.Web;
using ZenvaLix.Security;
using ZenvaLix.Web.UI.Umbraco.ZenvaLix.Settings.Security;

namespace ZenvaLix.Web.UI.Umbraco.ZenvaLix.Security
{
    public class EditUserRoles : ViewEnabledControl<IEditUserAccessView>
    {
        protected XmlDataSource XmlRoleSource;
        protected TreeView RoleTreeView;

        protected override void OnDataBinding(EventArgs e)
        {
            base.OnDataBinding(e);
            // The XML is rebuilt on every data bind, so the tree reflects the current AllRoles and
            // UserRoles.
            XmlRoleSource.Data = GetXmlMap().ToString();
            RoleTreeView.DataBind();
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            // View.Save is raised by the page's save click after Saving, so the role update runs
            // inside that click.
            this.View.Save += new EventHandler<EntityCommandEventArgs<User>>(View_Save);
        }

        void View_Save(object sender, EntityCommandEventArgs<User> e)
        {
            var roleService = ObjectFactory.Instance.Resolve<IRoleService>();

            var user = e.Entity;
            // The roles are resolved before anything is cleared, so an exception in SelectedRoles
            // leaves the user's stored roles untouched.
            var roles = SelectedRoles();

            // Clearing first and then adding makes the checked nodes the user's complete role set,
            // so any unchecked role is removed.
            roleService.ClearAllRolesForUser(user);
            roleService.AddUserToRoles(user, roles);
        }

        public IList<Role> SelectedRoles()
        {
            var roles = new List<Role>();

            foreach (TreeNode node in RoleTreeView.CheckedNodes)
            {
                // A value such as "PriceGroupRole_7" yields the id "7", while the grouping nodes
                // yield "-1".
                string[] split = node.Value.Split('_');
                string id = split[1];
                // The pattern matches any digit anywhere, so "-1" also passes and has to be
                // excluded separately.
                bool isNumeric = Regex.IsMatch(id, "\\d");

                if (isNumeric && id != "-1")
                {
                    // Single throws if AllRoles holds no role, or more than one role, with that
                    // Id.
                    Role role = View.AllRoles.Single(x => x.Id == Convert.ToInt32(id));
                    roles.Add(role);
                }
            }

            return roles;
        }

        private XDocument GetXmlMap()
        {
            var doc = new XDocument();

            XElement root = new XElement("Role");
            // The root is a grouping node with id -1, so it never gets a checkbox and is never
            // selected.
            root.SetAttributeValue("ID", "Roles_" + -1);
            root.SetAttributeValue("Name", "Roles");
            root.SetAttributeValue("checked", "false");
            // A copy of root is added, so any later additions go through doc.Root rather than
            // through the root variable.
            doc.AddFirst(new XElement(root));


            // OrderByDescending on a bool puts ProductCatalogGroupRole first, and the stable sort
            // keeps the original order within each group.
            ICollection<Role> rootRoles = View.AllRoles.Where(x => x.ParentRole == null).
                                                  OrderByDescending(x => x.GetType() == typeof(ProductCatalogGroupRole)).ToList();

            foreach (Role role in rootRoles)
            {
                if(role is ProductCatalogGroupRole)
                {
                    if (((ProductCatalogGroupRole)role).ProductCatalogGroup.Deleted)
                    {
                        // Skipping a deleted group also drops its whole subtree from the tree.
                        continue;
                    }
                }    
                doc.Root.Add(RenderChildren(role));
            }
            return doc;
        }

        private XElement RenderChildren(Role role)
        {
            // Both grouping elements are built on every call, but they are attached only for a
            // top-level ProductCatalogGroupRole and are otherwise discarded.
            var languages = new XElement("Role");
            languages.SetAttributeValue("ID", string.Format("Languages_{0}", -1));
            languages.SetAttributeValue("Name", Resources.RoleName.LanguageRoleRoot);
            languages.SetAttributeValue("checked", "false");

            var priceGroups = new XElement("Role");
            priceGroups.SetAttributeValue("ID", string.Format("PriceGroups_{0}", -1));
            priceGroups.SetAttributeValue("Name", Resources.RoleName.PriceGroupRoleRoot);
            priceGroups.SetAttributeValue("checked", "false");

            var xmlNode = new XElement("Role");
            // The ID uses the runtime type name, such as "LanguageRole_3", which SetImageUrl,
            // TreeNodeDataBound and SelectedRoles all split apart again.
            xmlNode.SetAttributeValue("ID", string.Format("{0}_{1}", role.GetType().Name, role.Id));
            xmlNode.SetAttributeValue("Name", role.GetGlobalizedName());
            // The value becomes "True" or "False", depending on whether UserRoles contains this
            // role object.
            xmlNode.SetAttributeValue("checked", View.UserRoles.Contains(role).ToString());

            foreach (Role childRole in role.Roles.OrderByDescending(x => x.GetType() == typeof(ProductCatalogRole)).ToList())
            {
                if (childRole is ProductCatalogRole)
                {
                    if (((ProductCatalogRole)childRole).ProductCatalog.Deleted)
                    {
                        continue;
                    }
                }
                // These are exact type checks, so a subclass of LanguageRole or PriceGroupRole is
                // nested directly under xmlNode.
                if (childRole.GetType() == typeof(LanguageRole))
                {
                    languages.Add(RenderChildren(childRole));
                }
                else if (childRole.GetType() == typeof(PriceGroupRole))
                {
                    priceGroups.Add(RenderChildren(childRole));
                }
                else
                {
                    xmlNode.Add(RenderChildren(childRole));
                }
            }

            // The two grouping elements are added after the other children, so languages and price
            // groups appear last under a top-level catalog group.
            if (role.ParentRole == null && role is ProductCatalogGroupRole)
            {
                xmlNode.Add(languages);
                xmlNode.Add(priceGroups);
            }

            return xmlNode;
        }

        protected void TreeNodeDataBound(object sender, TreeNodeEventArgs e)
        {
            string[] split = e.Node.Value.Split('_');
            // Convert.ToInt32 throws if the text after the first '_' is not an integer.
            var id = Convert.ToInt32(split[1]);

            // A node is checked only when Target is exactly "True", the form Boolean.ToString
            // writes, so the lowercase "false" on the grouping nodes leaves them unchecked.
            e.Node.Checked = e.Node.Target == "True";
            var userService = ObjectFactory.Instance.Resolve<IUserService>();
            // The comparison is against the localized display name, so it only hits when
            // GetGlobalizedName returns the same resource text.
            if (e.Node.Text == Resources.RoleName.SettingsRole && View.EditingPermissionForUser == userService.GetCurrentUser())
            {
                e.Node.ShowCheckBox = false; //Editing current user, should not be able to edit this role
            }


            if (id == -1)
            {
                // Grouping nodes get no checkbox, and SelectedRoles also filters out -1 when
                // reading the checked nodes.
                e.Node.ShowCheckBox = false;
            }

            SetImageUrl(e.Node);
        }

        private void SetImageUrl(TreeNode node)
        {
            string[] split = node.Value.Split('_');
            string type = split[0];

            // The icon is chosen by the type prefix of the node value, and a type not listed here
            // keeps the tree's default image.
            if (type == "Roles")
                node.ImageUrl = "~/images/box.png";
            else if (type == "SettingsRole")
                node.ImageUrl = "~/images/gear.png";
            else if (type == "MarketingRole")
                node.ImageUrl = "~/images/chart_pie.png";
            else if (type == "ProductCatalogGroupRole")
                node.ImageUrl = "~/images/folders-stack.png";
            else if (type == "AnalyticsRole")
                node.ImageUrl = "~/images/chart-up-color.png";
            else if (type == "PurchaseOrderRole")
                node.ImageUrl = "~/images/documents-stack.png";
            else if (type == "CreateProductRole")
                node.ImageUrl = "~/images/gear.png";
            else if (type == "LanguageRole")
                node.ImageUrl = "~/images/globe-green.png";
            else if (type == "DeleteProductRole")
                node.ImageUrl = "~/images/gear.png";
            else if (type == "Languages")
                node.ImageUrl = "~/images/globe-green.png";
            else if (type == "PriceGroups")
                node.ImageUrl = "~/images/money-coin.png";
            else if (type == "PriceGroupRole")
                node.ImageUrl = "~/images/money.png";
            else if (type == "EditPurchaseOrderRole")
                node.ImageUrl = "~/images/documents-stack.png";
            else if (type == "EditOrderStatusRole")
                node.ImageUrl = "~/images/documents-stack.png";
            else if (type == "ProductCatalogRole")
                node.ImageUrl = "~/images/folder.png";
            else if (type == "CreateProductCatalogGroupRole")
                node.ImageUrl = "~/images/gear.png";
            else if (type == "DeleteProductCatalogGroupRole")
                node.ImageUrl = "~/images/gear.png";
            else if (type == "CreateProductCatalogRole")
                node.ImageUrl = "~/images/gear.png";
            else if (type == "DeleteProductCatalogRole")
                node.ImageUrl = "~/images/gear.png";
        }

        /// <summary>
        /// Checks an unchecked node that has at least one checked direct child, then recurses into
        /// its children. Because the test comes before the recursion, a checked grandchild marks
        /// only its own parent. A node with no children returns without any change.
        /// </summary>
        private void IsValid(TreeNode node, bool nodeChecked)
        {

            if (node.ChildNodes.Count == 0)
                return;

            if (!nodeChecked && HasCheckedNodes(node.ChildNodes))
            {
                node.Checked = true;
            }

            foreach (TreeNode childNode in node.ChildNodes)
            {
                IsValid(childNode, childNode.Checked);
            }
        }

        private bool HasCheckedNodes(TreeNodeCollection collection)
        {
            // Returns true if any node in the collection is checked, and false for an empty
            // collection.
            return collection.Cast<TreeNode>().Any(treeNode => treeNode.Checked);
        }
    }
}

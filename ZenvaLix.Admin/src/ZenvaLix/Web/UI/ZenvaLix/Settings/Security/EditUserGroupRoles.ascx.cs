/*
 * A check-box tree of every role for the user group shown by IEditUserGroupAccessView, which also
 * saves the ticked roles. On first load, DataBind triggers OnDataBinding, which builds an XML role
 * hierarchy from View.AllRoles and View.UserGroupRoles, hands it to XmlRoleSource and binds
 * RoleTreeView. TreeNodeDataBound then sets each node's tick, check-box visibility and icon. Node
 * values are split on '_' as TypeName_Id, matching the ID attributes written here, where -1 marks
 * grouping nodes. When the view raises Save, View_Save turns the ticked nodes back into roles and
 * runs the SaveUserGroupRoles pipeline.
 */
using RoleName = Resources.RoleName;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using System.Text.RegularExpressions;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Pipelines;
using ZenvaLix.Pipelines.SaveUserGroupRoles;
using ZenvaLix.Presentation.Views;
using ZenvaLix.Presentation.Views.Catalog;
using ZenvaLix.Presentation.Views.Security;
using ZenvaLix.Presentation.Web.Controls;
using ZenvaLix.Infrastructure;
using ZenvaLix.Presentation.Web.Pages;
using System.Web.UI.WebControls;
using ZenvaLix.Runtime;
using ZenvaLix.Infrastructure.Globalization;
using ZenvaLix.Web.UI.Umbraco.ZenvaLix.Settings.Security;

namespace ZenvaLix.Web.UI.ZenvaLix.Settings.Security
{
  public partial class EditUserGroupRoles : ViewEnabledControl<IEditUserGroupAccessView>
  {
    /// <summary>
    /// View.AllRoles and View.UserGroupRoles must be set before binding, because GetXmlMap reads
    /// both. The XML text is assigned before RoleTreeView binds.
    /// </summary>
    protected override void OnDataBinding(EventArgs e)
    {
      base.OnDataBinding(e);

      XmlRoleSource.Data = GetXmlMap().ToString();
      RoleTreeView.DataBind();
    }

    protected void Page_Load(object sender, EventArgs e)
    {
      // Subscribed on every request, because event handlers are not kept between requests and a
      // save arrives on a postback.
      View.Save += View_Save;
      // The role tree is bound once; a postback keeps its nodes and their ticks.
      if (!Page.IsPostBack)
          DataBind();
    }

    void View_Save(object sender, EntityCommandEventArgs<UserGroup> e)
    {
      // Resolved by the registration name "SaveUserGroupRoles".
      var saveUserGroupRolesPipeline = ObjectFactory.Instance.Resolve<IPipeline<IPipelineArgs<SaveUserGroupRolesRequest, SaveUserGroupRolesResponse>>>("SaveUserGroupRoles");

      // The roles passed are the full ticked set from the tree, not a difference against the
      // group's current roles.
      var args = new SaveUserGroupRolesArgs(
        new SaveUserGroupRolesRequest
        {
          EditingUserGroup = e.Entity,
          Roles = SelectedRoles()
        }, new SaveUserGroupRolesResponse());

      saveUserGroupRolesPipeline.Execute(args);
    }

    /// <summary>
    /// Get's the selected roles.
    /// </summary>
    /// <returns>Selected roles.</returns>
    public IList<Role> SelectedRoles()
    {
      var roles = new List<Role>();

      // CheckedNodes holds the ticked nodes from every level of the tree as they were posted back.
      foreach (TreeNode item in this.RoleTreeView.CheckedNodes)
      {
        // For "PriceGroupRole_12" the part after the first underscore is "12". Grouping nodes such
        // as "Roles_-1" give "-1".
        string splitedString = item.Value.Split('_')[1];
        // The "-1" test excludes grouping nodes. Any remaining id containing a digit is parsed as
        // an integer.
        if (Regex.IsMatch(splitedString, @"\d") & splitedString != "-1")
        {
          // Single needs exactly one role in View.AllRoles with that Id and throws
          // InvalidOperationException otherwise.
          var selectedRole = View.AllRoles.Single(x => x.Id == Convert.ToInt32(splitedString));

          roles.Add(selectedRole);
        }
      }

      return roles;
    }

    /// <summary>
    /// Gets the structure of XML for rendering the role tree.
    /// </summary>
    /// <returns>structure of XML document.</returns>
    private XDocument GetXmlMap()
    {
      var doc = new XDocument();

      // Root grouping node with Id -1, so TreeNodeDataBound hides its check box and SelectedRoles
      // skips it.
      var role = new XElement("Role");
      role.SetAttributeValue("ID", string.Format("Roles_{0}", -1));
      role.SetAttributeValue("Name", "Roles");
      role.SetAttributeValue("checked", false);

      doc.AddFirst(new XElement(role));

      // Only top-level roles start here. OrderByDescending on a bool puts exact
      // ProductCatalogGroupRole instances first (true sorts above false), and the stable sort
      // keeps the rest in their original order.
      var enumerable = View.AllRoles.Where(x => x.ParentRole == null).OrderByDescending(x => x.GetType() == typeof(ProductCatalogGroupRole));
      foreach (var node in enumerable.ToList())
      {
        // Catalog groups marked Deleted are left out together with their whole subtree.
        if (node is ProductCatalogGroupRole && ((ProductCatalogGroupRole)node).ProductCatalogGroup.Deleted)
        {
          continue;
        }

        doc.Root.Add(RenderChildren(node));
      }

      return doc;
    }

    /// <summary>
    /// Renders children using recursion.
    /// </summary>
    /// <param name="role">The role.</param>
    /// <returns>A node with child nodes.</returns>
    private XElement RenderChildren(Role role)
    {
      // The language and price-group grouping nodes are created fresh on every call. They collect
      // only this role's direct LanguageRole and PriceGroupRole children.
      var languagesRole = new XElement("Role");
      languagesRole.SetAttributeValue("ID", string.Format("Languages_{0}", -1));
      languagesRole.SetAttributeValue("Name", RoleName.LanguageRoleRoot);
      languagesRole.SetAttributeValue("checked", false);

      var priceGroupRole = new XElement("Role");
      priceGroupRole.SetAttributeValue("ID", string.Format("PriceGroups_{0}", -1));
      priceGroupRole.SetAttributeValue("Name", TextSanitizer.SanitizeOutput(RoleName.PriceGroupRoleRoot));
      priceGroupRole.SetAttributeValue("checked", false);

      var element = new XElement("Role");
      // A SettingsRole with Id 7 gets the ID "SettingsRole_7". SetImageUrl maps it to gear.png,
      // and SelectedRoles maps it back to role 7.
      element.SetAttributeValue("ID", string.Format("{0}_{1}", role.GetType().Name, role.Id));
      element.SetAttributeValue("Name", role.GetGlobalizedName());
      // The tick is stored as the text "True" or "False" from bool.ToString, the same text
      // TreeNodeDataBound compares with Boolean.TrueString.
      element.SetAttributeValue("checked", View.UserGroupRoles.Contains(role).ToString());

      // ProductCatalogRole children are listed first. Children for deleted catalogs are skipped
      // below, along with their descendants.
      var enumerable = role.Roles.OrderByDescending(x => x.GetType() == typeof(ProductCatalogRole));
      foreach (var node in enumerable.ToList())
      {
        if (node is ProductCatalogRole && ((ProductCatalogRole)node).ProductCatalog.Deleted)
        {
          continue;
        }
        
        // Exact type checks route each child. LanguageRole goes under the Languages node,
        // PriceGroupRole under the PriceGroups node, and everything else directly under this role,
        // each rendered recursively.
        if (node.GetType() == typeof(LanguageRole))
        {
          languagesRole.Add(RenderChildren(node));
        }
        else if (node.GetType() == typeof(PriceGroupRole))
        {
          priceGroupRole.Add(RenderChildren(node));
        }
        else
        {
          element.Add(RenderChildren(node));
        }
      }

      // The two grouping nodes are attached only to a top-level ProductCatalogGroupRole. For any
      // other role, the language and price-group children collected above do not appear in the
      // tree.
      if (role.ParentRole == null && role is ProductCatalogGroupRole)
      {
        element.Add(languagesRole);
        element.Add(priceGroupRole);
      }

      return element;
    }

    /// <summary>
    /// Called by the tree view for each item.
    /// </summary>
    /// <param name="sender">The sender.</param>
    /// <param name="e">The <see cref="System.Web.UI.WebControls.TreeNodeEventArgs"/> instance containing the event data.</param>
    protected void TreeNodeDataBound(object sender, TreeNodeEventArgs e)
    {
      // The text after the first '_' must parse as an integer, or Convert.ToInt32 throws. Grouping
      // nodes give -1.
      int roleId = Convert.ToInt32(e.Node.Value.Split('_')[1]);
      // Checked is set only when Target is exactly "True". Any other text, including null, leaves
      // the node unticked.
      e.Node.Checked = e.Node.Target == Boolean.TrueString;

      // Grouping nodes get no check box, so the user cannot tick them.
      if (roleId == -1)
      {
        ////Disable roots.
        e.Node.ShowCheckBox = false;
      }

      //// Set image url.
      SetImageUrl(e.Node);
    }

    /// <summary>
    /// Sets the image url.
    /// </summary>
    /// <param name="node">The node.</param>
    private void SetImageUrl(TreeNode node)
    {
      // The type-name prefix picks the icon, and several role types share gear.png. A prefix not
      // listed leaves ImageUrl unchanged.
      string value = node.Value.Split('_')[0];
      switch (value)
      {
        case "Roles":
          {
            node.ImageUrl = "../../images/ui/box.png";
            break;
          }

        case "SettingsRole":
          {
            node.ImageUrl = "../../images/ui/gear.png";
            break;
          }

        case "MarketingRole":
          {
            node.ImageUrl = "../../images/ui/chart_pie.png";
            break;
          }

        case "ProductCatalogGroupRole":
          {
            node.ImageUrl = "../../images/ui/cart.png";
            break;
          }

        case "AnalyticsRole":
          {
            node.ImageUrl = "../../images/ui/chart-up-color.png";
            break;
          }

        case "PurchaseOrderRole":
          {
            node.ImageUrl = "../../images/ui/documents-stack.png";
            break;
          }

        case "CreateProductRole":
          {
            node.ImageUrl = "../../images/ui/gear.png";
            break;
          }

        case "EditProductRole":
          {
            node.ImageUrl = "../../images/ui/gear.png";
            break;
          }

        case "LanguageRole":
          {
            node.ImageUrl = "../../images/ui/globe-green.png";
            break;
          }

        case "DeleteProductRole":
          {
            node.ImageUrl = "../../images/ui/gear.png";
            break;
          }

        case "Languages":
          {
            node.ImageUrl = "../../images/ui/globe-green.png";
            break;
          }

        case "PriceGroups":
          {
            node.ImageUrl = "../../images/ui/money-coin.png";
            break;
          }

        case "PriceGroupRole":
          {
            node.ImageUrl = "../../images/ui/money.png";
            break;
          }

        case "EditPurchaseOrderRole":
          {
            node.ImageUrl = "../../images/ui/documents-stack.png";
            break;
          }

        case "EditOrderStatusRole":
          {
            node.ImageUrl = "../../images/ui/documents-stack.png";
            break;
          }

        case "ProductCatalogRole":
          {
            node.ImageUrl = "../../images/ui/layout.png";
            break;
          }

        case "CreateProductCatalogGroupRole":
          {
            node.ImageUrl = "../../images/ui/gear.png";
            break;
          }

        case "DeleteProductCatalogGroupRole":
          {
            node.ImageUrl = "../../images/ui/gear.png";
            break;
          }

        case "CreateProductCatalogRole":
          {
            node.ImageUrl = "../../images/ui/gear.png";
            break;
          }

        case "DeleteProductCatalogRole":
          {
            node.ImageUrl = "../../images/ui/gear.png";
            break;
          }
      }
    }

    /// <summary>
    /// Walks the tree top-down. An unticked node with any directly ticked child becomes ticked,
    /// then each child is visited with its own state, and leaves return at once. Because a parent
    /// is handled before its children, A &gt; B &gt; C with only C ticked ends with B ticked but A
    /// still unticked.
    /// </summary>
    private void IsValid(TreeNode node, bool nodeChecked)
    {
      if (node.ChildNodes.Count == 0)
      {
        return;
      }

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
      // Looks at direct children only, not deeper descendants.
      return collection.Cast<TreeNode>().Any(treeNode => treeNode.Checked);
    }
  }
}

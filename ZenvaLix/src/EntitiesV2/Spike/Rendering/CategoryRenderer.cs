/*
 * Renders one Category as a category XML element whose attributes describe it, taking display text
 * from its description in the current culture. It plugs into XmlRenderer, which supplies the
 * document and the position index.
 */
using System.Xml;
using ZenvaLix.Infrastructure.Globalization;
using umbraco;

namespace ZenvaLix.EntitiesV2.Spike.Rendering
{
    public class CategoryRenderer : XmlRenderer<Category>
    {
        public override XmlElement Render(XmlDocument document, Category source, int index)
        {
            var parentCategory = source.ParentCategory;

            var xmlElement = document.CreateElement("category");

            // Used below without a null check, so a description must exist for
            // Globalization.CultureCode or rendering throws.
            var categoryDescription = source.GetDescription(Globalization.CultureCode);

            xmlElement.Attributes.Append(xmlHelper.addAttribute(document, "index", index.ToString()));
            xmlElement.Attributes.Append(xmlHelper.addAttribute(document, "id", source.CategoryId.ToString()));
            // A root category has no parent, so both parent attributes become empty strings, for
            // example parentCategoryId="" and parentCategoryName="".
            xmlElement.Attributes.Append(xmlHelper.addAttribute(document, "parentCategoryId", parentCategory != null ? parentCategory.CategoryId.ToString() : ""));
            xmlElement.Attributes.Append(xmlHelper.addAttribute(document, "parentCategoryName", parentCategory != null ? parentCategory.Name : ""));
            // Optional ids render as an empty string when they have no value, and the image
            // attribute below follows the same rule.
            xmlElement.Attributes.Append(xmlHelper.addAttribute(document, "contentId", categoryDescription.ContentId.HasValue ? categoryDescription.ContentId.ToString() : ""));
            xmlElement.Attributes.Append(xmlHelper.addAttribute(document, "name", source.Name));
            xmlElement.Attributes.Append(xmlHelper.addAttribute(document, "displayName", categoryDescription.DisplayName));
            xmlElement.Attributes.Append(xmlHelper.addAttribute(document, "displayOnSite", source.DisplayOnSite.ToString()));
            xmlElement.Attributes.Append(xmlHelper.addAttribute(document, "description", categoryDescription.Description));
            xmlElement.Attributes.Append(xmlHelper.addAttribute(document, "image", source.ImageMediaId.HasValue ? source.ImageMediaId.Value.ToString() : string.Empty));

            return xmlElement;
        }
    }
}

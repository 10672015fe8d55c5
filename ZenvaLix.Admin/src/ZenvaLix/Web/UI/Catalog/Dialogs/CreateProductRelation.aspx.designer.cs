using System.Web.UI.WebControls;

namespace ZenvaLix.Web.UI.Catalog.Dialogs
{
    public partial class CreateProductRelation
    {
        protected Localize Localize5;

        protected Localize Localize2;

        protected Localize Localize3;

        protected Localize Localize4;

        protected DropDownList RelationTypeSelector;

        protected Localize Localize6;

        protected CheckBox TwoWayRelationshipCheckBox;

        protected PlaceHolder ProductRelationsPlaceHolder;

        protected Button SaveButton;

        protected Localize Localize1;
    }
}

/*
 * Admin control that creates a data type under a chosen definition. On every load it fetches the
 * non-deleted definitions whose definition type is named "Data Types" and binds them to the
 * drop-down. On create it reuses a data type with the same name or builds a new one with defaults,
 * then attaches the selected definition and marks it not deleted and nullable. It then runs the
 * "SaveDataType" pipeline and registers a script that opens the edit page for the saved id. A
 * server validator rejects names already held by a non-deleted data type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.UI.WebControls;
using System.Linq.Expressions;
using ZenvaLix.Pipelines;
using ZenvaLix.EntitiesV2;
using ZenvaLix.EntitiesV2.Factories;
using ZenvaLix.Infrastructure;
using ZenvaLix.Presentation.UI;

namespace ZenvaLix.Web.UI.Settings.Definitions
{
    public partial class CreateDataType : CreateEntityUserControl
    {
        private readonly IRepository<Definition> _definitionRepository = ObjectFactory.Instance.Resolve<IRepository<Definition>>();

        protected void Page_Load(object sender, EventArgs e)
        {
            // Runs on postbacks too, so Definitions is filled before the click handler reads
            // Definition.
            Definitions = _definitionRepository.Select(x => x.Deleted == false && x.DefinitionType.Name == "Data Types").ToList();
            BindDefinitions();
        }

        protected void CreateButton_Clicked(object sender, EventArgs e)
        {
            if (!Page.IsValid) return;

            // The lookup compares the raw text and ignores Deleted, so a deleted data type with
            // this name is reused and revived below instead of creating a second row. Only the
            // new-record path sanitizes the name.
            DataType dataType = global::ZenvaLix.EntitiesV2.DataType.SingleOrDefault(x => x.TypeName == NameTextBox.Text) ??
                                new DataTypeFactory().NewWithDefaults(base.TextSanitizer.SanitizeInput(NameTextBox.Text));

            dataType.Definition = Definition;
            dataType.Deleted = false;
            dataType.Nullable = true;

            var pipeline = ObjectFactory.Instance.Resolve<IPipeline<DataType>>("SaveDataType");
            pipeline.Execute(dataType);

            // The id is read after the pipeline has run, so a newly created data type contributes
            // its saved id.
            BuildAndRegisterCreatedScript("/settings/definitions/editdatatype.aspx?id=" + dataType.DataTypeId);
        }

        public Definition Definition
        {
            // SelectedValue must parse as an int, or int.Parse throws; a value matching no loaded
            // definition yields null.
            get { return Definitions.FirstOrDefault(x => x.DefinitionId == int.Parse(DefinitionDropDown.SelectedValue)); }
        }

        public IList<Definition> Definitions { get; set; }

        private bool DataTypeNameIsTaken()
        {
            // Deleted data types do not count as taken, which lets the create handler revive them.
            return DataType.Exists(x => x.TypeName.Equals(NameTextBox.Text) && x.Deleted == false);
        }

        protected void NameValidator_ServerValidate(object source, ServerValidateEventArgs args)
        {
            args.IsValid = !DataTypeNameIsTaken();
        }

        private void BindDefinitions()
        {
            DefinitionDropDown.DataSource = Definitions;
            DefinitionDropDown.DataBind();
        }
    }
}

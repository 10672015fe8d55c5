/*
 * Lets a back-office user manage the voucher codes of one voucher target, chosen by the query
 * string, inside a modal dialog. Codes can be added by hand, which saves each one at once, or
 * generated in bulk, which only previews them until Save inserts them. The displayed list and the
 * pending bulk count are kept in ViewState between postbacks. Page_Load must run before the event
 * handlers, because they rely on CurrentTarget and on the counts it sets. Save runs a duplicate
 * clean-up, reloads the campaign item editor and closes the dialog.
 */
namespace ZenvaLix.Web.UI.Umbraco.ZenvaLix.Marketing.Dialogs
{
    using System;
    using System.Collections.Generic;
    using System.Web.UI.WebControls;
    using NHibernate.Linq;
    using global::ZenvaLix.Infrastructure;
    using global::ZenvaLix.Presentation.Web;
    using global::ZenvaLix.Presentation.Web.Umbraco;
    using global::ZenvaLix.Umbraco.UI;
    using global::ZenvaLix.EntitiesV2;
    using global::ZenvaLix.EntitiesV2.Queries;
    using global::ZenvaLix.EntitiesV2.Queries.Marketing;
    using global::ZenvaLix.Marketing.Targets;
    using umbraco.BasePages;
    using global::ZenvaLix.Transactions;
    using System.Collections.Generic;
    using System.Linq;

    public partial class GenerateVoucher : UmbracoProtectedPage
    {
        private IVoucherCodeGenerator _voucherCodeGenerator;
        private int _id , _parentId;
        private CampaignItem _campaignItem;
        private VoucherTarget _voucherTarget;
        private string _targetAwardType;
        private int _targetId;
        /// <summary>
        /// Held only in a field, so it is recomputed on every request instead of surviving
        /// postbacks.
        /// </summary>
        private int _totalVoucherCodesCount;

        public IVoucherCodeGenerator VoucherCodeGenerator
        {
            get { return _voucherCodeGenerator; }
            set { _voucherCodeGenerator = value; }
        }

        public int Id
        {
            get { return _id; }
            set { _id = value; }
        }

        public int ParentId
        {
            get { return _parentId; }
            set { _parentId = value; }
        }

        public CampaignItem CurrentCampaignItem
        {
            get { return _campaignItem; }
            set { _campaignItem = value; }
        }

        public VoucherTarget CurrentTarget
        {
            get { return _voucherTarget; }
            set { _voucherTarget = value; }
        }

        public string TargetAwardType
        {
            get { return _targetAwardType; }
            set { _targetAwardType = value; }
        }

        public int TargetId
        {
            get { return _targetId; }
            set { _targetId = value; }
        }

        public int TotalVoucherCodesCount
        {
            get { return _totalVoucherCodesCount; }
            set { _totalVoucherCodesCount = value; }
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            Id = QueryString.Common.Id;
            ParentId = QueryString.Common.ParentId;
            int campaignItemId;
            // int.Parse throws if CampaignItemId or TargetId is missing or not numeric, so the
            // page cannot load without both.
            campaignItemId = int.Parse(Request.QueryString["CampaignItemId"]);
            TargetId = int.Parse(Request.QueryString["TargetId"]);
            CurrentCampaignItem = CampaignItem.SingleOrDefault(x => x.CampaignItemId == campaignItemId);
            CurrentTarget = VoucherTarget.SingleOrDefault(x => x.TargetId == TargetId);
            TargetAwardType = Request.QueryString["TargetAwardType"];

            AddManualButton.Text = GetLocalResourceObject("AddButton.Text").ToString();
            AddGenerateButton.Text = GetLocalResourceObject("AddButton.Text").ToString();
            SaveButton.Text = GetLocalResourceObject("SaveButton.Text").ToString();
            
            ManualCodeValidator.ErrorMessage = GetLocalResourceObject("ManualCodeValidator.ErrorMessage").ToString();
            ManualMaxUseValidator.ErrorMessage = GetLocalResourceObject("MaxUsesValidator.ErrorMessage").ToString();
            ManualRegexMaxUse.ErrorMessage = GetLocalResourceObject("ContainsNumberValidator.ErrorMessage").ToString();
            ManualUniqueVoucherCodeValidator.ErrorMessage = GetLocalResourceObject("CodeAlreadyExists.Text").ToString();
            GenerateCodeLengthValidator.ErrorMessage = GetLocalResourceObject("GenerateCodeLengthValidator.ErrorMessage").ToString();
            GenerateMaxUseValidator.ErrorMessage = GetLocalResourceObject("MaxUsesValidator.ErrorMessage").ToString();
            GenerateNumberToGenValidator.ErrorMessage = GetLocalResourceObject("GenerateNumberToGenValidator.ErrorMessage").ToString();
            GenerateRegexLengthValidator.ErrorMessage = GetLocalResourceObject("ContainsNumberValidator.ErrorMessage").ToString();
            GenerateRegexMaxUseValidator.ErrorMessage = GetLocalResourceObject("ContainsNumberValidator.ErrorMessage").ToString();
            GenerateRegexNumberValidator.ErrorMessage = GetLocalResourceObject("ContainsNumberValidator.ErrorMessage").ToString();
            CodeLengthRangeValidator.ErrorMessage = GetLocalResourceObject("CodeLengthRangeValidator.ErrorMessage").ToString();

            // Seeding NumberToGenerate here on first load is required, because its getter unboxes
            // the ViewState entry without a fallback.
            if (!IsPostBack)
            {
                NumberToGenerate = 0;
                VoucherPlaceHolders.Clear();
                // Only the first 200 stored codes of the target are loaded into the list, which
                // keeps ViewState small; the full number is counted separately.
                VoucherPlaceHolders = ConvertToPlaceHolders(VoucherCode.All().Where(x => x.TargetId == CurrentTarget.TargetId).Take(200).ToList());
                TotalVoucherCodesCount = VoucherCode.All().Where(x => x.TargetId == CurrentTarget.TargetId).Count();

                VoucherCodeRepeater.DataSource = VoucherPlaceHolders;
                VoucherCodeRepeater.DataBind();
            }
            // Runs on every request, so the total counts pending generated codes. For example, 50
            // stored codes plus 300 requested gives 350.
            TotalVoucherCodesCount = VoucherCode.All().Where(x => x.TargetId == CurrentTarget.TargetId).Count() + NumberToGenerate;
        }

        /// <summary>
        /// Removes one code from the database and from the displayed list, matched by the code text
        /// in the command argument.
        /// </summary>
        protected void DeleteVoucherCode_Command(object sender, CommandEventArgs e)
        {
            List<VoucherPlaceHolder> voucherPlaceHolders;
            string voucherCode = e.CommandArgument.ToString();
            // Works on a copy so the loop over the ViewState list is not changed while it runs;
            // only the first match is removed.
            voucherPlaceHolders = new List<VoucherPlaceHolder>(VoucherPlaceHolders);
            foreach (VoucherPlaceHolder voucherPlaceholder in VoucherPlaceHolders)
            {
                if (voucherPlaceholder.Code == voucherCode)
                {
                    voucherPlaceHolders.Remove(voucherPlaceholder);
                    break;
                }
            }

            // The database delete is scoped to this target, so the same code text under another
            // target is left alone.
            VoucherCode.Delete(x => x.TargetId == TargetId && x.Code == voucherCode);
            TotalVoucherCodesCount = VoucherCode.All().Where(x => x.TargetId == CurrentTarget.TargetId).Count();

            VoucherPlaceHolders = voucherPlaceHolders;

            VoucherCodeRepeater.DataSource = VoucherPlaceHolders;
            VoucherCodeRepeater.DataBind();
        }

        /// <summary>
        /// Commits the pending bulk generation, if any, then cleans up duplicates and returns to
        /// the campaign item editor.
        /// </summary>
        protected void SaveButton_Click(object sender, EventArgs e)
        {
            // NumberToGenerate is above zero only after a generate action on this dialog, so a
            // dialog used only for manual codes skips the bulk insert.
            if (NumberToGenerate > 0)
            {
                int numberToGenerate = int.Parse(NumberToGenerateTextBox.Text);
                int codeLength = int.Parse(CodeLengthTextBox.Text);
                int maxUses = int.Parse(GenerateMaxUseTextBox.Text);
                string prefix = PrefixTextBox.Text;
                string suffix = SuffixTextBox.Text;

                var generator = ObjectFactory.Instance.Resolve<IVoucherCodeGenerator>();
                // The inserted codes come from a new call to the generator using the current text
                // box values, not from the previewed placeholders.
                var codes = generator.GenerateCodes(numberToGenerate, codeLength, prefix, suffix);

                IVoucherCodeBulkInsertQuery quer = ObjectFactory.Instance.Resolve<IVoucherCodeBulkInsertQuery>(); 
                ICannedQuery query = quer.GetQuery(CurrentTarget, maxUses, codes);
                ObjectFactory.Instance.Resolve<IRepository<VoucherCode>>().Execute(query);
            }

            // Runs even when nothing was generated, so duplicates are removed on every save.
            DeleteAllVoucherCodeDuplicates();

            Page.ClientScript.RegisterClientScriptBlock(
                GetType(),
                "refresh",
                JavaScriptFactory.CreateJavascript(
                    JavaScriptFactory.ContentFrameFunction(string.Format("/umbraco/zenvalix/marketing/editcampaignitem.aspx?id={0}&parent={1}", QueryString.Common.Id, QueryString.Common.ParentId)),
                    JavaScriptFactory.CloseModalWindowFunction()
                )
            );
        }

        protected void DeleteAllVoucherCodeDuplicates()
        {
            var deleteDuplicatesQuery = ObjectFactory.Instance.Resolve<IDeleteAllVoucherCodeDuplicatesQuery>();
            ICannedQuery query = deleteDuplicatesQuery.GetQuery();
            ObjectFactory.Instance.Resolve<IRepository<VoucherCode>>().Execute(query);
        }

        /// <summary>
        /// Checks the new code only against the displayed list, which holds at most 200 saved codes
        /// or the current preview. Uniqueness against the database comes from the server validator
        /// checked in AddManualVoucherCode.
        /// </summary>
        protected void AddManualVoucherButton(object sender, EventArgs e)
        {
            bool idExist = false;
            foreach(VoucherPlaceHolder vph in VoucherPlaceHolders)
            {
                if(CodeTextBox.Text == vph.Code)
                {
                    idExist = true;
                    break;
                }
            }
            if (!idExist)
                AddManualVoucherCode(CurrentTarget);
            // The text box is cleared whether or not the code was added.
            CodeTextBox.Text = "";
        }

        protected void AddManualVoucherCode(VoucherTarget voucherTarget)
        {
            // Page.IsValid includes UniqueVoucherCode_OnServerValidate, so a code already stored
            // under any target is refused here.
            if (!Page.IsValid)
                return;

            VoucherCode code = new VoucherCode
            {
                VoucherTarget = voucherTarget,
                Code = CodeTextBox.Text,
                MaxUses = int.Parse(MaxUseTextBox.Text),
                NumberUsed = 0
            };
            code.Save();
            // Reverse, add, reverse puts the new code first. For example, [A,B,C] becomes [C,B,A],
            // then [C,B,A,N], then [N,A,B,C]. The getter returns the stored ViewState list, so
            // these in-place changes persist.
            VoucherPlaceHolders.Reverse();
            var place = ConvertToPlaceHolder(code);
            VoucherPlaceHolders.Add(place);
            VoucherPlaceHolders.Reverse();
            TotalVoucherCodesCount = NumberToGenerate + VoucherCode.All().Where(x => x.TargetId == CurrentTarget.TargetId).Count();

            VoucherCodeRepeater.DataSource = VoucherPlaceHolders;
            VoucherCodeRepeater.DataBind();
        }

        protected void AddGenerateVoucherButton(object sender, EventArgs e)
        {
            GenerateVoucherCodes(CurrentTarget);
        }

        /// <summary>
        /// Builds only a preview: nothing is saved here. The requested count is stored in ViewState
        /// for SaveButton_Click.
        /// </summary>
        protected void GenerateVoucherCodes(VoucherTarget voucherTarget)
        {
            int numberToGenerate = int.Parse(NumberToGenerateTextBox.Text);
            int showNumber = 0;
            int codeLength = int.Parse(CodeLengthTextBox.Text);
            int maxUses = int.Parse(GenerateMaxUseTextBox.Text);
            string prefix = PrefixTextBox.Text;
            string suffix = SuffixTextBox.Text;

            NumberToGenerate = numberToGenerate;

            TotalVoucherCodesCount = VoucherCode.All().Where(x => x.TargetId == CurrentTarget.TargetId).Count() + NumberToGenerate;

            // The preview is capped at 200. Requesting 500 shows 200 codes while the total still
            // adds all 500 to the stored count.
            if (NumberToGenerate > 200)
                showNumber = 200;
            else{
                showNumber = NumberToGenerate;
            }

            var codes = ObjectFactory.Instance.Resolve<IVoucherCodeGenerator>().GenerateCodes(showNumber, codeLength, prefix, suffix);
            // The preview replaces the displayed list, so existing saved codes stop showing until
            // the page is loaded fresh.
            VoucherPlaceHolders.Clear();
            var placeHolders = new List<VoucherPlaceHolder>();
            
            foreach(string code in codes){
                var place = new VoucherPlaceHolder();
                place.Code = code;
                place.NumberUsed = 0;
                place.MaxUses = maxUses;
                placeHolders.Add(place);
            }

            VoucherPlaceHolders = placeHolders;
            VoucherCodeRepeater.DataSource = VoucherPlaceHolders;
            VoucherCodeRepeater.DataBind();
        }

        /// <summary>
        /// Maps each entity, in order, to a placeholder. The list is pre-sized to the input count.
        /// </summary>
        private List<VoucherPlaceHolder> ConvertToPlaceHolders(ICollection<VoucherCode> voucherCodes)
        {
            var placeHolders = new List<VoucherPlaceHolder>(voucherCodes.Count);
            voucherCodes.ForEach(x => placeHolders.Add(ConvertToPlaceHolder(x)));
            return placeHolders;
        }

        private VoucherPlaceHolder ConvertToPlaceHolder(VoucherCode voucherCode)
        {
            return new VoucherPlaceHolder
                {
                    VoucherCodeId = voucherCode.VoucherCodeId,
                    NumberUsed = voucherCode.NumberUsed,
                    MaxUses = voucherCode.MaxUses,
                    Code = voucherCode.Code,
                    TargetId = voucherCode.TargetId
                };
        }

        /// <summary>
        /// Backed by ViewState so the displayed list survives postbacks. When no list is stored, a
        /// new empty list is returned but not stored, so changes made to it are lost.
        /// </summary>
        private List<VoucherPlaceHolder> VoucherPlaceHolders
        {
            get { return (ViewState["VoucherPlaceHolders"] as List<VoucherPlaceHolder>) ?? new List<VoucherPlaceHolder>(); }
            set { ViewState["VoucherPlaceHolders"] = value; }
        }

        /// <summary>
        /// The cast throws if the entry was never set, so this depends on the first-load seeding in
        /// Page_Load.
        /// </summary>
        private int NumberToGenerate
        {
            get { return (int)ViewState["NumberToGenerate"]; }
            set { ViewState["NumberToGenerate"] = value; }
        }

        /// <summary>
        /// Left empty, so this dialog builds no tabs.
        /// </summary>
        public override void InitializeTabView(umbraco.uicontrols.TabView tabView)
        {
        }

        /// <summary>
        /// Returns the list size capped at 200, which matches the preview and first-load limits.
        /// </summary>
        protected int VoucherCodesToShow()
        {
            if (VoucherPlaceHolders.Count == 0)
                return 0;
            else if (VoucherPlaceHolders.Count > 200)
                return 200;
            else
                return VoucherPlaceHolders.Count;
        }

        /// <summary>
        /// With an empty list, the total is read from the database. Otherwise it uses
        /// TotalVoucherCodesCount, which may include pending generated codes.
        /// </summary>
        protected int VoucherCodesTotal()
        {
            if (VoucherPlaceHolders.Count == 0)
                return VoucherCode.All().Where(x => x.TargetId == CurrentTarget.TargetId).Count();
            else if (VoucherPlaceHolders.Count != 0)
                return TotalVoucherCodesCount;
            else
                return 0;
        }

        protected void UniqueVoucherCode_OnServerValidate(object source, ServerValidateEventArgs args)
        {
            // The count covers codes of every target, not just the current one, so any match
            // anywhere makes the code invalid.
            int occurrences = VoucherCode.All().Where(x => x.Code == CodeTextBox.Text).Count();
            args.IsValid = occurrences == 0;
        }
    }
}

/*
 * Backs an admin dialog for adding voucher codes to one voucher target, either one at a time by
 * hand or as a generated batch. Page_Load reads the target from the query string, loads a summary
 * of its codes and, on first load only, fills a repeater with the unused sample codes. The working
 * list and the pending generate count live in ViewState, so they survive postbacks between the
 * add, delete and save handlers. Manual codes are saved as soon as they are added. Generated codes
 * are only previewed until SaveButton_Click bulk-inserts them, removes duplicate codes and closes
 * the dialog.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security;
using System.Web.UI.WebControls;
using ZenvaLix.EntitiesV2;
using ZenvaLix.EntitiesV2.Queries.Marketing;
using ZenvaLix.Extensions;
using ZenvaLix.Infrastructure;
using ZenvaLix.Marketing.Targets;
using ZenvaLix.Security;
using ZenvaLix.Presentation.Web.Pages;
using static ZenvaLix.Presentation.Web.QueryString;

namespace ZenvaLix.Web.UI.Marketing.Dialogs
{
    /// <summary>
    /// Marked serializable because lists of these rows are stored in ViewState, and ViewState can
    /// only persist serializable types.
    /// </summary>
    [Serializable]
    public class VoucherPlaceHolder
    {
        public int VoucherCodeId { get; set; }
        public int TargetId { get; set; }
        public int NumberUsed { get; set; }
        public int MaxUses { get; set; }
        public string Code { get; set; }
    }

    public partial class GenerateVoucher : ProtectedPage
    {
        public IVoucherCodeGenerator VoucherCodeGenerator { get; set; }
        public int Id { get; set; }
        public int ParentId { get; set; }
        public CampaignItem CurrentCampaignItem { get; set; }
        public VoucherTarget CurrentTarget { get; set; }

        public string TargetAwardType { get; set; }    
        public int TargetId { get; set; }
        /// <summary>
        /// This is a plain property and is not kept in ViewState, so it is rebuilt on every request
        /// from the stored summary total plus the pending NumberToGenerate.
        /// </summary>
        public long TotalVoucherCodesCount { get; set; }
        /// <summary>
        /// Resolved from ObjectFactory on each access rather than held in a field.
        /// </summary>
        protected ITextSanitizer TextSanitizer
        {
            get { return ObjectFactory.Instance.Resolve<ITextSanitizer>(); }
        }

        /// <summary>
        /// Runs on every request before any button handler, so CurrentTarget, TargetId and the
        /// localized validator messages are always set when a handler runs. A missing or
        /// non-numeric TargetId makes int.Parse throw.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            Id = Common.Id;
            ParentId = Common.ParentId;
            TargetId = int.Parse(Request.QueryString["TargetId"]);
            CurrentTarget = VoucherTarget.SingleOrDefault(x => x.TargetId == TargetId);

            AddManualButton.Text = GetLocalResourceObject("AddButton.Text").ToString();
            AddGenerateButton.Text = GetLocalResourceObject("AddButton.Text").ToString();
            SaveButton.Text = GetLocalResourceObject("SaveButton.Text").ToString();            
            ManualCodeValidator.ErrorMessage = GetLocalResourceObject("ManualCodeValidator.ErrorMessage").ToString();            
            ManualMaxUseValidator.ErrorMessage = GetLocalResourceObject("MaxUsesValidator.ErrorMessage").ToString();
            ManualUniqueVoucherCodeValidator.ErrorMessage = GetLocalResourceObject("CodeAlreadyExists.Text").ToString();
            GenerateCodeLengthValidator.ErrorMessage = GetLocalResourceObject("GenerateCodeLengthValidator.ErrorMessage").ToString();
            GenerateMaxUseValidator.ErrorMessage = GetLocalResourceObject("MaxUsesValidator.ErrorMessage").ToString();
            GenerateNumberToGenValidator.ErrorMessage = GetLocalResourceObject("GenerateNumberToGenValidator.ErrorMessage").ToString();
            GenerateRegexLengthValidator.ErrorMessage = GetLocalResourceObject("ContainsNumberValidator.ErrorMessage").ToString();
            GenerateRegexMaxUseValidator.ErrorMessage = GetLocalResourceObject("ContainsNumberValidator.ErrorMessage").ToString();
            GenerateRegexNumberValidator.ErrorMessage = GetLocalResourceObject("ContainsNumberValidator.ErrorMessage").ToString();
            CodeLengthRangeValidator.ErrorMessage = GetLocalResourceObject("CodeLengthRangeValidator.ErrorMessage").ToString();

            // Single requires the summary query for the target to return exactly one row; none or
            // several throws.
            var repo = ObjectFactory.Instance.Resolve<IRepository<VoucherSummary>>();
            var voucherSummaryQuery = new VoucherSummaryQuery(CurrentTarget.TargetId);
            var voucherSummary = repo.Select(voucherSummaryQuery).Single();

            // On first load NumberToGenerate is set to 0 so that the later cast from ViewState has
            // a value to read on postbacks. The list is seeded only on first load so that
            // postbacks keep the edited list instead of reloading it from the database.
            if (!IsPostBack)
            {
                NumberToGenerate = 0;
                VoucherPlaceHolders.Clear();
                VoucherPlaceHolders = ConvertToPlaceHolders(voucherSummary.UnusedSampleCodes);

                TotalVoucherCodesCount = voucherSummary.TotalCodes;
                VoucherCodeRepeater.DataSource = VoucherPlaceHolders;
                VoucherCodeRepeater.DataBind(); 
            }
             //Update the count
            TotalVoucherCodesCount = voucherSummary.TotalCodes + NumberToGenerate;           
            
        }

        /// <summary>
        /// Removes the code from both the displayed list and the database. The database delete runs
        /// even when the code was not in the displayed list.
        /// </summary>
        protected void DeleteVoucherCode_Command(object sender, CommandEventArgs e)
        {
            string voucherCode = e.CommandArgument.ToString();

            // The loop works on a copy so it can remove an item while the original list is being
            // enumerated.
            List<VoucherPlaceHolder> vouchers = new List<VoucherPlaceHolder>(VoucherPlaceHolders);

            foreach(var voucher in VoucherPlaceHolders)
            {
                if(voucher.Code == voucherCode)
                {
                    vouchers.Remove(voucher);
                    break;
                }
            }
            
            VoucherCode.Delete(x => x.VoucherTarget.TargetId == TargetId && x.Code == voucherCode);
            //Update the count
            TotalVoucherCodesCount = VoucherCode.All().Count(x => x.VoucherTarget.TargetId == CurrentTarget.TargetId);            
            VoucherPlaceHolders = vouchers;

            VoucherCodeRepeater.DataSource = VoucherPlaceHolders;
            VoucherCodeRepeater.DataBind();
        }

        /// <summary>
        /// When NumberToGenerate is 0, nothing is inserted here, because manual codes were already
        /// saved as they were added. The inserted batch comes from a new GenerateCodes call using
        /// the current textbox values, not from the preview list in ViewState. With a count of 500,
        /// for example, all 500 codes are generated and bulk-inserted with the same max-use value.
        /// </summary>
        protected void SaveButton_Click(object sender, EventArgs e)
        {
            if (NumberToGenerate > 0)
            {
                int noOfVouchers = int.Parse(NumberToGenerateTextBox.Text);
                int voucherCodeLength = int.Parse(CodeLengthTextBox.Text);
                int voucherMaxUse = int.Parse(GenerateMaxUseTextBox.Text);
                string voucherCodePrefix =  PrefixTextBox.Text;
                string voucherCodeSuffix = SuffixTextBox.Text;

                var codeGenerator = ObjectFactory.Instance.Resolve<IVoucherCodeGenerator>();
                System.Collections.Generic.IList<string> generatedCodes = codeGenerator.GenerateCodes(noOfVouchers, voucherCodeLength, voucherCodePrefix, voucherCodeSuffix);
               
                var query = ObjectFactory.Instance.Resolve<IVoucherCodeBulkInsertQuery>().GetQuery(CurrentTarget, voucherMaxUse, generatedCodes);
                var repo = ObjectFactory.Instance.Resolve<IRepository<VoucherCode>>();
                repo.Execute(query);
            }

            // Delete duplicates created by repository insertions.
            DeleteAllVoucherCodeDuplicates();

            // The script closes the modal and reloads the campaign item editor in the content
            // frame, using the same id and parent values the dialog received.
            Page.ClientScript.RegisterClientScriptBlock(this.GetType(), "refresh",
                                                        JavaScriptFactory.CreateJavascript(
                                                            JavaScriptFactory.CloseModalWindowFunction(),
                                                            JavaScriptFactory.ContentFrameFunction(
                                                                String.Format(
                                                                    "/marketing/editcampaignitem.aspx?id={0}&parent={1}",
                                                                    Common.Id,
                                                                    Common.ParentId))

                                                        ));
        }

        /// <summary>
        /// Runs a query that removes duplicate voucher codes across the repository. It is called
        /// after any insert, so Save ends with no duplicate codes.
        /// </summary>
        protected void DeleteAllVoucherCodeDuplicates()
        {
            var query = ObjectFactory.Instance.Resolve<IDeleteAllVoucherCodeDuplicatesQuery>().GetQuery();
            var repo = ObjectFactory.Instance.Resolve<IRepository<VoucherCode>>();
            repo.Execute(query);
        }

        /// <summary>
        /// This pre-check compares only against codes already in the displayed list, using
        /// case-sensitive string equality. A code that exists elsewhere in the database is caught
        /// instead by the server validator through Page.IsValid. The textbox is cleared in either
        /// case.
        /// </summary>
        protected void AddManualVoucherButton(object sender, EventArgs e)
        {
            bool VCExists = false;
            foreach (var voucherCode in VoucherPlaceHolders)
            {
                if (CodeTextBox.Text == voucherCode.Code) 
                {
                    VCExists = true;
                    break; 
                }
            }

            if (!VCExists)
                AddManualVoucherCode(CurrentTarget);

            CodeTextBox.Text = "";
        }

        /// <summary>
        /// Returns without saving if any validator on the page failed. Otherwise the code is
        /// written to the database at once.
        /// </summary>
        protected void AddManualVoucherCode(VoucherTarget voucherTarget)
        {   
            // If the page fails server side validation
            if(!Page.IsValid)
            {
                return;
            }
                // Insert into the DB immediately.
                VoucherCode t = new VoucherCode();
                t.VoucherTarget = voucherTarget;
                t.Code = CodeTextBox.Text;
                t.MaxUses = int.Parse(MaxUseTextBox.Text);
                t.NumberUsed = 0;
                t.Save();

                // Add this to our list of previous placeholders for the db.
                VoucherPlaceHolders.Reverse();
                VoucherPlaceHolder vc = ConvertToPlaceHolder(t);
                VoucherPlaceHolders.Add(vc);
                VoucherPlaceHolders.Reverse();

                //Update the count
                TotalVoucherCodesCount = NumberToGenerate + VoucherCode.All().Count(x => x.VoucherTarget.TargetId == CurrentTarget.TargetId);            
                VoucherCodeRepeater.DataSource = VoucherPlaceHolders;
                VoucherCodeRepeater.DataBind();
        }

        /// <summary>
        /// Only builds a preview and stores the requested count. Nothing is written to the database
        /// until Save.
        /// </summary>
        protected void AddGenerateVoucherButton(object sender, EventArgs e)
        {
            GenerateVoucherCodes(CurrentTarget);
        }

        protected void GenerateVoucherCodes(VoucherTarget voucherTarget)
        {
            int noOfVouchers = int.Parse(NumberToGenerateTextBox.Text);            
            int noToDisplay = 0;
            int voucherCodeLength = int.Parse(CodeLengthTextBox.Text);
            int voucherMaxUse = int.Parse(GenerateMaxUseTextBox.Text);
            string voucherCodePrefix =  PrefixTextBox.Text;
            string voucherCodeSuffix = SuffixTextBox.Text;

            NumberToGenerate = noOfVouchers;
            TotalVoucherCodesCount = VoucherCode.All().Count(x => x.VoucherTarget.TargetId == CurrentTarget.TargetId) + NumberToGenerate;

            // At most 200 codes are generated for display. For example, a request for 500 shows
            // 200 codes while the total counts all 500 on top of the existing codes.
            if (NumberToGenerate > 200)
                noToDisplay = 200;

            else
                noToDisplay = NumberToGenerate;

                var codeGenerator = ObjectFactory.Instance.Resolve<IVoucherCodeGenerator>();
                System.Collections.Generic.IList<string> generatedCodes = codeGenerator.GenerateCodes(noToDisplay, voucherCodeLength, voucherCodePrefix, voucherCodeSuffix);
                VoucherPlaceHolders.Clear();
                List<VoucherPlaceHolder> temp = new List<VoucherPlaceHolder>();

                foreach (var generatedCode in generatedCodes)
                {
                    // Preview rows keep VoucherCodeId and TargetId at 0 because they have no
                    // database row yet.
                    VoucherPlaceHolder vPlaceholder = new VoucherPlaceHolder();
                    vPlaceholder.Code = generatedCode;
                    vPlaceholder.NumberUsed = 0;
                    vPlaceholder.MaxUses = voucherMaxUse;
                    temp.Add(vPlaceholder);
                }

                VoucherPlaceHolders = temp;
                VoucherCodeRepeater.DataSource = VoucherPlaceHolders;
                VoucherCodeRepeater.DataBind();
        }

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
                TargetId = voucherCode.VoucherTarget.TargetId
            };
        }

        /// <summary>
        /// When ViewState has no list, the getter returns a new empty list that is not stored.
        /// Changes to it are lost unless the setter is called.
        /// </summary>
        private List<VoucherPlaceHolder> VoucherPlaceHolders 
        {
            get
            {
                return ViewState["VoucherPlaceHolders"] as List<VoucherPlaceHolder> ?? new List<VoucherPlaceHolder>();
            }
            set
            {
                ViewState["VoucherPlaceHolders"] = value;
            }
        }
        
        /// <summary>
        /// The cast throws if the key was never set. Page_Load sets it on first load, so later
        /// postbacks can read it.
        /// </summary>
        private int NumberToGenerate
        {
            get
            {
                return (int)ViewState["NumberToGenerate"];
            }
            set
            {
                ViewState["NumberToGenerate"] = value;
            }
        }

        /// <summary>
        /// Caps the count at 200, the same preview limit used in GenerateVoucherCodes. It returns 0
        /// for an empty list and the list count for anything from 1 to 200.
        /// </summary>
        protected int VoucherCodesToShow()
        {
            if(VoucherPlaceHolders.Count == 0)
            {
                return 0;
            }
            else if(VoucherPlaceHolders.Count > 200)
            {
                return 200;
            }
            else
            {
                return VoucherPlaceHolders.Count;
            }
        }

        /// <summary>
        /// Checks the entered code against voucher codes for every target, not just the current
        /// one. The code is valid only when no exact match exists.
        /// </summary>
        protected void UniqueVoucherCode_OnServerValidate(Object source, ServerValidateEventArgs args)
        {
            var results = VoucherCode.All().Count(x => x.Code == CodeTextBox.Text);            

            if((results) == 0)
                args.IsValid = true;
            else
                args.IsValid = false;
        }

        /// <summary>
        /// Reports 0 whenever the displayed list is empty, even if the target already has codes
        /// stored.
        /// </summary>
        protected long VoucherCodesTotal()
        {
            if(VoucherPlaceHolders.Count == 0)
            {
                return 0;
            }
            else
            {
                return TotalVoucherCodesCount;
            }
        }

        /// <summary>
        /// Passes text through the resolved sanitizer before it is written to the page.
        /// </summary>
        protected string SanitizeOutput(string text)
        {
            return TextSanitizer.SanitizeOutput(text);
        }
    }
}

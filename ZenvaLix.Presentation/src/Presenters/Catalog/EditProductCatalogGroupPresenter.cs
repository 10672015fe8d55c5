/*
 * Drives the product catalog group edit screen. HydrateView fills the view with the group being
 * edited and with lookup lists, and View_Save persists the submitted group through a save
 * pipeline. A new group whose name matches a soft-deleted group revives that record instead of
 * adding a second one. WireEvents must run before the view raises Load or Save, and UnwireEvents
 * detaches the same three handlers.
 */
using System;
using System.Linq;
using ZenvaLix.EntitiesV2;
using ZenvaLix.EntitiesV2.Factories;
using ZenvaLix.Pipelines;
using ZenvaLix.Presentation.Views.Catalog;
using ZenvaLix.Security;
using ZenvaLix.Security.Default;
using ZenvaLix.Content;

namespace ZenvaLix.Presentation.Presenters.Catalog
{
    public class EditProductCatalogGroupPresenter : Presenter<IEditProductCatalogGroupView>
    {
        private ISecurityService SecurityService { get; set; }
        private IRepository<ProductCatalogGroup> ProductCatalogGroupRepository { get; set; }
        private IRepository<OrderNumberSerie> OrderNumberSeriesRepository { get; set; }
        private IRepository<EmailProfile> EmailProfileRepository { get; set; }
        private IRepository<Currency> CurrencyRepository { get; set; }
        private IDomainService DomainService { get; set; }
        private IMemberService MemberService { get; set; }
        /// <summary>
        /// Used for both brand-new groups and revived soft-deleted ones.
        /// </summary>
        private readonly IPipeline<ProductCatalogGroup> _saveProductCatalogGroupPipeline;

        /// <summary>
        /// Both definition repositories are read only in BindView, to fill the definition list and
        /// the property blacklist.
        /// </summary>
        private readonly IRepository<Definition> _definitionRepository;
        private readonly IRepository<DefinitionField> _definitionFieldRepository;

        public EditProductCatalogGroupPresenter(ISecurityService securityService, IRepository<ProductCatalogGroup> productCatalogGroupRepository, IRepository<OrderNumberSerie> orderNumberSeriesRepository, IRepository<EmailProfile> emailProfileRepository, IRepository<Currency> currencyRepository, IDomainService domainService, IMemberService memberService, IPipeline<ProductCatalogGroup> saveProductCatalogGroupPipeline, IRepository<Definition> definitionRepository, IRepository<DefinitionField> definitionFieldRepository)
            :base()
        {
            _saveProductCatalogGroupPipeline = saveProductCatalogGroupPipeline;
            _definitionRepository = definitionRepository;
            _definitionFieldRepository = definitionFieldRepository;
            SecurityService = securityService;
            ProductCatalogGroupRepository = productCatalogGroupRepository;
            OrderNumberSeriesRepository = orderNumberSeriesRepository;
            EmailProfileRepository = emailProfileRepository;
            CurrencyRepository = currencyRepository;
            this.DomainService = domainService;
            MemberService = memberService;
        }

        public override void HydrateView()
        {
            BindView();
        }
        
        public override void WireEvents()
        {
            View.Load += new EventHandler(View_Load);
            View.Save += new EventHandler<EntityCommandEventArgs<ProductCatalogGroup>>(View_Save);
            // View_Saved takes plain EventArgs but still binds to the generic handler type because
            // of delegate parameter contravariance.
            View.Saved += new EventHandler<EntityCommandEventArgs<ProductCatalogGroup>>(View_Saved);
        }

        void View_Save(object sender, EntityCommandEventArgs<ProductCatalogGroup> e)
        {
            // Invalid form input stops the save before any lookup or write, so no permission is
            // assigned and the view is not refreshed.
            if (!View.IsValid) return;

            ProductCatalogGroup savingCatalogGroup = e.Entity;

            if(View.IsNew)
            {
                // Only deleted groups with exactly the same name match, so a live group with that
                // name is not found here. If several deleted groups match, the first one is
                // revived.
                var existingCatalogGroup = ProductCatalogGroupRepository.Select().FirstOrDefault(g => g.Name == savingCatalogGroup.Name && g.Deleted);
                if(existingCatalogGroup != null)
                {
                    // From here on the revived entity is saved and refreshed, not the one the view
                    // sent, so the fields entered on the form for the new group are copied onto it.
                    existingCatalogGroup.Name = savingCatalogGroup.Name;
                    existingCatalogGroup.Description = savingCatalogGroup.Description;
                    existingCatalogGroup.Currency = savingCatalogGroup.Currency;
                    existingCatalogGroup.EmailProfile = savingCatalogGroup.EmailProfile;
                    existingCatalogGroup.CreateCustomersAsMembers = savingCatalogGroup.CreateCustomersAsMembers;
                    existingCatalogGroup.ProductReviewsRequireApproval = savingCatalogGroup.ProductReviewsRequireApproval;
                    existingCatalogGroup.Definition = savingCatalogGroup.Definition;
                    existingCatalogGroup.DomainId = savingCatalogGroup.DomainId;
                    existingCatalogGroup.OrderNumberSerie = savingCatalogGroup.OrderNumberSerie;
                    existingCatalogGroup.MemberGroupId = savingCatalogGroup.MemberGroupId;
                    existingCatalogGroup.MemberTypeId = savingCatalogGroup.MemberTypeId;
                    savingCatalogGroup = existingCatalogGroup;
                    // Deleted is cleared after the swap so the pipeline stores the revived group
                    // as active again.
                    savingCatalogGroup.Deleted = false;
                }
            }

            _saveProductCatalogGroupPipeline.Execute(savingCatalogGroup);

            // IsNew is read from the view again, so a revived deleted group is also treated as new
            // and gets store permission assigned.
            if (View.IsNew)
            {
                SecurityService.AssignPermissionForStore(savingCatalogGroup);
            }

            // The view is refreshed with the entity that was actually saved, which can be the
            // revived record rather than e.Entity.
            View.Refresh(savingCatalogGroup);
            // The call passes the original event args, whose Entity is still the submitted object,
            // not the revived one.
            View_Saved(sender, e);
        }

        private void View_Load(object sender, EventArgs e)
        {
            // The view binds only when it is not posting back, so a rebind does not replace
            // submitted values.
            if (!View.IsPostBack)
            {
                View.DataBind();
            }
        }

        private void View_Saved(object sender, EventArgs e)
        {
            
        }

        public override void UnwireEvents()
        {
            View.Load -= new EventHandler(View_Load);
            View.Save -= new EventHandler<EntityCommandEventArgs<ProductCatalogGroup>>(View_Save);
            View.Saved -= new EventHandler<EntityCommandEventArgs<ProductCatalogGroup>>(View_Saved);
        }

        void BindView()
        {
            if (View.IsNew)
            {
                // A new group starts from the factory's defaults rather than from a bare instance.
                View.ProductCatalogGroup = new ProductCatalogGroupFactory().NewWithDefaults("");
            }
            else
            { 
                // Unlike the other lookups, this reads through the entity's static query instead
                // of the injected repository. It then checks that the current user may work with
                // the group.
                View.ProductCatalogGroup = ProductCatalogGroup.SingleOrDefault(x => x.ProductCatalogGroupId == View.ProductCatalogGroupId);
                SecurityService.EnsurePermission(View.ProductCatalogGroup);
            }

            // A review qualifies when its own status, or the status of any of its comments, is
            // PendingFeedback or PendingAttention. The list is materialized before Distinct, so
            // duplicates are removed in memory using the entity's equality, and the result is then
            // ordered by product name.
            var productReviews = ProductReview.All().Where(productReview => productReview.Comments.Count(x => x.ProductReviewStatus.ProductReviewStatusId == (int)ProductReviewStatusIds.PendingFeedback || 
                x.ProductReviewStatus.ProductReviewStatusId == (int)ProductReviewStatusIds.PendingAttention) > 0 ||
                (productReview.ProductReviewStatus.ProductReviewStatusId == (int)ProductReviewStatusIds.PendingFeedback ||
                productReview.ProductReviewStatus.ProductReviewStatusId == (int)ProductReviewStatusIds.PendingAttention)).ToList().Distinct().OrderBy(x => x.Product.Name).ToList();


            View.ProductReviewsRequiringAttention = productReviews;


            // Soft-deleted currencies, email profiles and order number series are all left out of
            // the choices.
            View.Currencies = CurrencyRepository.Select().Where(x => !x.Deleted).ToList();

            View.EmailProfiles = EmailProfileRepository.Select().Where(x => !x.Deleted).ToList();
            View.Domains = DomainService.GetDomains().ToList();
            View.OrderNumberSeries = OrderNumberSeriesRepository.Select().Where(x => !x.Deleted).ToList();
            View.MemberGroups = this.MemberService.GetMemberGroups();
            View.MemberTypes = this.MemberService.GetMemberTypes();
            // Only live definitions whose type is named "Product Catalog Groups" are offered.
            View.Definitions = _definitionRepository.Select(x => !x.Deleted && x.DefinitionType.Name == "Product Catalog Groups").ToList();
            // The field names of the definition with this fixed Guid are given to the view as
            // properties to exclude.
            View.PropertiesToBlackList = _definitionFieldRepository.Select(x => x.Definition.Guid == Guid.Parse("36EE1BBB-251A-4F84-8446-099D8A757E70")).Select(x => x.Name).ToList();
        }
    }
}

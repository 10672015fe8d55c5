/*
 * Drives the product catalog edit screen inside a catalog group. BindView loads or creates the
 * catalog and fills the price group, member group and definition lists. View_Save persists the
 * catalog through a save pipeline. A new catalog whose name and group match a soft-deleted catalog
 * revives that record. Otherwise, factory defaults taken from the parent group are applied before
 * saving, and new catalogs then get permissions assigned.
 */
using System;
using System.Linq;
using ZenvaLix.Security;
using ZenvaLix.Security.Default;
using ZenvaLix.Presentation.Views.Catalog;
using ZenvaLix.EntitiesV2;
using ZenvaLix.EntitiesV2.Factories;
using ZenvaLix.Pipelines;

namespace ZenvaLix.Presentation.Presenters.Catalog
{
    public class EditProductCatalogPresenter : Presenter<IEditProductCatalogView>
    {
        private ISecurityService SecurityService { get; set; }
        private IRepository<ProductCatalog> ProductCatalogRepository { get; set; }

        private readonly IMemberService _memberService;
        private readonly IRepository<ProductCatalogGroup> _productCatalogGroupRepository;
        private readonly IRepository<Definition> _definitionRepository;
        private readonly IRepository<DefinitionField> _definitionFieldRepository;
        /// <summary>
        /// Runs for both first-time and revived catalogs.
        /// </summary>
        private readonly IPipeline<ProductCatalog> _saveProductCatalogPipeline;

        public EditProductCatalogPresenter(IMemberService memberService,
            ISecurityService securityService, 
            IRepository<ProductCatalog> productCatalogRepository, 
            IRepository<ProductCatalogGroup> productCatalogGroupRepository,
            IPipeline<ProductCatalog> saveProductCatalogPipeline, 
            IRepository<Definition> definitionRepository, 
            IRepository<DefinitionField> definitionFieldRepository)
            : base()
        {
            _memberService = memberService;
            _productCatalogGroupRepository = productCatalogGroupRepository;
            _definitionRepository = definitionRepository;
            _definitionFieldRepository = definitionFieldRepository;
            _saveProductCatalogPipeline = saveProductCatalogPipeline;
            SecurityService = securityService;
            ProductCatalogRepository = productCatalogRepository;
        }

        public override void HydrateView()
        {
            BindView();
        }

        public override void WireEvents()
        {
            View.Load += new EventHandler(View_Load);
            View.Save += new EventHandler<EntityCommandEventArgs<ProductCatalog>>(View_Save);
        }

        public override void UnwireEvents()
        {
            View.Load -= new EventHandler(View_Load);
            View.Save -= new EventHandler<EntityCommandEventArgs<ProductCatalog>>(View_Save);
        }

        private void View_Load(object sender, EventArgs e)
        {
            if (!View.IsPostBack)
            {
                View.DataBind();
            }
        }

        private void View_Save(object sender, EntityCommandEventArgs<ProductCatalog> e)
        {
            // Invalid input returns before any lookup, default setup or write.
            if (!View.IsValid) return;

            var savingCatalog = e.Entity;

            if(View.IsNew)
            {
                // A match needs the same name, the same group and Deleted set, so a live catalog
                // with that name is not matched here.
                var existingCatalog = ProductCatalogRepository.Select().FirstOrDefault(x => x.Name == savingCatalog.Name
                                                                                             && x.ProductCatalogGroup ==
                                                                                             savingCatalog.ProductCatalogGroup
                                                                                             && x.Deleted);
                if(existingCatalog != null)
                {
                    // From here on the stored record, not e.Entity, is saved, given permissions
                    // and shown, with only Deleted changed.
                    savingCatalog = existingCatalog;
                    savingCatalog.Deleted = false;
                }else
                {
                    // First time a catalog is saved should create a new one based on the factory. 
                    new ProductCatalogFactory().AddDefaults(savingCatalog, ProductCatalogGroup.Get(View.ProductCatalogGroupId));
                }
            }

            _saveProductCatalogPipeline.Execute(savingCatalog);

            // A revived catalog also counts as new here, so it gets permissions assigned again.
            if(View.IsNew)
            {
                SecurityService.AssignPermissionFor(savingCatalog);
            }

            // The view is refreshed with whichever entity went through the pipeline.
            View.Refresh(savingCatalog);
        }

        void BindView()
        {
            if (View.IsNew)
            {
                // A new catalog starts as a bare instance, and factory defaults are added only
                // when it is first saved.
                View.Catalog = new ProductCatalog();
            }
            else
            {
                View.Catalog = ProductCatalogRepository.Get(View.ProductCatalogId);
                SecurityService.EnsurePermission(View.Catalog);
            }

            // In both branches the price groups come from the security service for the parent
            // group, which is loaded by the view's group id.
            var availablePriceGroups = SecurityService.GetPriceGroups(_productCatalogGroupRepository.Get(View.ProductCatalogGroupId));

            // When the catalog already uses a price group that the service does not offer, that
            // group is added so the current selection still appears. Example: if the service
            // offers {A, B} and the catalog uses C, the list becomes {A, B, C}. The list is then
            // sorted by name.
            if (View.Catalog.PriceGroup != null && !availablePriceGroups.Contains(View.Catalog.PriceGroup))
            {
                availablePriceGroups.Add(View.Catalog.PriceGroup);
            }

            View.PriceGroups = availablePriceGroups.OrderBy(x => x.Name).ToList();            

            View.MemberGroups = _memberService.GetMemberGroups();
            // Only live definitions whose type is named "Product Catalogs" are listed.
            View.Definitions = _definitionRepository.Select(x => !x.Deleted && x.DefinitionType.Name == "Product Catalogs").ToList();
            // The field names of the definition with this fixed Guid become the properties the
            // view excludes.
            View.PropertiesToBlackList = _definitionFieldRepository.Select(x => x.Definition.Guid == Guid.Parse("B274DFEC-51BE-48BB-B11E-CF43FA103B90")).Select(x => x.Name).ToList();
            View.PropertiesToBlackList = _definitionFieldRepository.Select(x => x.Definition.Guid == Guid.Parse("B274DFEC-51BE-48BB-B11E-CF43FA103B90")).Select(x => x.Name).ToList();
        }
    }
}

/*
 * Adds an export button to the products section of the edit-category page and, on click, sends
 * that category's products as an Excel download. Execute changes the page only when both the view
 * name and the section's original name match, and it returns Success on every path, so a missing
 * section never stops the pipeline. The click handler chains the injected services: the
 * query-string id gives the category, the category's Guid gives the products, the products become
 * a DataTable, the DataTable becomes a stream, and the stream is written to the HTTP response.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Extensions;
using ZenvaLix.Infrastructure.Globalization;
using ZenvaLix.Pipelines;
using ZenvaLix.Presentation.UI;
using ZenvaLix.Presentation.Web.Controls;
using ZenvaLix.Synchronization;

namespace ZenvaLix.Presentation.PageBuilder.Buttons
{
    public class AddButtonToExportProductsForCategoryTask : IPipelineTask<SectionGroup>
    {
        private readonly IResourceManager _resourceManager;
        private readonly IRepository<Category> _categoryRepository;
        private readonly IGetProductsForCategory _getProductsForCategory;
        private readonly ITransform<IEnumerable<Product>, System.Data.DataTable> _productsToDataTableConverter;
		    private readonly ITransform<System.Data.DataTable, Stream> _dataTableToExcelStreamConverter;

        public AddButtonToExportProductsForCategoryTask(IResourceManager resourceManager,
                                                        IRepository<Category> categoryRepository,
                                                        IGetProductsForCategory getProductsForCategory,
                                                        ITransform<IEnumerable<Product>, System.Data.DataTable> productsToDataTableConverter,
		                                                    ITransform<System.Data.DataTable, Stream> dataTableToExcelStreamConverter)
        {
            _resourceManager = resourceManager;
            _categoryRepository = categoryRepository;
            _getProductsForCategory = getProductsForCategory;
            _productsToDataTableConverter = productsToDataTableConverter;
		        _dataTableToExcelStreamConverter = dataTableToExcelStreamConverter;
        }

        public PipelineExecutionResult Execute(SectionGroup subject)
        {
			if (subject.GetViewName() != "editcategory_aspx") return PipelineExecutionResult.Success;

			var editCategoryProductsSection = subject.Sections.FirstOrDefault(s => s.OriginalName == ("EditCategoryProducts.ascx"));
			if (editCategoryProductsSection == null) return PipelineExecutionResult.Success;
			// A new button is created on each matching run, and its Click handler is bound to this
			// task instance.
			editCategoryProductsSection.Menu.AddMenuButton(CreateButton());
			return PipelineExecutionResult.Success; 
        }

		    private ImageButton CreateButton()
        {
			var exportButton = new LabeledImageButton
			{
			    ImageUrl = Resources.Images.Menu.Export,
				CausesValidation = false,
				ToolTip = _resourceManager.GetLocalizedText("Admin",
															"export_products_tooltip"),
				CommandName = _resourceManager.GetLocalizedText("Admin",
																  "export")
			};

		    exportButton.Click += ExportProductsForCategory;

		    return exportButton;
        }

        private void ExportProductsForCategory(object sender, ImageClickEventArgs e)
        {
            var categoryId = Web.QueryString.Common.Id;
            var category = _categoryRepository.Get(categoryId);
            // Products are looked up by the category's Guid, not by the numeric id from the query
            // string; ToList loads them all before conversion.
            var products = _getProductsForCategory.GetProductsForCategory(category.Guid).ToList();
            var dataTable = _productsToDataTableConverter.Transform(products);
            var stream = _dataTableToExcelStreamConverter.Transform(dataTable);

            var response = HttpContext.Current.Response;
			// The file name is built from the category display name and the server's short date in
			// the current culture, e.g. "ZenvalixExport-ProductsInCategory-Shoes-<date>.xlsx".
			response.AddHeader("Content-Disposition", "attachment; filename=\"ZenvalixExport-ProductsInCategory-" + category.DisplayName().Replace("\"", "'") + "-" + DateTime.Now.ToShortDateString().Replace('/', '-') +".xlsx\"");
           
            stream.CopyTo(response.OutputStream);
            // Ending the response stops further page processing, so no page markup is written
            // after the file bytes.
            response.End();
        }
    }
}

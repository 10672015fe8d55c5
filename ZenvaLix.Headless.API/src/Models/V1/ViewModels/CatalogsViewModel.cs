/*
 * Catalog listing response: a required catalog collection and an optional PagingToken string.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace ZenvaLix.Headless.API.Models.V1.ViewModels
{
    public class CatalogsViewModel
    {
        [Required]
        public IReadOnlyCollection<CatalogViewModel> Catalogs { get; set; }
        public string PagingToken { get; set; }
    }
}

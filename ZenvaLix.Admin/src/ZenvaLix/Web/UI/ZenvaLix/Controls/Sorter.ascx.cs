/*
 * Lets the user reorder items and reports the new order through the Save event. DataSource holds
 * the items to list, and AsSortable casts a bound item back to ISortable. When the save button is
 * clicked, the comma-separated ids in the NewSortOrder text box become Sortable objects. Each
 * one's SortOrder is its position among the non-blank entries, and the list is passed to Save's
 * subscribers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

using Convert = System.Convert;
using Exception = System.Exception;
using ZenvaLix.Extensions;
using ZenvaLix.Presentation.Views.Catalog;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Infrastructure;
using ZenvaLix.Presentation;
using ZenvaLix.Presentation.Views.Orders;
using ZenvaLix.Presentation.Web;
using ZenvaLix.Presentation.Web.Controls;
using ZenvaLix.Presentation.Web.Pages;
using ZenvaLix.Security;
using ZenvaLix.Security.Default;
using ZenvaLix.Content;
using ZenvaLix.Search;
using ZenvaLix.Search.Definitions;

namespace ZenvaLix.Web.UI.ZenvaLix.Controls
{
    /// <summary>
    /// Minimal ISortable built from the posted order; only Id and SortOrder are filled, and Name
    /// and Guid keep their defaults.
    /// </summary>
    class Sortable : ISortable
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public int SortOrder { get; set; }
        public Guid Guid { get; set; }
    }

    public partial class Sorter : System.Web.UI.UserControl
    {
        public IEnumerable<ISortable> DataSource { get; set; }

        public ISortable AsSortable(object obj)
        {
            // Returns null for any object that is not an ISortable.
            return obj as ISortable;
        }

        public event EventHandler<EntityCommandEventArgs<IList<ISortable>>> Save;
        protected void SaveButton_Click(object sender, EventArgs e)
        {
            //Convert from string to int .. 
            IList<ISortable> newSortOrder = new List<ISortable>();
            int i = 0;
            // Example: "5,,9," gives Id 5 with SortOrder 0 and Id 9 with SortOrder 1, because
            // blank pieces are skipped and do not advance i.
            var result = NewSortOrder.Text.Split(',');
            foreach (var pr in result)
            {
                if (!String.IsNullOrWhiteSpace(pr))
                {
                    // Convert.ToInt32 throws FormatException on a non-numeric piece, and the event
                    // is then never raised.
                    newSortOrder.Add(new Sortable{Id = Convert.ToInt32(pr), SortOrder = i});
                    ++i;
                }
            }
            // With no subscribers the parsed order is dropped.
            if(Save != null) Save(this, new EntityCommandEventArgs<IList<ISortable>>(newSortOrder));
        }


    }
}

/*
 * Product definition edit view: an assignable definition, definition list and property blacklist;
 * a read-only id, name and IsNew; save events and Refresh.
 */
using System.Collections.Generic;
using System.Web;
using ZenvaLix.EntitiesV2;

namespace ZenvaLix.Presentation.Views.Settings.Definitions
{
    public interface IEditProductDefinitionView : ISaveableView<ProductDefinition>, IRefreshableView
	{
		ProductDefinition ProductDefinition { get; set; }
		IList<Definition> Definitions { get; set; }

		int ProductDefinitionId { get; }
		string Name { get;  }
		bool IsNew { get; }
        IList<string> PropertiesToBlackList { get; set; }

    }
}

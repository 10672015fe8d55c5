/*
 * Definition edit view: an assignable definition type, definition and definition list; a read-only
 * type id, definition id, name and IsNew.
 */
using System.Collections.Generic;
using ZenvaLix.EntitiesV2;

namespace ZenvaLix.Presentation.Views.Settings.Definitions
{
    public interface IEditDefinitionView : ISaveableView<Definition>, IRefreshableView
	{
		DefinitionType DefinitionType { get; set; }
		Definition Definition { get; set; }
		IList<Definition> Definitions { get; set; }

		int DefinitionTypeId { get;  }
		int DefinitionId { get; }
		string Name { get;  }
		bool IsNew { get; }
    }
}

/*
 * Email type edit view: an assignable type and parameter list, a read-only IsNew and id, save
 * events and Refresh.
 */
using System.Collections.Generic;
using ZenvaLix.EntitiesV2;

namespace ZenvaLix.Presentation.Views.Settings.Email
{
    public interface IEditEmailTypeView : ISaveableView<EmailType>, IRefreshableView
	{
		EmailType EmailType { get; set; }

		bool IsNew { get; }
		int EmailTypeId { get; }
		IList<EmailParameter> Parameters { get; set; }
	}
}

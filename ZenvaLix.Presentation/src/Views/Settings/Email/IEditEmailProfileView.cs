/*
 * Email profile edit view with an assignable profile, a read-only IsNew and id, save events and
 * Refresh.
 */
using ZenvaLix.EntitiesV2;

namespace ZenvaLix.Presentation.Views.Settings.Email
{
    public interface IEditEmailProfileView : ISaveableView<EmailProfile>, IRefreshableView
	{
		EmailProfile EmailProfile { get; set; }

		bool IsNew { get; }
		int EmailProfileId { get; }
	}
}

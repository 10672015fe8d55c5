/*
 * Edit view for email profile information; the profile and email type are read-only, and the
 * information is assignable.
 */
using ZenvaLix.EntitiesV2;

namespace ZenvaLix.Presentation.Views.Settings.Email
{
    public interface IEditEmailProfileInformationView : ISaveableView<EmailProfileInformation>
	{
		EmailProfile EmailProfile { get; }
		EmailProfileInformation EmailProfileInformation { get; set; }
		EmailType EmailType { get; }
	}
}

using System.Collections.Generic;
using System.Linq;
using ZenvaLix.EntitiesV2;

namespace ZenvaLix.Presentation.UI
{
	/// <summary>
	/// The widgets are those the container holds; a user's choice of one in a section is a
	/// UserWidgetSetting, which starts at the widget's default size.
	/// </summary>
	public class WidgetService : IWidgetService
	{
		private readonly IList<Widget> _widgets;
		private readonly IRepository<UserWidgetSetting> _userWidgetSettingRepository;

		public WidgetService(IList<Widget> widgets, IRepository<UserWidgetSetting> userWidgetSettingRepository)
		{
			_widgets = widgets;
			_userWidgetSettingRepository = userWidgetSettingRepository;
		}

		public IList<Widget> GetAllWidgets()
		{
			return _widgets;
		}

		public IList<UserWidgetSetting> GetWidgetsForUser(User user, string section)
		{
			return _userWidgetSettingRepository.Select(x => x.User == user && x.Section == section).ToList();
		}

		public UserWidgetSetting AddWidgetForUser(User user, Widget widget, string section)
		{
			var userWidgetSetting = new UserWidgetSetting
			{
				User = user,
				Section = section,
				WidgetName = widget.Name,
				Width = widget.DefaultWidth.ToString(),
				Height = widget.DefaultHeight.ToString()
			};
			_userWidgetSettingRepository.Save(userWidgetSetting);
			return userWidgetSetting;
		}

		public void RemoveWidgetForUser(UserWidgetSetting userWidgetSetting)
		{
			_userWidgetSettingRepository.Delete(userWidgetSetting);
		}
	}
}

/*
 * Lists all widgets and manages a user's widget settings for each section string: fetch, add
 * (which returns the new setting) and remove.
 */
using System.Collections.Generic;
using ZenvaLix.EntitiesV2;

namespace ZenvaLix.Presentation.UI
{
    public interface IWidgetService
    {
        IList<Widget> GetAllWidgets();
        IList<UserWidgetSetting> GetWidgetsForUser(User user, string section);
        UserWidgetSetting AddWidgetForUser(User user, Widget widget, string section);
        void RemoveWidgetForUser(UserWidgetSetting userWidgetSetting);
    }
}

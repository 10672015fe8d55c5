/*
 * Serves dashboard widgets to the signed-in user. One action lists every widget definition as a
 * DTO with an empty section. Another merges the current user's saved settings for a section with
 * the matching definitions. The rest add, remove or update one of the user's widget settings.
 * Definitions come from IWidgetService, and per-user placement and property overrides come from
 * UserWidgetSetting records. The remove and update actions compare the setting's owner with the
 * current user and answer 403 when they differ.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Web;
using System.Web.Http;
using System.Web.SessionState;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Infrastructure;
using ZenvaLix.Presentation.UI;
using ZenvaLix.Security;
using ZenvaLix.SystemHttp.Attributes; 
using ZenvaLix.SystemHttp.Models;

namespace ZenvaLix.SystemHttp.Controllers
{
    [RoutePrefix("Zenvalixapi/Widgets")]
    [IsAuthenticated]
    public class ZenvalixWidgetController : ApiController
    {
        [Route("All")]
        public IHttpActionResult Get()
        {
            // Each definition goes through ConvertToWidget, so the user-setting part of every DTO
            // carries only an empty Section.
            var allWidgets = ObjectFactory.Instance.Resolve<IWidgetService>().GetAllWidgets().Select(ConvertToWidget).ToList();

            return Ok(allWidgets);
        }

        [Route("user/{Section}")]
        public IHttpActionResult Get(string section)
        {
            var widgetService = ObjectFactory.Instance.Resolve<IWidgetService>();
            var userService = ObjectFactory.Instance.Resolve<IUserService>();

            var userWidgetSettings = widgetService.GetWidgetsForUser(userService.GetCurrentUser(), section);
            var allWidgets = widgetService.GetAllWidgets().ToList();

            // This keeps the definitions named by at least one setting. The query is deferred, so
            // it is re-evaluated for each First call in the loop below.
            var widgets = allWidgets.Where(x => userWidgetSettings.Any(y => y.WidgetName == x.Name));

            IList<WidgetDto> widgetreturn = new List<WidgetDto>();

            // Output order follows the user's settings, not the definition list. Two settings
            // naming the same widget yield two DTOs.
            foreach (var userWidgetSetting in userWidgetSettings)
            {
                var widget = widgets.First(x => x.Name == userWidgetSetting.WidgetName);
                var widgetDto = new WidgetDto
                {
                    UserWidgetSetting = new UserWidgetSettingDto {
                        Section = section,
                        UserHeight = userWidgetSetting.Height,
                        UserWidth = userWidgetSetting.Width,
                        UserPositionX = userWidgetSetting.PositionX,
                        UserPositionY = userWidgetSetting.PositionY,
                        UserWidgetSettingId = userWidgetSetting.UserWidgetSettingId.ToString(),
                        DisplayName = userWidgetSetting.DisplayName
                    }
                };

                if (widget.Properties != null)
                {
                    // Definition properties are copied into new KeyValue objects first; these act
                    // as defaults that the user's saved values then overwrite.
                    widgetDto.Properties = widget.Properties.Select(x => new KeyValue { Key = x.Key, Value = x.Value}).ToArray();
                }

                if (userWidgetSetting.UserWidgetSettingProperties != null)
                {
                    // Each saved property replaces the value of the first default with the same
                    // key. A saved key with no matching default makes First throw.
                    foreach (var property in userWidgetSetting.UserWidgetSettingProperties)
                    {
                        widgetDto.Properties.First(x => x.Key == property.Key).Value = property.Value;

                    }
                }

                
                // Definition-level fields are copied last. Default width and height are not set
                // here; only the user's sizes are included.
                widgetDto.Name = widget.Name;
                widgetDto.View = widget.View;
                widgetDto.ShowLoadingCover = widget.ShowLoadingCover;
                widgetDto.EnableReload = widget.EnableReload;
                widgetDto.EditView = widget.EditView;

                widgetreturn.Add(widgetDto);

            }
            
            return Ok(widgetreturn);
        }

        [Route("user/AddWidget")]
        public IHttpActionResult Post(AddWidgetRequest request)
        {
            var widgetService = ObjectFactory.Instance.Resolve<IWidgetService>();
            var userService = ObjectFactory.Instance.Resolve<IUserService>();

            // The widget is looked up by name among all definitions, and First throws when no
            // definition has that name.
            var widget = widgetService.GetAllWidgets().First(x => x.Name == request.WidgetName);
            // The new setting's id is returned as a string inside an anonymous object, so id 42 is
            // sent as "42".
            var id = widgetService.AddWidgetForUser(userService.GetCurrentUser(), widget, request.Section).UserWidgetSettingId.ToString();

            return Ok(new {id});
        }

        [Route("user/RemoveWidget/{id}")]
        public IHttpActionResult Get(int id)
        {
            var userWidgetSetting = UserWidgetSetting.Get(id);
            // Only the setting's own user may delete it; anyone else gets 403 with no body.
            if (userWidgetSetting.User != ObjectFactory.Instance.Resolve<IUserService>().GetCurrentUser())
            {
                return StatusCode(HttpStatusCode.Forbidden);
            }

            ObjectFactory.Instance.Resolve<IRepository<UserWidgetSetting>>().Delete(userWidgetSetting);

            return Ok();
        }

        [Route("user/UpdateWidget")]
        public IHttpActionResult Post(UpdateWidgetRequest widgetRequest)
        {
            var userWidgetSettingRepository = ObjectFactory.Instance.Resolve<IRepository<UserWidgetSetting>>();

            // The setting id travels as a string in the DTO and is parsed with Convert.ToInt32, so
            // a non-numeric id raises FormatException.
            var userWidgetSetting = userWidgetSettingRepository.Get(Convert.ToInt32(widgetRequest.Widget.UserWidgetSetting.UserWidgetSettingId));
            if (userWidgetSetting.User != ObjectFactory.Instance.Resolve<IUserService>().GetCurrentUser())
            {
                return StatusCode(HttpStatusCode.Forbidden);
            }

            // Position, size and display name are overwritten from the request unconditionally,
            // even when the values are unchanged.
            userWidgetSetting.PositionX = widgetRequest.Widget.UserWidgetSetting.UserPositionX;
            userWidgetSetting.PositionY = widgetRequest.Widget.UserWidgetSetting.UserPositionY;
            userWidgetSetting.Width = widgetRequest.Widget.UserWidgetSetting.UserWidth;
            userWidgetSetting.Height = widgetRequest.Widget.UserWidgetSetting.UserHeight;
            userWidgetSetting.DisplayName = widgetRequest.Widget.UserWidgetSetting.DisplayName;

            if (widgetRequest.Widget.Properties != null)
            {
                foreach (var responseProperty in widgetRequest.Widget.Properties)
                {
                    // Properties are updated through the setting's key indexer, so only the keys
                    // sent in the request change.
                    userWidgetSetting[responseProperty.Key].Value = responseProperty.Value;
                }
            }

            

            userWidgetSettingRepository.Save(userWidgetSetting);

            return Ok();
        }

        /// <summary>
        /// Builds a definition-only DTO. Default height and width are rendered as strings,
        /// properties are copied when present and left null otherwise, and Section is empty.
        /// </summary>
        private WidgetDto ConvertToWidget(Widget widget)
        {
            KeyValue[] keyValues = null;
            if (widget.Properties != null)
            {
                keyValues = widget.Properties.Select(x => new KeyValue {Key = x.Key, Value = x.Value}).ToArray();
            }

            var widgetDto = new WidgetDto
            {
                EnableReload = widget.EnableReload,
                ShowLoadingCover = widget.ShowLoadingCover,
                Properties = keyValues,
                EditView = widget.EditView,
                DefaultHeight = widget.DefaultHeight.ToString(),
                DefaultWidth = widget.DefaultWidth.ToString(),
                UserWidgetSetting =
                    new UserWidgetSettingDto {Section = ""},
                Name = widget.Name,
                View = widget.View
            };

            return widgetDto;
        }
    }
}

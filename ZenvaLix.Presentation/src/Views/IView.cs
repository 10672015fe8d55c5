/*
 * Base view: page-like Load, Unload, IsPostBack, IsValid, DataBind and LoadControl, plus a User
 * entity.
 */
using System;
using System.Web.UI;
using ZenvaLix.EntitiesV2;

namespace ZenvaLix.Presentation.Views
{
    public interface IView
    {
        event EventHandler Load;
        event EventHandler Unload;
        bool IsPostBack { get; }
        bool IsValid { get; }
        void DataBind();
        Control LoadControl(string path);
        User User { get; }
    }
}

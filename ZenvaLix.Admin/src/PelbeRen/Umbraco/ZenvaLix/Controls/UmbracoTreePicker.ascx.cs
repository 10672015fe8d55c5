/*
 * Wraps an Umbraco ContentPicker in a user control that exposes its selection as a nullable
 * integer id and chooses whether it browses the media or the content tree. The picker is created
 * along with the control, so Source and SelectedValue can be set before Page_Load places it in
 * contentPickerPlaceholder. The ZenvaLix script is registered during pre-render, before the base
 * pre-render runs.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using umbraco.controls;
using ZenvaLix.Umbraco.UI;
using ZenvaLix.Umbraco.UI.Resources;

namespace PelbeRen.Umbraco.ZenvaLix.Controls
{
    public class UmbracoTreePicker: UserControl
    {
        #region public enum ApplicationSource

        public enum ApplicationSource
        {
            Media,
            Content
        }

        #endregion

        protected ContentPicker _contentPicker = new ContentPicker();
        protected int? _selectedValue;
        private ApplicationSource _source;
        protected PlaceHolder contentPickerPlaceholder;

        protected override void OnPreRender(EventArgs e)
        {
            JavaScriptFactory.RegisterZenvaLixScript();
            
            base.OnPreRender(e);
        }

        /// <summary>
        /// The value lives only in the picker's Text. Setting 42 stores "42" and reads back 42.
        /// Setting null stores an empty string, and any text that is not an integer reads back as
        /// null.
        /// </summary>
        public int? SelectedValue
        {
            get
            {
                int temp;
                if (int.TryParse(_contentPicker.Text, out temp))
                {
                    return temp;
                }

                return null;
            }
            set
            {
                _contentPicker.Text = value.HasValue ? value.ToString() : string.Empty;
            }
        }

        public bool HasValue
        {
            get
            {
                return SelectedValue.HasValue;
            }
        }

        public ApplicationSource Source
        {
            get
            {
                return _source;
            }
            set
            {
                _source = value;
                string source;
                switch (value)
                {
                    case ApplicationSource.Media:
                        _contentPicker.AppAlias = _contentPicker.TreeAlias = source = "media";
                        break;

                    case ApplicationSource.Content:
                        _contentPicker.AppAlias = _contentPicker.TreeAlias = source = "content";
                        break;

                    // Reached only by a value cast from an integer outside the enum's members.
                    default:
                        throw new ArgumentOutOfRangeException("value");
                }
            }
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            contentPickerPlaceholder.Controls.Add(_contentPicker);
        }
    }
}

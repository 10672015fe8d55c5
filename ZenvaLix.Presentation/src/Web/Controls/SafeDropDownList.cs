using System;
using System.ComponentModel;
using System.Web.UI.WebControls;
using ZenvaLix.Infrastructure;
using ZenvaLix.Security;

namespace ZenvaLix.Presentation.Web.Controls
{
    /// <summary>
    /// Fixes html encode issues with drop down lists.
    /// </summary>
    public class SafeDropDownList : DropDownList
    {
        /// <summary>
        /// Keeps the last value set while AllowPrebindSet is true, so SetPreBoundValue can apply it
        /// after items are bound.
        /// </summary>
        private string _delayedValue;

        protected ITextSanitizer TextSanitizer
        {
            get { return ObjectFactory.Instance.Resolve<ITextSanitizer>(); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [allow prebind set].
        /// </summary>
        /// <value><c>true</c> if [allow prebind set]; otherwise, <c>false</c>.</value>
        [DefaultValue(true)]
        public virtual bool AllowPrebindSet { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [ignore casing].
        /// </summary>
        /// <value><c>true</c> if [ignore casing]; otherwise, <c>false</c>.</value>
        [DefaultValue(true)]
        public virtual bool IgnoreCasing { get; set; }

        /// <summary>
        /// Gets or sets the selected value.
        /// </summary>
        /// <value>The selected value.</value>
        public override string SelectedValue
        {
            get
            {
                return base.SelectedValue;
            }
            set
            {
                if(AllowPrebindSet)
                    //Save value for later, allowing databinding to set our selection.
                    //This case exists when you are binding to data, with a source hierarchy.
                    _delayedValue = value;

                // Selects only when an item matches, so an unknown value never reaches the base
                // setter. The check uses the sanitized value, and the base setter receives the
                // matching item's own value.
                if(value != null)
                {
                    ListItem match = FindMatchingItem(TextSanitizer.SanitizeInput(value));
                    if(match != null)
                        base.SelectedValue = match.Value;
                }
            }
        }

        /// <summary>
        /// Call after data binding. The remembered value goes through the setter again and is
        /// ignored if still no item matches.
        /// </summary>
        public void SetPreBoundValue()
        {
            if (AllowPrebindSet)
                SelectedValue = _delayedValue;
        }

        protected bool HasValue(string value)
        {
            foreach (ListItem item in Items)
                if (EqualStringValues(value, item.Value))
                    return true;
            
            return false;
        }

        private ListItem FindMatchingItem(string value)
        {
            foreach (ListItem item in Items)
                if (EqualStringValues(value, item.Value))
                    return item;

            return null;
        }

        private bool EqualStringValues(string first, string second)
        {
            // Ordinal ignore-case, so "abc" matches "ABC".
            if(IgnoreCasing)
                return string.Equals(first, second,StringComparison.OrdinalIgnoreCase);
            
            return string.Equals(first, second); 
        }
    }
}

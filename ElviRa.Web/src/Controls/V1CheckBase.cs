using System.ComponentModel;
using System.Web.UI;

namespace ElviRa.Web.Controls
{
    /// <summary>
    /// Provides the base functionality for V1Check and V1Radio.
    /// </summary>
    public abstract class V1CheckBase : V1Input
    {
        protected V1CheckBase(string cssclass)
            : base(cssclass)
        {
        }

        /// <summary>
        /// Returns or sets the name of the control.
        /// </summary>
        [DefaultValue(false)]
        [Localizable(false)]
        public string Name { get; set; }

        /// <summary>
        /// Returns or sets a value indicating whether the control is checked.
        /// </summary>
        [DefaultValue(false)]
        [Localizable(false)]
        public bool Checked { get; set; }

        /// <summary>
        /// Name is written even when null; checked is emitted as a bare attribute only when Checked
        /// is true, so unchecked controls carry no checked attribute at all.
        /// </summary>
        protected override void PreRenderBeginTag(HtmlTextWriter writer)
        {
            Attributes.Add("name", Name);
            if (Checked)
                Attributes.Add("checked", string.Empty);

            base.PreRenderBeginTag(writer);
        }
    }
}

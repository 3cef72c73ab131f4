using System;
using System.Globalization;
using System.Web.UI;

namespace ElviRa.Web.Controls
{
    /// <summary>
    /// Provides a text box control.
    /// </summary>
    /// <seealso cref="http://msdn2.microsoft.com/en-us/library/system.web.ui.webcontrols.textbox.aspx"/>
    public class V1TextBox : V1Input
    {
        protected override string Type
        {
            get { return "text"; }
        }

        /// <summary>
        /// Returns or sets the maximum number of allowable characters.
        /// </summary>
        /// <seealso cref="http://msdn2.microsoft.com/en-us/library/system.web.ui.webcontrols.textbox.maxlength.aspx"/>
        public int MaxLength { get; set; }
        #region Constructors

        public V1TextBox()
            : this(null)
        {
        }

        public V1TextBox(string cssclass)
            : base(cssclass)
        {
        }

        /// <summary>
        /// Adds maxlength only for positive values, so the default of zero means no limit and
        /// negative values are ignored.
        /// </summary>
        protected override void PreRenderBeginTag(HtmlTextWriter writer)
        {
            if (MaxLength > 0)
            {
                // Invariant culture keeps the attribute a plain integer regardless of the
                // request's culture.
                this.Attributes.Add("maxlength", this.MaxLength.ToString(CultureInfo.InvariantCulture));
            }

            base.PreRenderBeginTag(writer);
        }
        #endregion
    }
}

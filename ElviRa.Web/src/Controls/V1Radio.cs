/*
 * A radio input; V1CheckBase writes its name and checked state, and radios sharing a Name form one
 * group in the browser.
 */
namespace ElviRa.Web.Controls
{
    /// <summary>
    /// Provides a HTML radio control.
    /// </summary>
    /// <seealso cref="http://msdn2.microsoft.com/en-us/library/system.web.ui.webcontrols.radiobutton.aspx"/>
    public class V1Radio : V1CheckBase
    {
        protected override string Type
        {
            get { return "radio"; }
        }

        public V1Radio()
            : base(null)
        {
        }

        public V1Radio(string cssclass)
            : base(cssclass)
        {
        }
    }
}

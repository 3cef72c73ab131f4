/*
 * A date text box whose Value is passed through DB.DateTime on assignment and which marks itself
 * for client script as a date field.
 */
using System;
using System.Web.UI;
using ElviRa.Profile;

namespace ElviRa.Web.Controls
{
    /// <summary>
    /// ValidationProperty lets ASP.NET validators read the shadowed Value property.
    /// </summary>
    [ValidationProperty("Value")]
    public class DatePicker : V1TextBox
    {
        public DatePicker() : base("datepicker") {}

        public new string Value
        {
            get { return base.Value; }
            set
            {
                // A null value is stored as null; anything else is replaced by the ToString of the
                // DB.DateTime built from it.
                base.Value = value == null ? null : new DB.DateTime(value).ToString();
            }
        }

        public bool HasChanged { get; set; }

        protected override void PreRenderBeginTag(HtmlTextWriter writer)
        {
            // The notdefault class and the _v1_dt attribute are both set before delegating to the
            // base rendering step.
            if(HasChanged) AddClass("notdefault");

            Attributes["_v1_dt"] = "Date";

            base.PreRenderBeginTag(writer);
        }
    }
}

/*
 * Base for input elements, where subclasses name the type. Just before the begin tag is written,
 * the type attribute is added, and the value attribute too when Value is non-empty.
 */
using System;
using System.Web;
using System.Web.UI;
using ElviRa.Web.Util;
using ElviRa.Meta;

namespace ElviRa.Web.Controls
{
    public abstract class V1Input : V1Element
    {
        protected abstract String Type
        {
            get;
        }

        protected V1Input() : base(HtmlTextWriterTag.Input)
        {
        }

        protected V1Input(string cssclass) : base(HtmlTextWriterTag.Input, cssclass)
        {
        }

        public String Value
        {
            get;
            set;
        }

        protected override void PreRenderBeginTag(HtmlTextWriter writer)
        {
            Attributes.Add("type", Type);
            if (!String.IsNullOrEmpty(Value))
            {
                Attributes.Add("value", Value);
            }
            base.PreRenderBeginTag(writer);
        }
    }
}

/*
 * A range validator that writes MinimumValue and MaximumValue attributes only when each is set, so
 * a range can be open at either end.
 */
using System.Web.UI;

namespace ElviRa.Web.DomValidators
{
    public class RangeDomValidator : BaseDomValidator
    {
        public string MinimumValue { get; set; }
				public string MaximumValue { get; set; }

        public RangeDomValidator(IScriptSite scriptsite)
            : base(scriptsite)
        { }
	      
				protected override string ValidatorType
				{
					get { return "Range"; }
				}

      protected override void PreRenderBeginTag(HtmlTextWriter writer)
      {
        // Only null skips an attribute; an empty string is still written.
        if (MinimumValue != null)
        {
          Attributes.Add("MinimumValue", MinimumValue);
        }
        if (MaximumValue != null)
        {
          Attributes.Add("MaximumValue", MaximumValue);
        }

        base.PreRenderBeginTag(writer);
      }
	}
}

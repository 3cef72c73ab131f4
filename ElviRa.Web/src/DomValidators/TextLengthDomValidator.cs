
/*
 * A validator of type "TextLength" that writes MaximumLength as an attribute; a length that was
 * never set writes "0".
 */
namespace ElviRa.Web.DomValidators
{
  public class TextLengthDomValidator : BaseDomValidator
  {
    public TextLengthDomValidator(IScriptSite scriptsite)
      : base(scriptsite)
    {
    }

    protected override string ValidatorType
    {
      get { return "TextLength"; }
    }

    protected override void PreRenderBeginTag(System.Web.UI.HtmlTextWriter writer)
    {
      Attributes.Add("MaximumLength", MaximumLength.ToString());
      base.PreRenderBeginTag(writer);
    }

    public int MaximumLength { get; set; }
  }
}

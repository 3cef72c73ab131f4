/*
 * A compare validator that writes the control to compare, a fixed value, an operator and a data
 * type as attributes, using the ASP.NET ValidationCompareOperator and ValidationDataType enums.
 */
using System.Web.UI;
using System.Web.UI.WebControls;

namespace ElviRa.Web.DomValidators
{
    public class CompareDomValidator : BaseDomValidator
    {
        private string _controltocompare;
        private ValidationCompareOperator _operator;
        private ValidationDataType _type;
        private string _valuetocompare;
      
        public string ControlToCompare
        {
          get { return _controltocompare; }
          set { _controltocompare = value; }
        }

        public ValidationCompareOperator Operator
        {
          get { return _operator; }
          set { _operator = value; }
        }

        public ValidationDataType Type
        {
          get { return _type; }
          set { _type = value; }
        }

        public string ValueToCompare
        {
          get { return _valuetocompare; }
          set { _valuetocompare = value; }
        }

				public CompareDomValidator(IScriptSite scriptsite)
					: base(scriptsite)
        { }
	      
				protected override string ValidatorType
				{
					get { return "Compare"; }
				}
	      
        protected override void PreRenderBeginTag(HtmlTextWriter writer)
        {
          Attributes.Add("controlhookup", ControlToCompare);
          Attributes.Add("valuetocompare", ValueToCompare);
          // Enums that were never set write their zero members, "Equal" and "String".
          Attributes.Add("operator", Operator.ToString());
          Attributes.Add("type", Type.ToString());
          
          // The subclass attributes go in first; the base call then adds the shared attributes and
          // renders.
          base.PreRenderBeginTag(writer);
        }
	}
}


/*
 * A range validator that keeps the minimum and maximum attributes but reports its type as
 * "DateRange".
 */
namespace ElviRa.Web.DomValidators
{
  public class DateRangeDomValidator : RangeDomValidator
  {
    public DateRangeDomValidator(IScriptSite scriptsite)
      : base(scriptsite)
    { }
    
    protected override string ValidatorType
    {
      get { return "DateRange"; }
    }
  }
}

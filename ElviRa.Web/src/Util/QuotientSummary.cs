/*
 * Divides one summary by another at each coordinate and returns null unless both have a value
 * there. The result's counts add both sides' counts. Its sum is the numerator's sum divided by the
 * denominator's; for example, sums 10 and 4 with counts 3 and 2 give 2.5 with Count 5.
 */
namespace ElviRa.Web.Util
{
	/// <summary>
	/// Summary description for QuotientSummary.
	/// </summary>
	public class QuotientSummary : Summary
	{
		public class Value : Summary.Value
		{
			public Value(Summary.Value numerator, Summary.Value denominator)
			{
				if(numerator != null) 
				{
					_count += numerator.Count;
					_countvalid += numerator.CountValid;
					_sum = numerator.Sum;
				}
				if(denominator != null) 
				{
					_count += denominator.Count;
					_countvalid += denominator.CountValid;
					// When the denominator's sum is zero, the result keeps the numerator's sum
					// instead of dividing.
					if(denominator.Sum!=0)
						_sum = _sum / denominator.Sum;
				}
			}
		}

		private Summary _numerator;
		private Summary _denominator;

		public QuotientSummary(Summary numerator, Summary denominator) : this(numerator, denominator, "Quotient") {}

		public QuotientSummary(Summary numerator, Summary denominator, string name) : base(name) 
		{
			_numerator = numerator;
			_denominator = denominator;
		}

		public override Summary.Value GetValue(Summary.Coordinate coords)
		{
			Summary.Value numeratorvalue = _numerator.GetValue(coords);
			Summary.Value denominatorvalue = _denominator.GetValue(coords);
			return (numeratorvalue == null || denominatorvalue == null ? null : 
			new Value(numeratorvalue,denominatorvalue));
		}
	}
}

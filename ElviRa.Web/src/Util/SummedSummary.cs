/*
 * Adds the counts and sums of several summaries at a coordinate, ignoring components that have no
 * value there. The result is null only when no component has a value, which includes the case of
 * no components.
 */
namespace ElviRa.Web.Util
{
	/// <summary>
	/// Summary description for SummedSummary.
	/// </summary>
	public class SummedSummary : Summary
	{      
		public class Value : Summary.Value
		{
			public void Add(Summary.Value value) 
			{
				if(value != null) 
				{
					_count += value.Count;
					_countvalid += value.CountValid;
					_sum += value.Sum;
				}
			}
		}

		private Summary[] _components;

		public SummedSummary(params Summary[] components) : this(components,"Sum") {}

		public SummedSummary(Summary[] components, string name) : base(name) 
		{
			// The array is cloned so later changes to the caller's array don't change the
			// components.
			_components = (Summary[])components.Clone();
		}

		public override Summary.Value GetValue(Summary.Coordinate coords)
		{
			bool gotvalue = false;
			Value myvalue = new Value();
			foreach(Summary sum in _components)
			{
				Summary.Value sumvalue = sum.GetValue(coords);
				gotvalue |= (sumvalue != null);
				myvalue.Add(sumvalue);
			}
			return (gotvalue ? myvalue : null);
		}
	}
}

/*
 * Passes when the feature named by the "Name" setting is visible. The name is read from the
 * configuration and cached.
 */
using System;
using ElviRa.Web.Visibility;

namespace ElviRa.Web.Predicates 
{
	public class NamedFeaturePredicate : Predicate 
	{
		private string _featureName;

		private string FeatureName 
		{
			get 
			{
				if(_featureName == null)
				{
					_featureName = Config["Name"].Value;
				}
				return _featureName;
			}
		}
	
		public override bool Evaluate() 
		{
			// An empty or missing name throws instead of returning false.
			if(string.IsNullOrEmpty(FeatureName)) 
			{
				throw new InvalidOperationException("Name cannot be null or empty");
			}
			return VisibilityExtensions.IsFeatureVisible(FeatureName);
		}
	}
} // end of namespace ElviRa.Web.Predicates

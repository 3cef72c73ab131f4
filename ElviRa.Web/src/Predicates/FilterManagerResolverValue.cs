/*
 * Reads the stored value of the filter resolver named in "Resolver" as a boolean, which "Polarity"
 * can invert. A missing resolver name fails.
 */
using System;
using ElviRa.Web.Filters;

namespace ElviRa.Web.Predicates 
{
	public class FilterManagerResolverValue : Predicate {
		public override bool Evaluate() 
		{
			string resolvername = this.Config["Resolver"].Value;
			if(resolvername == null) {
				return false;
			}

			IFilterResolver resolver = Global.FilterMeta.GetResolver(resolvername);

			string value = resolver.LoadValue();
			// bool.Parse accepts only "true" or "false", in any case, and throws on anything else,
			// including null.
			bool val = bool.Parse(value);
			
			string polarity = this.Config["Polarity"].Value;
			bool _pol = true;
			if(polarity != null) {
				_pol = bool.Parse(polarity);
			}

			if(!_pol) {
				return !val;
			}

			return val;
		}

		/// <summary>
		/// The arguments are ignored.
		/// </summary>
		public override bool Evaluate(PredicateArguments args)
		{
			return Evaluate();
		}		
	} // end of public class FilterManagerResolverValue : Predicate
} // end of namespace ElviRa.Web.Predicates

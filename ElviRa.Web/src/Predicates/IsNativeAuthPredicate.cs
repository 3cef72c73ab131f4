/*
 * Passes when login does not go through single sign-on.
 */
namespace ElviRa.Web.Predicates 
{
	public class IsNativeAuthPredicate : Predicate 
	{
		public override bool Evaluate() 
		{
			return !Security.IsSingleSignOn;
		}
	}
}

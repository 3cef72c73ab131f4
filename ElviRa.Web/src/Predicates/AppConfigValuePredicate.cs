/*
 * Reads the configuration entry named by this predicate's Key and returns it as a boolean, with
 * false passed as the default.
 */
namespace ElviRa.Web.Predicates {
	public class AppConfigValuePredicate : Predicate {
		public override bool Evaluate() {
			string key = this.Config["Key"].Value;
			return ElviRa.Utility.Configuration.GetBool(key, false);
		}
	}
}

/*
 * Builds, once in the constructor, an inline script that merges instance data and user data into
 * window.userMetrics and adds a getter for it. The template's two # placeholders are filled by
 * ScriptSite.FormatScript from the environment.
 */
using ElviRa.Web.Config;

namespace ElviRa.Web.Models {

    public class UserMetricsPerEnvironmentInstrumentation {
        /// <summary>
        /// The leading semicolon keeps the code apart from any earlier script that lacks one. When
        /// Object.assign is missing, the fallback copies the own properties of each later argument
        /// onto the target.
        /// </summary>
        private const string UserMetricsScriptTemplate =
@";(function(instance, user) {
			var assign = Object.assign || function(target) {
				for (var index = 1; index < arguments.length; ++index) {
					var source = arguments[index]
					if (source)
						for (key in source)
							if (Object.prototype.hasOwnProperty.call(source, key))
								target[key] = source[key]
				}
				return target
			}
			var userMetrics = assign({}, instance, user)
			window.userMetrics = userMetrics
			window.getUserMetrics = function getUserMetrics() { return userMetrics }
		})(#, #);";

        public string Script { get; }

        public UserMetricsPerEnvironmentInstrumentation(IEnvironment environment) {
            Script = ScriptSite.FormatScript(UserMetricsScriptTemplate, environment);
        }
    }
}

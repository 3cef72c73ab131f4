/*
 * Decides once, at construction, whether the in-app guidance script (Pendo) is offered and builds
 * it, then hands that script to a script site on each Instrument call. IsEnabled and
 * IsConfigurable are computed independently. The script text exists only when IsEnabled is true,
 * so IsEnabled and Instrument reflect the same decision. InstanceID is exposed and also given to
 * the script as its account id.
 */
using System;
using System.Collections.Generic;
using ElviRa.ServiceLocator;
using ElviRa.Web.Config;
using ElviRa.Web.Visibility;
using static ElviRa.Web.Visibility.VisibilityExtensions;

namespace ElviRa.Web.DomainServices
{
	public class FeatureGuidanceInstrumentation
	{
		const string PendoScriptTemplate = @";(function(apiKey, instanceId){
			(function(p,e,n,d,o){var v,w,x,y,z;o=p[d]=p[d]||{};o._q=[];
				v=['initialize','identify','updateOptions','pageLoad','track'];for(w=0,x=v.length;w<x;++w)(function(m){
				o[m]=o[m]||function(){o._q[m===v[0]?'unshift':'push']([m].concat([].slice.call(arguments,0)));};})(v[w]);
				y=e.createElement(n);y.async=!0;y.src='https://cdn.pendo.io/agent/static/'+apiKey+'/pendo.js';
				z=e.getElementsByTagName(n)[0];z.parentNode.insertBefore(y,z);})(window,document,'script','pendo');

			// Call this whenever information about your visitors becomes available
			// Please use Strings, Numbers, or Bools for value types.
			pendo.initialize({
				visitor: !userMetrics.IsLoggedIn? {}: {
					id: instanceId + '/' + userMetrics.MemberKey, // Required if user is logged in
					// email:userMetrics.Email, // Optional
					role: userMetrics.DefaultRole, // Optional

					// You can add any additional visitor level key-values here,
					// as long as it's not one of the above reserved names.
					// name: userMetrics.Name,
					created_on: Date.parse(userMetrics.CreateDateUTC), // Signup date as a Unix (ms) timestamp
					theme: userMetrics.Theme,
				},

				account: {
					id: instanceId, // Highly recommended
					name: userMetrics.IsHosted? userMetrics.InstanceName: userMetrics.LicensedTo, // Optional
					planLevel: userMetrics.Edition, // Optional
					// planPrice:    // Optional
					// creationDate: // Optional

					// You can add any additional account level key-values here,
					// as long as it's not one of the above reserved names.
					version: userMetrics.Version,
					subscription: userMetrics.IsTrial ? 'Trial' : 'Not Trial',
					fullInstanceURL: document.location.href.match(/^[^:]+:\/\/[^\/]+(\/[^\/]+)?\/?/)[0],
					purpose: userMetrics.LicensedPurpose,
					customerId: userMetrics.CustomerId,
				}
			});

			if (!window.opener)
				pendo.track('Screen Resolution Agility', {
					appHeight: Math.max(document.documentElement.clientHeight || 0, window.innerHeight || 0),
					appWidth: Math.max(document.documentElement.clientWidth || 0, window.innerWidth || 0),
					screenHeight: window.screen.availHeight,
					screenWidth: window.screen.availWidth,
				})
		})('PENDO_API_KEY_PLACEHOLDER', #);";

		/// <summary>
		/// Ordinal comparison makes matching case-sensitive, so 'Demo' is not excluded, and a null
		/// purpose is simply not found.
		/// </summary>
		static readonly HashSet<string> ExcludedPurposes = new HashSet<string>(StringComparer.Ordinal)
		{"demo", "sandbox", "testing", "training", "internal"};

		/// <summary>
		/// Field initializers run before the constructor body, so the toggles are already resolved
		/// when IsConfigurable is computed.
		/// </summary>
		readonly FeatureToggles _featureToggles = Locator.Resolve<FeatureToggles>();
		public bool IsConfigurable { get; }
		public bool IsEnabled { get; }
		public string InstanceID { get; }
		readonly string _script;

		public FeatureGuidanceInstrumentation(IEnvironment environment)
		{
			var isExcludedPurpose = ExcludedPurposes.Contains(environment.LicensedPurpose);
			// Configurable only for non-hosted instances whose purpose isn't excluded and whose
			// feature toggle is on. IsEnabled below ignores hosting and the toggle and depends on
			// FeatureGuidance visibility instead.
			IsConfigurable = !environment.IsHosted && !isExcludedPurpose && _featureToggles.IsFeatureGuidanceEnabled;
			IsEnabled = !isExcludedPurpose && Web.Visibility.VisibilityExtensions.IsFeatureVisible("FeatureGuidance");
			// Hosted instances are identified by name, others by their public id.
			InstanceID = environment.IsHosted ? environment.InstanceName : environment.PublicInstanceId;
			// When disabled no script is built and _script stays null, which Instrument still
			// passes on.
			_script = IsEnabled ? ScriptSite.FormatScript(PendoScriptTemplate, InstanceID) : null;
		}
		
		public void Instrument(IScriptSite scriptSite)
		{
			scriptSite.RegisterScript(_script);
		}
	}
}

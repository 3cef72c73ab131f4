/*
 * Publishes server settings without requiring authentication, as an XML Configuration element with
 * version and source attributes and one Setting element per key/value pair. Values come from
 * global settings, the effort-tracking levels for stories and defects, the HTTP runtime request
 * limit, the injected capacity level manager, feature visibility, app settings and the current
 * time zone. The locator services are resolved again each time their property is read.
 */
using System;
using System.Configuration;
using System.Web;
using System.Xml;
using ElviRa.Domain;
using ElviRa.ServiceLocator;
using ElviRa.Web.Injection;
using ElviRa.Web.Tools;
using ElviRa.Web.Util;
using ElviRa.Web.Visibility;

namespace ElviRa.Web.Api {
	public class ConfigurationHandler : BaseHandler, INeedCapacityLevelManager {
		protected override bool Authenticate() {
			return true;
		}

		public override string ContentType {
			get {
				return "text/xml";
			}
		}

		protected override void InternalInitialize() {
			base.InternalInitialize();
			// Fills CapacityLevelManager through INeedCapacityLevelManager; InternalProcessRequest
			// reads it, so this has to run before the request is processed.
			UIFactory.Default.InjectDependencies(this);
		}

		protected override void InternalProcessRequest() {
			using (var writer = new XmlTextWriter(Response.Output)) {
				writer.WriteStartElement("Configuration");
				writer.WriteAttributeString("version", Helper.VersionString);
				writer.WriteAttributeString("source", Helper.Commit);

				AddConfigEntry(writer, "EffortTracking", Global.EffortTracking.ToString());
				AddConfigEntry(writer, "StoryTrackingLevel", TrackingInfo.GetTrackingLevel("Story").ToString());
				AddConfigEntry(writer, "DefectTrackingLevel", TrackingInfo.GetTrackingLevel("Defect").ToString());

				if (HttpRuntimeSection != null) {
					// MaxRequestLength is given in kilobytes and is scaled to bytes here; for
					// example, 4096 becomes 4194304.
					AddConfigEntry(writer, "MaximumAttachmentSize", (HttpRuntimeSection.MaxRequestLength * 1024).ToString());
				}

				AddConfigEntry(writer, "CapacityPlanning", CapacityLevelManager.Level.ToString());

				AddConfigEntry(writer, "Scorecard", VisibilityManager.IsVisible(new NamedFeature("Scorecard")).ToString());
				AddConfigEntry(writer, "ScorecardSelectiveBreakdown", VisibilityManager.IsVisible(new NamedFeature("ScorecardSelectiveBreakdown")).ToString());
				// Uses 120000 when the app setting is absent.
				AddConfigEntry(writer, "Scorecard.Charts.Query.Timeout", ConfigurationManager.AppSettings["Scorecard.Charts.Query.Timeout"] ?? Convert.ToString(120000));
				AddConfigEntry(writer, "TimeZoneId", TimeZone.Id);
				AddConfigEntry(writer, "TimeZoneDisplayName", TimeZone.DisplayName);
				// Picks the daylight or the standard name according to whether daylight saving is
				// in effect in that zone at the current UTC time.
				AddConfigEntry(writer, "TimeZoneName", TimeZone.IsDaylightSavingTime(DateTime.UtcNow) 
					? TimeZone.DaylightName : TimeZone.StandardName);

				writer.WriteEndElement();
			}
		}

		private IEffortTrackingSettingManager TrackingInfo {
			get {
				return Locator.Resolve<IEffortTrackingSettingManager>();
			}
		}

		private IVisibilityManager VisibilityManager {
			get {
				return Locator.Resolve<IVisibilityManager>();
			}
		}

		private static void AddConfigEntry(XmlWriter writer, string key, string value) {
			writer.WriteStartElement("Setting");
			writer.WriteAttributeString("key", key);
			writer.WriteAttributeString("value", value);
			writer.WriteEndElement();
		}

		private TimeZoneInfo TimeZone {
			get {
				return Locator.Resolve<ITimeZoneProvider>().CurrentTimeZone;
			}
		}

		/// <summary>
		/// Set by dependency injection during InternalInitialize.
		/// </summary>
		public ICapacityLevelManager CapacityLevelManager { get; set; }
	}
}

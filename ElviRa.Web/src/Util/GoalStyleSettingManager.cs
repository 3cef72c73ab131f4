/*
 * Holds the GoalStyle setting. It is read once from configuration at construction, defaulting to
 * Modern, and written back through a locator-resolved config writer on every change.
 */
using ElviRa.SystemConfig;
using System;
using ElviRa.ServiceLocator;

namespace ElviRa.Web.Util {
	internal class GoalStyleSettingManager : IGoalStyleSettingManager {
		private GoalStyle _goalStyle;

		public GoalStyleSettingManager(IConfigReader config) {
			_goalStyle = InitializeGoalStyleSetting(config);
		}

		private GoalStyle InitializeGoalStyleSetting(IConfigReader config) {
			// Enum.Parse is case-sensitive and throws when the stored name is not a GoalStyle
			// member.
			return (GoalStyle) Enum.Parse(typeof (GoalStyle), config.GetString("GoalStyle", DefaultGoalStyleSetting));
		}

		private static string DefaultGoalStyleSetting {
			get { return GoalStyle.Modern.ToString(); }
		}

		private IConfigWriter ConfigWriter {
			get { return Locator.Resolve<IConfigWriter>(); }
		}

		public GoalStyle GoalStyleSetting {
			get { return _goalStyle; }
			set {
				ConfigWriter.SetString("GoalStyle", (_goalStyle = value).ToString());
			}
		}

		public void SetGoalStyle(string goalStyleSetting) {
			GoalStyleSetting = (GoalStyle) Enum.Parse(typeof (GoalStyle), goalStyleSetting);
		}
	}
}

/*
 * Defines the configuration of a detail gadget: the asset type, its panes, and where its object id
 * comes from and how it is resolved. It also covers title building, empty-state text, modes,
 * filter applicators, load and generator operations and attribute predicates. SettingInfos yields
 * these sixteen entries first, then the TitleBarVisible, Expander, OnTopics and Refresher entries
 * of the gadget settings. FullLoad loads this list and then defers to BaseGadgetSettings, which
 * loads its own. Nested blocks such as OidResolver and TitleBuilder are read back cast to their
 * settings interfaces.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using ElviRa.Profile;

namespace ElviRa.Web.Settings {
	/// <summary>
	/// Represents the settings that determines how a gadget will appear,
	/// and what data it will show.
	/// </summary>
	public sealed class DetailSettings : BaseGadgetSettings, IDetailSettings {

		/// <summary>
		/// Getters read by position, from 0 for AssetTypeToken to 15 for AttributePredicates.
		/// Adding an entry anywhere but the end shifts the indices that every later getter depends
		/// on.
		/// </summary>
		private static readonly SettingInfo[] _settinginfos = new SettingInfo[] {
			new SettingInfo("AssetTypeToken", typeof(string)),
			new SettingInfo("Panes", typeof(DetailPaneSettingsChildEnum)),
			new SettingInfo("SourceContext", typeof(string)),
			new SettingInfo("SourceOid", typeof(string)),
			new SettingInfo("OidResolver", typeof(OidResolverSettings)),
			new SettingInfo("TitleBuilder", typeof(TitleBuilderSettings)),
			new SettingInfo("EmptyTitle", typeof(string)),
      new SettingInfo("EmptyNote", typeof(string)),
			new SettingInfo("ShowCustomAttributes", typeof(string)),
			new SettingInfo("DefaultMode", typeof(string)),
			new SettingInfo("FilterApplicators", typeof(ValueSelfEnum)),
			new SettingInfo("OnLoadOperations", typeof(string)),
			new SettingInfo("Class", typeof(string)),
			new SettingInfo("GeneratorOperation", typeof(string)),
			new SettingInfo("ApplyResolverContext", typeof(string)),
			new SettingInfo("AttributePredicates", typeof(AttributePredicateSettingsChildEnum)),
		};

		public DetailSettings(IProfile profile) : base(profile) {}

		public DetailSettings(IProfile profile, IDictionary items) : base(profile, items) {}

		protected override IEnumerable<SettingsBase.SettingInfo> SettingInfos {
			get {
				return _settinginfos.Concat(base.SettingInfos);
			}
		}

		public override void FullLoad() {
			DoLoad(_settinginfos);
			base.FullLoad();
		}

		public string AssetTypeToken {
			get { return (string)Get(_settinginfos[0]); }
		}

		public DetailPaneSettingsChildEnum Panes {
			get { return (DetailPaneSettingsChildEnum)Get(_settinginfos[1]); }
		}

		public string SourceContext {
			get { return (string)Get(_settinginfos[2]); }
		}

		public string SourceOid {
			get { return (string)Get(_settinginfos[3]); }
		}

		public IOidResolverSettings OidResolver {
			get { return (IOidResolverSettings)Get(_settinginfos[4]); }
		}

		public ITitleBuilderSettings TitleBuilder {
			get { return (ITitleBuilderSettings)Get(_settinginfos[5]); }
		}

		public string EmptyTitle {
			get { return (string)Get(_settinginfos[6]); }
		}

    public string EmptyNote {
      get { return (string)Get(_settinginfos[7]); }
    }

		public string ShowCustomAttributes {
			get { return (string)Get(_settinginfos[8]); }
		}

		public string DefaultMode {
			get { return (string)Get(_settinginfos[9]); }
		}

		public IEnumerable<string> FilterApplicators {
			// The ValueSelfEnum registered for this entry has to supply strings, or the cast to
			// IEnumerable<string> throws.
			get { return (IEnumerable<string>)Get(_settinginfos[10]); }
		}

		public string OnLoadOperations {
			get { return (string)Get(_settinginfos[11]); }
		}

		public string Class {
			get { return (string)Get(_settinginfos[12]); }
		}

		public string GeneratorOperation {
			get { return (string)Get(_settinginfos[13]); }
		}

		public string ApplyResolverContext {
			get { return (string)Get(_settinginfos[14]); }
		}

		public AttributePredicateSettingsChildEnum AttributePredicates {
			// The stored object must be an AttributePredicateSettingsChildEnum; null passes
			// through the cast.
			get { return (AttributePredicateSettingsChildEnum)Get(_settinginfos[15]); }
		}
	}
}

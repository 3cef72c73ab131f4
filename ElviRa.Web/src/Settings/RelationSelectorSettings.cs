/*
 * Configures a relation selector through eight entries. They are source and target type strings, a
 * column, a valid-values attribute, a layout block, a title, a quick-add link block and a list of
 * bubble resolvers. String entries come back as stored, nested blocks are cast to their settings
 * interfaces, and BubbleResolvers is cast to a sequence of strings. The entries precede the stub
 * settings in SettingInfos and are loaded before them.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using ElviRa.Profile;

namespace ElviRa.Web.Settings {
	/// <summary>
	/// This class is responsible for making sure RelationSelector is set correctly.
	/// </summary>
	public sealed class RelationSelectorSettings : StubSettings, IRelationSelectorSettings {
		private static readonly SettingInfo[] _settinginfos = new SettingInfo[] {
			new SettingInfo("SourceTypes", typeof(string)),
			new SettingInfo("TargetType", typeof(string)),
			new SettingInfo("Column", typeof(string)),
			new SettingInfo("ValidValuesAttribute", typeof(string)),
			new SettingInfo("Layout", typeof(LayoutSettings)),
			new SettingInfo("Title", typeof(string)),
			new SettingInfo("QuickAddControl", typeof(AddLinkSettings)),
			new SettingInfo("BubbleResolvers", typeof(ValueSelfEnum)),
		};

		public RelationSelectorSettings(IProfile profile) : base(profile) {}

		public RelationSelectorSettings(IProfile profile, IDictionary items) : base(profile, items) {}

		protected override IEnumerable<SettingsBase.SettingInfo> SettingInfos {
			get {
				return _settinginfos.Concat(base.SettingInfos);
			}
		}

		public override void FullLoad() {
			DoLoad(_settinginfos);
			base.FullLoad();
		}

		public string SourceTypes {
			get { return (string)Get(_settinginfos[0]); }
		}

		public string TargetType {
			get { return (string)Get(_settinginfos[1]); }
		}

		public string Column {
			get { return (string)Get(_settinginfos[2]); }
		}

		public string ValidValuesAttribute {
			get { return (string)Get(_settinginfos[3]); }
		}

		public ILayoutSettings Layout {
			// The cast requires the stored object to implement ILayoutSettings, as the registered
			// LayoutSettings type must.
			get { return (ILayoutSettings)Get(_settinginfos[4]); }
		}

		public string Title {
			get { return (string)Get(_settinginfos[5]); }
		}

		public IAddLinkSettings QuickAddControl {
			get { return (IAddLinkSettings)Get(_settinginfos[6]); }
		}

		public IEnumerable<string> BubbleResolvers {
			// The ValueSelfEnum registered for this entry has to yield strings, or the cast to
			// IEnumerable<string> throws.
			get { return (IEnumerable<string>)Get(_settinginfos[7]); }
		}
	}
}

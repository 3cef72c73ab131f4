/*
 * Base class for hierarchical settings backed by an IProfile tree, with a per-instance dictionary
 * that caches every value loaded or set. Subclasses declare their keys by overriding
 * GetSettingInfo. String entries map to profile values; other types are nested SettingsBase
 * objects built by reflection over a child profile. Get checks the cache first, loads on a miss,
 * and turns raw dictionaries into nested settings. Set and Reset write through to the profile and
 * then update or drop the cache entry.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using ElviRa.Profile;
using ElviRa.Utility;

namespace ElviRa.Web.Settings {
	public abstract class SettingsBase: ISettings, IJsonSerializable {
		/// <summary>
		/// Describes the node's own value: the empty key makes GetProfile return this profile
		/// itself.
		/// </summary>
		private static readonly SettingInfo _valueinfo = new SettingInfo(string.Empty, typeof(string));
		protected class SettingInfo {
			public readonly string Key;
			public readonly Type Type;

			public SettingInfo(string key, Type settingsType) {
				Key = key;
				Type = settingsType;
			}

			public virtual bool Indirect {
				get { return false; }
			}

			public virtual bool Mutable {
				get { return false; }
			}
		}

		protected class IndirectSettingInfo: SettingInfo {
			public IndirectSettingInfo(string key, Type settingsType)
				: base(key, settingsType) {}

			public override bool Indirect {
				get { return true; }
			}
		}

		protected class MutableSettingInfo: SettingInfo {
			public MutableSettingInfo(string key, Type settingsType)
				: base(key, settingsType) {}

			public override bool Mutable {
				get { return true; }
			}
		}

		public abstract void FullLoad();

		private readonly IProfile _profile;
		private readonly IDictionary _items;

		protected abstract bool CanMutate { get; }

		protected SettingsBase(IProfile profile): this(profile, null) {}

		protected SettingsBase(IProfile profile, IDictionary items) {
			_profile = profile;
			_items = items ?? new HybridDictionary();
		}

		private IProfile GetProfile(SettingInfo info) {
			var key = info.Key;
			if (key.Length == 0) {
				return _profile;
			}
			// Indirect entries resolve through Helper.ResolveIndirect; all others use the direct
			// child profile at the key.
			return info.Indirect
				       ? Helper.ResolveIndirect(_profile, key)
				       : _profile[key];
		}

		private object Load(SettingInfo info) {
			if (info.Type == typeof(string)) {
				var result = GetProfile(info).Value;
				// Add is safe here because Get calls Load only when the key is absent. A null
				// result is cached too, so later reads skip the profile.
				_items.Add(info.Key, result);
				return result;
			} else {
				// A nested settings type needs a constructor that takes the child profile. The
				// child is found with _profile[key] directly, without indirection.
				var result = (SettingsBase) Activator.CreateInstance(info.Type, _profile[info.Key]);
				_items.Add(info.Key, result);
				return result;
			}
		}

		private SettingsBase Wrap(IDictionary values, SettingInfo info) {
			var result = (SettingsBase) Activator.CreateInstance(info.Type, _profile[info.Key], values);
			_items[info.Key] = result;
			return result;
		}

		protected object Get(SettingInfo info) {
			if (info == null) {
				return null;
			}
			var item = _items[info.Key];
			// A null entry that exists means the value was loaded as null, so null is returned
			// without reloading.
			if (item == null) return _items.Contains(info.Key) ? null : Load(info);
			var itemType = item.GetType();
			if (itemType == info.Type) {
				return item;
			}
			// A raw dictionary, for example one passed through the items constructor, is replaced
			// by a nested settings object that wraps it.
			var dict = item as IDictionary;
			if (dict != null) {
				return Wrap(dict, info);
			}
			throw new ApplicationException();
		}

		protected object Get(string key) {
			return Get(GetSettingInfo(key));
		}

		protected void Set(string key, string value) {
			if (key == null) {
				return;
			}
			Set(GetSettingInfo(key), value);
		}

		protected void Set(SettingInfo info, string value) {
			var profile = GetProfile(info);
			profile.Value = value;
			if (value == null) {
				// Removing the entry instead of caching null makes the next Get reload from the
				// profile.
				_items.Remove(info.Key);
			} else {
				_items[info.Key] = value;
			}
		}

		protected void Reset(SettingInfo info) {
			// Nested settings reset themselves recursively; plain values are cleared on their
			// profile node.
			if (typeof(SettingsBase).IsAssignableFrom(info.Type)) {
				((SettingsBase)Get(info)).Reset();
			} else {
				var profile = GetProfile(info);
				profile.Value = null;
			}
			_items.Remove(info.Key);
		}

		protected void Reset(string key) {
			var settingInfo = GetSettingInfo(key);
			if (settingInfo != null) {
				Reset(settingInfo);
				return;
			}
			var profile = _profile[key];
			profile.Value = null;
			_items.Remove(key);
		}

		protected virtual void Reset() {
			Reset(_valueinfo);
		}

		/// <summary>
		/// Null or anything bool.TryParse rejects falls back to the default.
		/// </summary>
		protected static bool ConvertToBool(string value, bool @default) {
			bool result;
			if (!bool.TryParse(value, out result)) {
				result = @default;
			}
			return result;
		}

		public void Update(IDictionary updates) {
			foreach (DictionaryEntry item in updates) {
				// Strings and nulls become Set calls. Nested dictionaries recurse into the child
				// settings returned by Get. Any other value type throws.
				if (item.Value == null || item.Value is string) {
					Set((string) item.Key, (string) item.Value);
				} else if (item.Value is IDictionary) {
					((SettingsBase) Get((string) item.Key)).Update((IDictionary) item.Value);
				} else {
					throw new ArgumentTypeException(item.Value);
				}
			}
		}

		protected virtual SettingInfo GetSettingInfo(string key) {
			return key.Length == 0 ? _valueinfo : null;
		}

		public string Value {
			get { return (string) Get(_valueinfo); }
		}

		public string ProfilePath {
			get { return _profile.Path; }
		}

		void IJsonSerializable.Serialize(JsonWriter writer) {
			// FullLoad runs first so _items holds every entry before filtering. Unknown keys and
			// entries that are not mutable are skipped.
			FullLoad();
			writer.StartObject();
			foreach (DictionaryEntry item in _items) {
				var settingInfo = GetSettingInfo((string)item.Key);
				if (settingInfo != null && IsMutable(settingInfo)) {
					writer.Write(settingInfo.Key, item.Value);
				}
			}
			writer.FinishObject();
		}
		
		protected bool IsMutable(SettingInfo info) {
			// Entries marked mutable pass and other plain strings fail. Nested settings defer to
			// the child's CanMutate, which loads the child if needed.
			if (info.Mutable) {
				return true;
			}
			if (info.Type == typeof(string)) {
				return false;
			}
			return ((SettingsBase)Get(info)).CanMutate;
		}
	}
}

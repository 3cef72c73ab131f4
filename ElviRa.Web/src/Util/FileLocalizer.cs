/*
 * Resolves localization keys through a LocalizationManager that WebLocalizer builds lazily from
 * template providers: one file-based set per name from GetSetNames, read from the physical Strings
 * folder, then three further providers. A FileSystemWatcher on the folder's .txt files calls
 * Refresh, which drops the manager and the per-culture signature cache so the next lookup rebuilds
 * them; NoOverrideLocalizer keeps only the file sets.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using ElviRa.Data;
using ElviRa.Localization;
using ElviRa.Profile;
using ElviRa.Utility;
using ElviRa.Web.Config.Profile;
using ElviRa.Web.Util.Localization;
using ElviRa.Web.Visibility;
using ElviRa.Licensing;
using ElviRa.Licensing.Managers;

namespace ElviRa.Web.Util
{
	internal class LocalizationProfile: DelegatingProfile {
		public LocalizationProfile(SystemProfile system): base(system["Localization"]) {
		}
	}

	internal class LocalizationStringsPath
	{
		public LocalizationStringsPath(IWebApplicationConfiguration configuration)
		{
			Value = configuration.GetPhysicalPathOf("Strings");
		}

		public string Value { get; private set; }
	}

	internal class WebLocalizer : ILocalizer, ILocalizerResolver, IRefreshingLocalizer
	{
		private readonly ILocatorFor<IDataStore> _dataStoreLocator;

		private static readonly DateTime MinValueUtc = DateTime.SpecifyKind(DateTime.MinValue, DateTimeKind.Utc);

		private LocalizationManager _manager;

		private readonly FileSystemWatcher _watcher;
		private readonly string _path;
		private CultureInfo _culture;
		private readonly IDictionary<string, string> _signatureCache = new Dictionary<string, string>();
    
		/// <summary>
		/// Static, so read once per process; when true, Resolve hands every key back unchanged.
		/// </summary>
		private static readonly bool IsLocalizationDisabled = Utility.Configuration.GetBool("NoLoc", false);

		private WebLocalizer(string stringsPath) {
			_path = stringsPath;

			// Name changes and writes to .txt files fire the handlers below, which all call
			// Refresh.
			_watcher = new FileSystemWatcher(_path) {
				Filter = "*.txt",
				NotifyFilter = NotifyFilters.FileName | NotifyFilters.LastWrite
			};
			_watcher.Changed += _Changed;
			_watcher.Deleted += _Changed;
			_watcher.Renamed += _Changed;
			_watcher.EnableRaisingEvents = true;
		}
		private void _Changed(object sender, EventArgs args) {
			Refresh();
		}

		public WebLocalizer(LocalizationStringsPath stringsPath, ILocatorFor<IDataStore> dataStoreLocator) : this(stringsPath.Value)
		{
			_dataStoreLocator = dataStoreLocator;
		}

		/// <summary>
		/// Order is kept as built, Base first and Company last; with the Defect asset type hidden
		/// and a licensed Meta value X, the result is Base, ExtendedTypesOff, X, Company.
		/// </summary>
		protected string[] GetSetNames() {
			var names = new List<string> {"Base"};
			if (!VisibilityExtensions.IsAssetTypeVisible("Defect"))
			{
				names.Add("ExtendedTypesOff");
			}
			
			var meta = Utility.Configuration.GetString("Meta", null);
			if (meta != null && meta.IsLicensed(LicenseDimension.Localization))
			{
				names.Add(meta);
			}

			names.Add("Company");
			return names.ToArray();
		}

		/// <summary>
		/// Every set name gets its own loader over the same folder; the other three providers
		/// always follow the file sets.
		/// </summary>
		protected virtual ITemplateProvider[] GetTemplateProviders(string path, ILocatorFor<IDataStore> dataStoreLocator) {
			var names = GetSetNames();

              var providers = names.Select(name => new CompatibilityTemplateProvider(new FileTemplateSetLoader(path), name)).Cast<ITemplateProvider>().ToList();
              providers.Add(new RemoveNonEnglishTemplateProvider("AttributeDefinition"));
              providers.Add(new TerminologyOverrideTemplateProvider(dataStoreLocator));
              providers.Add(new SystemValueTemplateProvider());
              return providers.ToArray();
		}

		private LocalizationManager Man {
			get {
				// Built on first use with "en" as base language, and rebuilt after Refresh nulls
				// the field, which builds fresh providers.
				return _manager ?? (_manager = new LocalizationManager("en", GetTemplateProviders(_path, _dataStoreLocator)));
			}
		}
		public CultureInfo BaseCultureInfo {
			get { return _culture ?? CultureInfo.CurrentUICulture; }
			set { _culture = value; }
		}
		private Localizer Loc {
			get {
				return Man.GetLocalizer(BaseCultureInfo);
			}
		}
		public int CodePage {
			get { return BaseCultureInfo.TextInfo.ANSICodePage; }
		}
		public DateTime LastChangeTimeUtc {
			get {
				// Looks at every file directly in the folder, not only .txt files and not
				// subfolders, and keeps the newest write time.
				var xs = Directory.GetFiles(_path);
				var d = MinValueUtc;
				foreach (var x in xs)
				{
					var f = File.GetLastWriteTimeUtc(x);
					if (f > d)
					{
					    d = f;
					}
				}
				return d;
			}
		}
		public string Resolve(string key) {
			if (string.IsNullOrEmpty(key))
			{
			    return key;
			}
			if (IsLocalizationDisabled)
			{
			    return key;
			}
			return Loc.Resolve(key);
		}
		public string Signature {
			get {
				// Kept per culture until Refresh clears it; computing it hashes every template.
				lock (_signatureCache)
				{
					string signature;
					// Cached by culture name, so each culture computes its signature once between
					// refreshes.
					if (!_signatureCache.TryGetValue(BaseCultureInfo.Name, out signature))
						_signatureCache[BaseCultureInfo.Name] = signature = Loc.Signature;
					return signature;
				}
			}
		}
		public TemplateStack GetTemplateStack() {
			return Loc.GetTemplateStack();
		}
		public IDictionary<string, string> ResolveAll(IEnumerable<string> localizationKeys)
		{
			// Duplicate keys make ToDictionary throw ArgumentException; each value goes through
			// Resolve, so the empty-key and disabled rules apply.
			return localizationKeys.ToDictionary(key => key, Resolve);
		}

		public void Refresh()
		{
			// Nulling the manager is enough: the next Man access builds a new one with fresh
			// providers.
			_manager = null;
			lock (_signatureCache)
			{
				_signatureCache.Clear();
			}
		}
	}

    internal class NoOverrideLocalizer : WebLocalizer
    {
        public NoOverrideLocalizer(LocalizationStringsPath stringsPath, ILocatorFor<IDataStore> dataStoreLocator)
            : base(stringsPath, dataStoreLocator)
        {
        }

        /// <summary>
        /// Returns just the file-based sets from GetSetNames, leaving out the RemoveNonEnglish,
        /// TerminologyOverride and SystemValue providers.
        /// </summary>
        protected override ITemplateProvider[] GetTemplateProviders(string path, ILocatorFor<IDataStore> dataStore)
        {
            var names = GetSetNames();
            var providers = names.Select(name => new CompatibilityTemplateProvider(new FileTemplateSetLoader(path), name))
                .Cast<ITemplateProvider>().ToList();

            return providers.ToArray();
        }
    }
}

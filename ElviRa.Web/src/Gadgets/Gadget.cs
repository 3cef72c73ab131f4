/*
 * Defines the base machinery for server-rendered gadgets. GadgetParameters wraps a request's
 * key/value parameters and lazily resolves the gadget type, its settings and the gadget instance
 * from them, falling back to an ExceptionGadget when creation fails. Gadget reads its id, path and
 * settings from those parameters, checks licensing and visibility, renders its top-level element
 * together with the script site and logged errors, and emits client script calls for sync
 * channels, topics, refresh and parameters. Gadget.Create fills the parameters and then asks them
 * for the gadget, and Configure must run before any member that reads Parameters.
 * GadgetAttributeModifier applies write rules taken from the user profile, and GridGadgetRequest
 * reads grid partial-render flags from the same parameters.
 */
namespace ElviRa.Web.Gadgets {
    using System;
    using System.Collections.Generic;
    using System.Web.UI;
    using System.Collections;
    using System.Collections.Specialized;
    using System.Text;
    using System.Linq;
    using Controls;
    using EventTracing;
    using Injection;
    using MetaRender;
    using Settings;
    using Utility;
    using Utility.Extensions;
    using Util;
    using Licensing;
    using Licensing.Managers;
    using Profile;
    using Web.Predicates;
    using Filters;
    using Config;
    using ElviRa.Web.Config;

    /// <summary>
    /// Subclasses supply TopLevelElement. Rendering goes through ITopLevelRenderable.Render, which
    /// replaces a failed render with the output of an ExceptionGadget built on the same parameters.
    /// </summary>
    [Settings(typeof(StubSettings))]
    public abstract class Gadget : IRenderable, IRenderer, ITopLevelRenderable, INeedScriptSite, IJsonSerializable, INeedContextManager, INeedFilterMeta {
        /// <summary>
        /// Written as an HTML attribute whose value is the gadget ID, in AddStandardAttributes.
        /// </summary>
        public const string ContainerKey = "gref";
        public const string RefreshGadgetKey = "RefreshGadget";
        /// <summary>
        /// Both generators are static, so every gadget in the process shares them. Both are seeded
        /// from the low 32 bits of the current UTC tick count. _uniqueid supplies IDs when no "id"
        /// parameter exists, and _instance supplies a fresh "instance" attribute on each
        /// AddStandardAttributes call.
        /// </summary>
        private static readonly Unique _uniqueid = new Unique("_", GetUniqueSeed(), 'a', 'z');
        private static readonly Unique _instance = new Unique(GetUniqueSeed());
        /// <summary>
        /// Stays null until Configure runs, so Parameters, ID, GadgetPath and Settings all need
        /// Configure first.
        /// </summary>
        private GadgetParameters _parameters;

        protected abstract ICompositeRenderable TopLevelElement { get; }

        /// <summary>
        /// Resolved from the service locator on every access. Subclasses may override it to supply
        /// their own site.
        /// </summary>
        protected internal virtual IUpdaterSite UpdaterSite {
            get {
                return ServiceLocator.Locator.Resolve<IUpdaterSite>();
            }
        }

        /// <summary>
        /// The parameters are stored before the hook is called, because InternalConfigure overrides
        /// may read Parameters, Settings or ID.
        /// </summary>
        public void Configure(GadgetParameters parameters) {
            _parameters = parameters;
            InternalConfigure();
        }

        protected virtual void InternalConfigure() { }

        /// <summary>
        /// Parameters.Settings is built lazily on first access. The cast fails if the resolved
        /// settings type does not implement IStubSettings.
        /// </summary>
        protected IStubSettings Settings { get { return (IStubSettings)Parameters.Settings; } }

        /// <summary>
        /// GadgetType is assigned before Settings because the GadgetType setter clears any cached
        /// settings; in the reverse order the passed settings would be discarded and rebuilt from
        /// the profile. The profile path stored under "gadget" drives the profile and licensing
        /// lookups.
        /// </summary>
        internal static Gadget Create(Type gadgettype, ISettings settings, GadgetParameters parms) {
            parms = parms ?? new GadgetParameters();
            parms["gadget"] = settings.ProfilePath;
            parms.GadgetType = gadgettype;
            parms.Settings = settings;
            return parms.Gadget;
        }

        internal GadgetParameters Parameters { get { return _parameters; } }

        /// <summary>
        /// Returns null when no "PendingUpdates" entry exists. A value of another type makes the
        /// cast throw.
        /// </summary>
        internal virtual IDictionary PendingUpdates {
            get { return (IDictionary)Parameters["PendingUpdates"]; }
        }

        protected string GadgetPath { get { return (string)Parameters["gadget"]; } }

        /// <summary>
        /// Identifies the gadget by its profile path when it has one, and otherwise by its short
        /// type name.
        /// </summary>
        public virtual V1Url Href {
            get {
                IDictionary dictionary = new ListDictionary();
                if(GadgetPath != null) {
                    dictionary.Add("gadget", GadgetPath);
                } else {
                    dictionary.Add("GadgetType", GadgetType);
                }
                return UIHandler.GadgetHref(dictionary);
            }
        }

        /// <summary>
        /// Masking keeps only the low 32 bits, so the seed is non-negative and below 2^32.
        /// </summary>
        private static long GetUniqueSeed() { return (DateTime.UtcNow.Ticks & 0xFFFFFFFF); }

        internal static string UniqueID() { return _uniqueid.Next(); }

        internal static string UniqueInstance() { return _instance.Next(); }

        ///<summary>
        /// Gadget Type
        ///</summary>
        protected virtual string GadgetType {
            // The trailing suffix is matched case-insensitively and six characters are removed.
            // For example, "GridGadget" gives "Grid", "Gridgadget" also gives "Grid", and a class
            // named just "Gadget" gives an empty string.
            get {
                var type = GetType().Name;
                if(type.EndsWithIgnoringCase("Gadget")) {
                    type = type.Substring(0, type.Length - 6);
                }
                return type;
            }
        }

        /// <summary>
        /// A generated ID is written back into Parameters. Anything else configured with the same
        /// parameters, such as the ExceptionGadget from GetExceptionRenderer, then reuses the same
        /// ID.
        /// </summary>
        internal string ID { get { return _id ?? (_id = (string)Parameters["id"]) ?? (_id = (string)(Parameters["id"] = UniqueID())); } }
        private string _id;

        /// <summary>
        /// Created on the first LogError call. Errors are kept in the order logged, and duplicates
        /// are kept.
        /// </summary>
        private IList<Exception> _errors;

        /// <summary>
        /// When nothing has been logged, an empty sequence is returned instead of null, so callers
        /// can enumerate it without a check.
        /// </summary>
        protected IEnumerable<Exception> Errors {
            get {
                var ex = _errors;
                return ex ?? EmptyEnumerable<Exception>.Default;
            }
        }

        /// <summary>
        /// Resolved once for each instance, when the field initializer runs at construction.
        /// </summary>
        protected GadgetEventSource GadgetEvents = ServiceLocator.Locator.Resolve<GadgetEventSource>();

        public void LogError(IEnumerable<Exception> ex) { foreach(var e in ex) LogError(e); }

        public void LogError(Exception ex) {
            if(_errors == null) {
                _errors = new List<Exception>();
            }
            _errors.Add(ex);
        }

        /// <summary>
        /// Any exception from InternalRender is rendered through an ExceptionGadget configured with
        /// this gadget's parameters. An exception thrown by that fallback render is not caught
        /// here.
        /// </summary>
        void ITopLevelRenderable.Render(HtmlTextWriter writer, IScriptSite script) {
            try {
                InternalRender(writer, script);
            } catch(Exception e) {
                ((Gadget)GetExceptionRenderer(e)).InternalRender(writer, script);
            }
        }

        /// <summary>
        /// Passing a null script site means no script is added or rendered.
        /// </summary>
        public void Render(HtmlTextWriter writer) { ((ITopLevelRenderable)this).Render(writer, null); }

        /// <summary>
        /// An unlicensed or hidden gadget writes nothing, not even its logged errors. Errors go to
        /// the ScriptSite property, not to the script argument.
        /// </summary>
        private void InternalRender(HtmlTextWriter writer, IScriptSite script) {
            if(!IsLicensed || !IsVisible) {
                return;
            }
            ICompositeRenderable container = TopLevelElement;
            RenderErrors(Errors, ScriptSite);

            // Without a container the script site is written straight out. With a container it is
            // added as a child and renders inside the container.
            if(script != null) {
                script.Uses("V1.Gadgets");
                if(container == null) {
                    script.Render(writer);
                } else {
                    container.AddControl(script);
                }
            }

            if(container != null) {
                container.Render(writer);
            }
        }

        /// <summary>
        /// Each exception adds one message to the client "_errors" array, logged through
        /// V1.Errors.Log. When there are no errors, the site is not touched.
        /// </summary>
        internal static void RenderErrors(IEnumerable<Exception> errors, IScriptSite site) {
            foreach(var ex in errors) {
                site.Uses("V1.Errors");
                site.RegisterArray("_errors", Transformers.ExceptionToMessage(ex), "V1.Errors.Log(#)");
            }
        }

        /// <summary>
        /// Licensing is checked against the profile path when one exists, and otherwise against the
        /// short type name.
        /// </summary>
        protected virtual bool IsLicensed { get { return LicensingSettings.IsLicensed(new LicenseQuery(LicenseDimension.Gadget, GadgetPath ?? GadgetType)); } }

        /// <summary>
        /// A gadget without settings is always visible. Otherwise its VisibleIf token decides.
        /// </summary>
        protected virtual bool IsVisible { get { return Settings == null || Predicate.EvaluateToken(Settings.VisibleIf); } }

        public virtual void SetAnyIsEditable() {}

        /// <summary>
        /// A link is skipped when its HiddenIf token evaluates to true. "Popup" opens a modal and
        /// "FullPopup" opens a popup window. Any other value throws, and links after it are not
        /// attached.
        /// </summary>
        internal void AttachTitlebarLinks(TitleBar titlebar, ActionLinkSettingsChildEnum links) {
            foreach(IActionLinkSettings link in links) {
                var hiddenIf = link.HiddenIf;
                if(string.IsNullOrEmpty(hiddenIf) || !Predicate.EvaluateToken(hiddenIf)) {
                    if(link.Value == "FullPopup" || link.Value == "Popup") {

                        var action = "V1.Html.Window.OpenPopup";
                        if(link.Value == "Popup") {
                            action = "V1.Html.Window.OpenModal";
                        }

                        var li = titlebar.AddLink(string.Empty, link.Name);
                        
                        // The URL carries only the "Page" parameter, taken from the link's
                        // Control. The same URL serves as both the href and the onclick argument.
                        V1Url v1Url = new V1Url();
                        v1Url.SetParameter("Page", link.Control);
                        
                        li.Attributes.Add("onclick", action + "('" + v1Url.ToString() + "', event);");
                        li.Attributes.Add("href", v1Url.ToString());

                        ScriptSite.Uses("V1.Html.Window");
                    } else {
                        throw new Exception("Unknown link action type: " + link.Value);
                    }
                }
            }
        }

        /// <summary>
        /// For ID "x" and topics ("a", f) and ("b", g), this registers
        /// V1.Gadgets.HookTopics('x',['a',f,'b',g]). Each topic's Call is appended as raw script,
        /// not as a quoted string. A null or empty topic set registers nothing.
        /// </summary>
        protected virtual void RegisterOnTopics(OnTopicSettingsSelfEnum topics) {
            if(topics == null || !topics.Any())
                return;

            var buf = new StringBuilder("V1.Gadgets.HookTopics('", 1024);
            buf.Append(ID).Append("',[");
            // A comma is written before every topic except the first.
            bool afterFirst = false;

            foreach(IOnTopicSettings topic in topics) {
                if(afterFirst) {
                    buf.Append(",");
                } else {
                    afterFirst = true;
                }
                buf.Append("'").Append(topic.Value).Append("',").Append(topic.Call);
            }
            buf.Append("])");
            ScriptSite.RegisterScript(buf.ToString());
        }

        /// <summary>
        /// Gadgets render content by default. Subclasses can override this to report otherwise.
        /// </summary>
        public virtual bool WillRenderContent { get { return true; } }

        /// <summary>
        /// One static instance is shared by every gadget.
        /// </summary>
        protected static IAttributeModifierRelatedAsset AttributeModifier = new GadgetAttributeModifier();

        /// <summary>
        /// Reading ID here may generate an ID and store it in Parameters. A new "instance" value is
        /// drawn on every call.
        /// </summary>
        protected void AddStandardAttributes(V1ControlRenderer c) {
            c.ID = ID;
            c.Attributes.Add("instance", UniqueInstance());
            c.AddClass("gadget");
            c.AddClass(GadgetClass);
            c.Attributes.Add("gadget", GadgetType);
            c.Attributes.Add(ContainerKey, ID);
            c.Attributes.Add("href", Href.ToString());
        }

        /// <summary>
        /// Defaults to the short gadget type, so the type name becomes a CSS class unless a
        /// subclass overrides this.
        /// </summary>
        protected virtual string GadgetClass { get { return GadgetType; } }

        /// <summary>
        /// A null channel registers nothing.
        /// </summary>
        protected void RegisterSync(string channel) {
            if(channel == null)
                return;

            ScriptSite.RegisterScript("V1.Gadgets.RegisterSync(#,#)", ID, channel);
        }

        protected void AnnounceSync(string channel) {
            if(channel == null)
                return;

            // The first call for a given parameters dictionary only sets the "_announce" flag.
            // Announcement script is registered only on later calls with the same parameters. A
            // missing flag casts to null and counts as false.
            if(((bool?)Parameters["_announce"]).GetValueOrDefault()) {
                ScriptSite.RegisterScript("V1.Gadgets.AnnounceSync(#,#)", ID, channel);
            } else {
                Parameters["_announce"] = true;
            }
        }

        public IContextManager ContextManager { get; set; }

        public IFilterMeta FilterMeta { get; set; }

        /// <summary>
        /// Both values are stored in Parameters before the script is registered, because the whole
        /// parameters dictionary is passed to V1.Gadgets.SetParameters. The one-time script is
        /// keyed by the gadget ID.
        /// </summary>
        protected void SetParameters() {
            Parameters["ContextManager"] = ContextManager;
            if (Global.FilterMeta.Context != null) {
                Parameters["FilterMetaContext"] = Global.FilterMeta.Context;
            }
            ScriptSite.RegisterOneTimeScript("SetParameters " + ID, "V1.Gadgets.SetParameters(#,#)", ID, Parameters);
        }

        /// <summary>
        /// Dependencies are injected before Configure, and the shared parameters give the error
        /// gadget the same ID and path as the gadget it replaces.
        /// </summary>
        internal IRenderable GetExceptionRenderer(Exception e) {
            var ege = new ExceptionGadget(e);
            UIFactory.Default.InjectDependencies(ege);
            ege.Configure(Parameters);
            return ege;
        }

        public IScriptSite ScriptSite { get; set; }

        /// <summary>
        /// Collected error messages come first. If reading the errors or JsonObject throws, Payload
        /// becomes null and that exception's message is appended. "Exceptions" is null rather than
        /// an empty list when there are no messages.
        /// </summary>
        void IJsonSerializable.Serialize(JsonWriter writer) {
            var dict = new ListDictionary();
            var list = new List<string>();
            try {
                foreach(var e in Errors) {
                    list.Add(Transformers.ExceptionToMessage(e));
                }
                dict["Payload"] = JsonObject;
            } catch(Exception e) {
                dict["Payload"] = null;
                list.Add(Transformers.ExceptionToMessage(e));
            }

            dict["Exceptions"] = (list.Count > 0) ? list : null;
            writer.Write(dict);
        }

        /// <summary>
        /// Subclasses override this to supply the serialized payload. The default payload is null.
        /// </summary>
        protected virtual object JsonObject { get { return null; } }

        /// <summary>
        /// Needs Settings to be non-null, unlike IsVisible, which accepts null settings.
        /// </summary>
        protected string SyncChannel { get { return Settings.SyncChannel; } }

        /// <summary>
        /// Adds this gadget's ID to the client-side array V1.Gadgets.QueueRefresh, with an
        /// expression that applies V1.Gadgets.QueueRefresh to each entry.
        /// </summary>
        protected void RegisterRefresh() {
            ScriptSite.RegisterArray("V1.Gadgets.QueueRefresh", ID, "V1.ForEach(#, [V1.Gadgets.QueueRefresh,V1.Gadgets])");
        }

	    /// <summary>
	    /// The returned div is not attached anywhere, so the caller must add it. The script
	    /// receives the given container id, not an id of the button.
	    /// </summary>
	    protected V1ControlRenderer AddFullScreenModeButton(string id)
	    {
		    var buttonClasses = "fullscreen-btn iconButton standAlone";
		    var button = new V1Div { Class = buttonClasses };
		    ScriptSite.RegisterScript("V1Next.Components.RenderFullScreenButton({ containerId: # });", id);

            return button;
	    }
    }

    /// <summary>
    /// The "AttributeModifications" profile value is a comma-separated list of sub-profile names,
    /// and each one with a value is applied. After that, the sub-profile named by the attribute
    /// token, reduced to ASCII letters and digits, is applied too. A rule that is listed and also
    /// matches the token therefore runs twice.
    /// </summary>
    internal class GadgetAttributeModifier: IAttributeModifierRelatedAsset {
        public void ApplyWriteRules(Asset a, IAttributeDefinition d, object v, IList<IRelatedAssetModifier> l) {
            string result = Global.CurrentUserProfile["AttributeModifications"].Value;
            if(result != null) {
                var attrNamesToApply = result.Split(',');
                foreach(var attrName in attrNamesToApply) {
                    var profile = Global.CurrentUserProfile["AttributeModifications"][attrName];
                    if(profile.Value != null) {
                        ApplySingleWriteRule(a, d, v, profile, l);
                    }
                }
            }

            var p = Global.CurrentUserProfile["AttributeModifications"][Helper.CleanStringToAsciiAlphNum(d.Token)];
            if(p.Value != null) {
                ApplySingleWriteRule(a, d, v, p, l);
            }
        }

        /// <summary>
        /// The "Modifier" profile value names a type, which is built with that profile as its
        /// constructor argument. The related-asset interface is preferred, and an object
        /// implementing neither interface is ignored. An unresolvable type name makes
        /// Activator.CreateInstance throw.
        /// </summary>
        private static void ApplySingleWriteRule(Asset a, IAttributeDefinition d, object v, IProfile p, IList<IRelatedAssetModifier> l) {
            var m = p["Modifier"];
            var t = Type.GetType(m.Value);
            var model = Activator.CreateInstance(t, m);
            if(model is IAttributeModRelatedAsset) {
                ((IAttributeModRelatedAsset)model).Write(a, d, v, l);
                return;
            }
            if(model is IAttributeMod) {
                ((IAttributeMod)model).Write(a, d, v);
                return;
            }
        }
    }

    /// <summary>
    /// Wraps a plain dictionary and caches the profile, settings path, gadget type, settings type,
    /// settings and gadget derived from it. The keys "gadget", "GadgetType", "Settings" and
    /// "bypassWarning" back the typed members.
    /// </summary>
    public class GadgetParameters : IDictionary {
        private readonly IDictionary _parameters;
        private ISettings _settings;
        private Gadget _gadget;
        private string _settingspath;
        private Type _gadgettype;
        private Type _settingstype;
        private IProfile _profile;
        private IProfile _settingsProfile;

        /// <summary>
        /// A given dictionary is used directly, so writes through this wrapper are visible to the
        /// caller that passed it. Null gets a new ListDictionary.
        /// </summary>
        public GadgetParameters(IDictionary parameters) { _parameters = parameters ?? new ListDictionary(); }

        public GadgetParameters() : this(null) { }

        public GadgetParameters(int initialSize) { _parameters = new HybridDictionary(initialSize); }

        /// <summary>
        /// The overrides replace the profile lookups that would otherwise be made through the
        /// current user profile.
        /// </summary>
        public GadgetParameters(IProfile profileOverride, IProfile settingsProfileOverride) : this(null) {
            _profile = profileOverride;
            _settingsProfile = settingsProfileOverride;
        }

        /// <summary>
        /// On first read, the raw "Settings" entry is taken as a dictionary, the built ISettings is
        /// created from it, and that ISettings is written back over the raw entry. Later reads use
        /// the cache.
        /// </summary>
        public ISettings Settings {
            get {
                if(_settings != null)
                    return _settings;

                _settings = GetSettings((IDictionary)_parameters["Settings"]);
                _parameters["Settings"] = _settings;
                return _settings;
            }
            set {
                _settings = value;
                _parameters["Settings"] = _settings;
            }
        }

        /// <summary>
        /// Created on first access, and recreated after the GadgetType setter clears it.
        /// </summary>
        internal Gadget Gadget {
            get {
                if(_gadget != null)
                    return _gadget;
                return _gadget = CreateGadget();
            }
        }

        private string GadgetPath { get { return (string)_parameters["gadget"]; } }

        /// <summary>
        /// A "Settings" value in the gadget's profile points to another profile path, and otherwise
        /// the gadget path is used. With no gadget path the result is null and is not cached.
        /// </summary>
        private string SettingsPath {
            get {
                if(_settingspath == null && GadgetPath != null) {
                    _settingspath = Profile["Settings"].Value ?? GadgetPath;
                }
                return _settingspath;
            }
        }

        /// <summary>
        /// Without a gadget path an EmptyProfile is used, so lookups on it need no null checks.
        /// </summary>
        private IProfile Profile { get { return _profile ?? (_profile = (GadgetPath != null) ? Global.CurrentUserProfile[GadgetPath] : new EmptyProfile()); } }

        private IProfile SettingsProfile { get { return _settingsProfile ?? (_settingsProfile = (SettingsPath != null) ? Global.CurrentUserProfile[SettingsPath] : new EmptyProfile()); } }

        /// <summary>
        /// Setting the type clears the cached settings type, settings and gadget, so they are
        /// rebuilt for the new type. The profile and settings path caches are kept.
        /// </summary>
        public Type GadgetType {
            get { return _gadgettype ?? (_gadgettype = ResolveGadgetType()); }
            set {
                _gadgettype = value;
                _settingstype = null;
                _gadget = null;
                _settings = null;
            }
        }

        private Type SettingsType { get { return _settingstype ?? (_settingstype = Helper.ResolveSettingsType(GadgetType)); } }

        /// <summary>
        /// A missing or null entry gives false. A non-bool value makes the cast throw.
        /// </summary>
        public bool BypassWarning {
            get {
                if(_parameters["bypassWarning"] == null) {
                    return false;
                }
                return (bool)_parameters["bypassWarning"];
            }
        }

        /// <summary>
        /// An explicit "GadgetType" parameter wins over the profile value.
        /// </summary>
        private Type ResolveGadgetType() {
            var type = (string)_parameters["GadgetType"] ?? Profile.Value;
            if(string.IsNullOrEmpty(type)) {
                // Reached when neither the parameters nor the profile give a type name.
                throw new UnknownGadgetPath(GadgetPath);
            }
            // Short names are expanded to the convention
            // "ElviRa.Web.Gadgets.<Name>Gadget,ElviRa.Web"; fully qualified names are used as
            // given.
            if(!type.StartsWithOrdinal("ElviRa.Web.Gadgets.")) {
                // For example, "Grid" becomes "ElviRa.Web.Gadgets.GridGadget,ElviRa.Web".
                type = "ElviRa.Web.Gadgets." + type + "Gadget,ElviRa.Web";
            }
            try {
                var t = Type.GetType(type);
                if(t == null) {
                    throw new ApplicationException("Unable to resolve Gadget Type");
                }
                return t;
            } catch(Exception) {
                throw new ApplicationException("Unknown Gadget Type.");
            }
        }

        /// <summary>
        /// The settings profile is stacked with TemplateProfileStacker. SettingsType is then
        /// resolved with that profile and the raw dictionary supplied for its IProfile and
        /// IDictionary dependencies.
        /// </summary>
        private ISettings GetSettings(IDictionary dictionary) {
            var profile = new TemplateProfileStacker().CreateProfile(SettingsProfile);
            return ServiceLocator.Locator.With(typeof(IProfile), profile).With(typeof(IDictionary), dictionary).Resolve<ISettings>(SettingsType);
        }

        /// <summary>
        /// Any creation failure yields an ExceptionGadget configured with these same parameters in
        /// place of the requested gadget.
        /// </summary>
        private Gadget CreateGadget() {
            try {
                return InternalCreate();
            } catch(Exception e) {
                var g = new ExceptionGadget(e);
                UIFactory.Default.InjectDependencies(g);
                g.Configure(this);
                return g;
            }
        }

        /// <summary>
        /// Reading Settings.ProfilePath forces the settings to load after Configure. If the type
        /// itself cannot be resolved, the GadgetType read in the catch block fails again, and that
        /// exception reaches CreateGadget instead of the wrapped one.
        /// </summary>
        private Gadget InternalCreate() {
            try {
                var g = ServiceLocator.Locator.Resolve<Gadget>(GadgetType);
                UIFactory.Default.InjectDependencies(g);
                g.Configure(this);
                ServiceLocator.Locator.Resolve<GadgetEventSource>().GadgetCreated(Settings.ProfilePath, null);
                return g;
            } catch(Exception e) {
                throw new ApplicationException("Cannot Create Gadget " + GadgetType.FullName, e);
            }
        }

        #region IDictionary

        /// <summary>
        /// Return true when the parameters contain a specific key.
        /// </summary>
        /// <param name="key">Key to look for</param>
        /// <returns>The key exists or not</returns>
        public bool Contains(object key) { return _parameters.Contains(key); }

        /// <summary>
        /// Add a object/object value pair to the parameters.
        /// </summary>
        /// <param name="key">Key for the value</param>
        /// <param name="value">Value for the specified key</param>  
        public void Add(object key, object value) { _parameters.Add(key, value); }

        /// <summary>
        /// Remove all value pairs from the parameters
        /// </summary>
        public void Clear() { _parameters.Clear(); }

        /// <summary>
        /// Enumeration sees the raw entries, including "Settings" once the getter has replaced it
        /// with the built ISettings.
        /// </summary>
        IDictionaryEnumerator IDictionary.GetEnumerator() { return _parameters.GetEnumerator(); }

        /// <summary>
        /// Remove the specified key value pair 
        /// </summary>
        /// <param name="key"></param> 
        public void Remove(object key) { _parameters.Remove(key); }

        /// <summary>
        /// Indexer to get or set a specific parameter by key
        /// </summary>
        public object this[object key] {
            get { return _parameters[key]; }
            set { _parameters[key] = value; }
        }

        /// <summary>
        /// All parameter keys.
        /// </summary>
        public ICollection Keys { get { return _parameters.Keys; } }

        /// <summary>
        /// All parameter values.
        /// </summary>
        public ICollection Values { get { return _parameters.Values; } }

        public bool IsReadOnly { get { return _parameters.IsReadOnly; } }

        public bool IsFixedSize { get { return _parameters.IsFixedSize; } }

        #region ICollection

        /// <summary>
        /// Copies a collection into an Array, starting at a particular index
        /// </summary>
        /// <param name="array"></param>
        /// <param name="index"></param>
        public void CopyTo(Array array, int index) { _parameters.CopyTo(array, index); }

        /// <summary>
        /// Number of values in the collection.
        /// </summary>
        public int Count { get { return _parameters.Count; } }

        /// <summary>
        /// Used for synchronizing shared access.
        /// </summary>
        public object SyncRoot { get { return _parameters.SyncRoot; } }

        /// <summary>
        /// Thread safe object
        /// </summary>
        public bool IsSynchronized { get { return _parameters.IsSynchronized; } }

        #endregion

        /// <summary>
        /// Returns an enumerator that can iterate through the values.
        /// </summary>
        /// <returns>An Enumerator</returns>
        IEnumerator IEnumerable.GetEnumerator() { return _parameters.GetEnumerator(); }

        #endregion
    }

    internal class UnknownGadgetPath : Exception {
        public UnknownGadgetPath(string gadgetPath) : base("Unknown Gadget Path.") { }
    }

    /// <summary>
    /// Read-only view over GadgetParameters for grid requests that render only part of a grid.
    /// </summary>
    public class GridGadgetRequest {

        public class NewRowSetting {
            public readonly string ID;
            public readonly string AssetType;

            public NewRowSetting(string id, string assetType) {
                ID = id;
                AssetType = assetType;
            }

        }

        private readonly GadgetParameters _parameters;

        public GridGadgetRequest(GadgetParameters parameters) {
            _parameters = parameters;
        }

        /// <summary>
        /// True when any action flag is set or a new-row asset type is given.
        /// </summary>
        public bool IsPartialRender {
            get { return ToggleEdit || RankToTop || RankUpOne || RowOnly || IsRowExpanded || IsExpandingRow || AddRowOnly; }
        }

        /// <summary>
        /// Only a stored bool true counts. A missing entry, null or a non-bool value such as the
        /// string "true" gives false.
        /// </summary>
        public bool ToggleEdit {
            get {
                var ret = this["ToggleEdit"];
                return ret != null && ret is bool && ((bool)ret);
            }
        }

        public bool RankToTop {
            get {
                var ret = this["RankToTop"];
                return ret != null && ret is bool && ((bool)ret);
            }
        }

        public bool RankUpOne {
            get {
                var ret = this["RankUpOne"];
                return ret != null && ret is bool && ((bool)ret);
            }
        }

        public bool RowOnly {
            get {
                var ret = this["RowOnly"];
                return ret != null && ret is bool && ((bool)ret);
            }
        }

        public bool IsRowExpanded {
            get {
                var ret = this["IsRowExpanded"];
                return ret != null && ret is bool && ((bool)ret);
            }
        }

        public bool IsExpandingRow {
            get {
                var ret = this["IsExpandingRow"];
                return ret != null && ret is bool && ((bool)ret);
            }
        }

        /// <summary>
        /// A value that is not a string gives null.
        /// </summary>
        public string ExpandingRowKey {
            get {
                var ret = this["ExpandingRowKey"];
                if(ret != null)
                    return ret as string;
                return null;
            }
        }

        /// <summary>
        /// Derived from NewRowForAssetType rather than read from a flag of its own.
        /// </summary>
        public bool AddRowOnly {
            get { return NewRowForAssetType != null; }
        }

        public string NewRowForAssetType {
            get {
                var ret = this["NewRowForAssetType"];
                if(ret != null) {
                    return ret as string;
                }
                return null;
            }
        }

        /// <summary>
        /// A new list is built on every access and is empty when the entry is missing. Each element
        /// must be an IDictionary with string "ID" and "AssetType" values, or the casts throw.
        /// </summary>
        public IList<NewRowSetting> NewRowSettings {
            get {
                IList<NewRowSetting> newRowsParm = new List<NewRowSetting>();
                var ret = this["NewRowSettings"];
                if(ret != null) {
                    foreach(IDictionary settingElement in (IEnumerable)ret) {
                        var id = settingElement["ID"];
                        var assetType = settingElement["AssetType"];
                        newRowsParm.Add(new NewRowSetting((string)id, (string)assetType));
                    }
                }
                return newRowsParm;
            }
        }

        // test to see if the Asset which is about to be given this row is in Edit mode.
        public bool RowIsInEditMode(string[] rowIds) {
            // Entries are comma-joined row ID lists. Row IDs {"a","b"} match only the exact entry
            // "a,b", so order matters.
            var ret = this["RowsInEditMode"];
            if(ret == null) {
                return false;
            }
            var rowsInEditMode = (ArrayList)ret;
            return rowsInEditMode.Contains(string.Join(",", rowIds));
        }

        /// <summary>
        /// Read-only indexer. Every flag and value property above reads its key through it.
        /// </summary>
        public object this[object key] { get { return _parameters[key]; } }
    }
}

/*
 * Builds renderers and controllers for UI entities and wires their dependencies. Components are
 * resolved from the service locator by a naming convention on the entity's Type. They are then
 * filled through setter injection: each marker interface an object implements gets the matching
 * service. Gadget entities bypass this and become gadgets directly, with a render mode that falls
 * back from the entity to the requested mode to the configured one. A single shared instance is
 * exposed through Default.
 */
using System;
using System.Collections;
using ElviRa.Web.Injection;
using ElviRa.Web.Gadgets;
using ElviRa.Web.MetaControllers;
using ElviRa.Web.MetaRender;
using ElviRa.EntityStorage;
using ElviRa.Web.Settings;
using ElviRa.Web.UIMeta;
using ElviRa.Web.Config;
using ElviRa.Web.Filters;
using ElviRa.Web.Models;
using ElviRa.Web.MetaControllers.PredicateControllers;
using ElviRa.Security;
using ElviRa.Web.Visibility;
using ElviRa.Data;
using ElviRa.DocumentStorage;

using ElviRa.ServiceLocator;
using ElviRa.SystemConfig;
using ElviRa.Meta;

using System.Web;

namespace ElviRa.Web.Util {
	public class UIFactory : IUIFactory, IDependencyInjector, IUIFactoryProcessor, IEntityControllerFactory {
		/// <summary>
		/// Read once when the type is first used, from the "Gadget Render Mode" setting with Inline
		/// as fallback, so later setting changes aren't seen.
		/// </summary>
		static readonly RenderMode _renderMode;
		static readonly UIFactory _default;

		static UIFactory() {
			_default = new UIFactory();
			_renderMode = ElviRa.Utility.Configuration.GetEnum<RenderMode>("Gadget Render Mode",
				RenderMode.Inline);
		}

		/// <summary>The default UI factory</summary>
		public static UIFactory Default {
			get { return _default; }
		}

		/// <summary>
		/// Private, so Default is the only instance.
		/// </summary>
		private UIFactory() {}

		/// <summary>
		/// A stub renderer only needs the entity ID; any other renderer is resolved from the
		/// locator. Either way just three services are set here, not the full InjectDependencies
		/// set, and GetController injects the controller separately.
		/// </summary>
		private ElviRa.Web.MetaRender.IRenderer GetRenderer(IEntity obj, bool isStubbed) {
			MetaRender.IRenderer renderer =
				isStubbed ?
				new StubRenderer(obj.ID) :
				GetRendererFromIoC(obj);
			
			var needScriptSite = renderer as INeedScriptSite;
            if (needScriptSite != null)
                needScriptSite.ScriptSite = Locator.Resolve<IScriptSite>();

            var needRequest = renderer as INeedRequest;
            if (needRequest != null)
                needRequest.Request = GetRequest();

            var needUrlResolver = renderer as INeedUrlResolver;		
			if (needUrlResolver != null)		
                needUrlResolver.UrlResolver = Locator.Resolve<IUrlResolver>();

			return renderer;
		}

		/// <summary>
		/// An entity whose Type is "Grid" resolves the component "GridRenderer", with the entity ID
		/// supplied as the string argument for its construction.
		/// </summary>
		private static MetaRender.IRenderer GetRendererFromIoC(IEntity obj) {
			var componentName = obj.Type + "Renderer";
			return Locator.With(typeof(string), obj.ID).Resolve<MetaRender.IRenderer>(componentName);
		}

		/// <summary>
		/// Dependencies are injected before the entity is set, so the setters run while the entity
		/// is still unset.
		/// </summary>
		public IMetaController GetController(IEntity obj) {
			IMetaController controller = GetControllerFromIoC(obj);
			InjectDependencies(controller);
			var needEntity = controller as INeedEntity;
			if(needEntity != null)
				needEntity.Entity = obj;
			return controller;
		}

		private static IMetaController GetControllerFromIoC(IEntity obj) {
			var componentName = obj.Type + "Controller";
			return Locator.Resolve<IMetaController>(componentName);
		}

		/// <summary>
		/// Each check stands alone: an object implementing several marker interfaces receives each
		/// service, and one implementing none, or a null, is left untouched. Services are resolved
		/// anew on every call, and the factory hands itself out for both UI factory and entity
		/// controller factory needs.
		/// </summary>
		public void InjectDependencies(object obj) {
			if (obj is INeedContextManager) ((INeedContextManager) obj).ContextManager = Locator.Resolve<IContextManager>();
			if (obj is INeedAssetSaver) ((INeedAssetSaver) obj).AssetSaver = Locator.Resolve<IServices>();
			if (obj is INeedOperationExecutor) ((INeedOperationExecutor) obj).OperationExecutor = Locator.Resolve<IServices>();
			if (obj is INeedDataRetriever) ((INeedDataRetriever)obj).DataRetriever = Web.Global.ServicesFrontEnd;
			if (obj is INeedEntityControllerFactory) ((INeedEntityControllerFactory) obj).EntityControllerFactory = this;
			if (obj is INeedVisibilityManager) ((INeedVisibilityManager) obj).VisibilityManager = Locator.Resolve<IVisibilityManager>();
			if (obj is INeedLocalizer) ((INeedLocalizer) obj).Localizer = Locator.Resolve<ILocalizer>();
			if (obj is INeedMetaModel) ((INeedMetaModel) obj).MetaModel = Locator.Resolve<IMetaModel>();
			if (obj is INeedPredicateEvaluator) ((INeedPredicateEvaluator) obj).PredicateEvaluator = Locator.Resolve<IPredicateEvaluator>();
			if (obj is INeedSystemEntitySpace) ((INeedSystemEntitySpace) obj).SystemEntitySpace = GetSystemEntitySpace();
			if (obj is INeedUIFactory) ((INeedUIFactory) obj).UIFactory = this;
			if (obj is INeedUserEntitySpace) ((INeedUserEntitySpace)obj).UserEntitySpace = GetUserEntitySpace();
			if (obj is INeedRequestEntitySpace) ((INeedRequestEntitySpace)obj).RequestEntitySpace = GetRequestEntitySpace();
			if(obj is INeedQueryModifierRetriever) ((INeedQueryModifierRetriever)obj).QueryModifierRetriever = Locator.Resolve<IQueryModifierRetriever>();
			if(obj is INeedDataStore) ((INeedDataStore)obj).DataStore = Locator.Resolve<IDataStore>();
			if(obj is INeedSecurityProvider) ((INeedSecurityProvider)obj).SecurityProvider = Locator.Resolve<ISecurityProvider>();
			if(obj is INeedFilterMeta) ((INeedFilterMeta)obj).FilterMeta = Locator.Resolve<IFilterMeta>();
			if(obj is INeedFilterApplicatorRetriever) ((INeedFilterApplicatorRetriever)obj).FilterApplicatorRetriever = Locator.Resolve<IFilterApplicatorRetriever>();
			if(obj is INeedAuthenticator) ((INeedAuthenticator)obj).Authenticator = Locator.Resolve<ElviRa.Security.IAuthenticator>();
			if(obj is INeedScriptSite) ((INeedScriptSite)obj).ScriptSite = Locator.Resolve<IScriptSite>();
			if(obj is INeedEffortTrackingSetting) ((INeedEffortTrackingSetting)obj).EffortTrackingSetting = Locator.Resolve<IEffortTrackingSettingManager>().EffortTrackingSetting;
			if(obj is INeedLoggedInUser) ((INeedLoggedInUser)obj).LoggedInUser = Locator.Resolve<IServices>().LoggedIn;
			if(obj is INeedRequest) ((INeedRequest) obj).Request = GetRequest();
			// EffectiveMode returns its input, so this is the configured mode.
			if(obj is INeedRenderMode) ((INeedRenderMode) obj).RenderMode = EffectiveMode(_renderMode);
			if(obj is INeedSystemConfigReader) ((INeedSystemConfigReader) obj).SystemConfigReader = Locator.Resolve<IConfigReader>();
			if(obj is INeedCapacityLevelManager) ((INeedCapacityLevelManager) obj).CapacityLevelManager = Locator.Resolve<ICapacityLevelManager>();
			if(obj is INeedColumnManager) ((INeedColumnManager) obj).ColumnManager = ElviRa.Web.Global.ColumnManager;
			if(obj is INeedControlManager) ((INeedControlManager) obj).ControlManager = ElviRa.Web.Global.ControlManager;
			if(obj is INeedUpdaterSite) ((INeedUpdaterSite) obj).UpdaterSite = Locator.Resolve<IUpdaterSite>();
			if(obj is INeedUrlResolver) ((INeedUrlResolver) obj).UrlResolver = Locator.Resolve<ElviRa.Web.Models.IUrlResolver>();
			if (obj is INeedMemberRepository) ((INeedMemberRepository) obj).ConfigRepository = Locator.Resolve<IPersonalConfigRepository>();
		}

		/// <summary>
		/// Returns the first Request entity in the request entity space, or null when it holds
		/// none.
		/// </summary>
		private ElviRa.Web.UIMeta.Request GetRequest() {
			var entSpace = GetRequestEntitySpace();
			foreach (ElviRa.Web.UIMeta.Request req in entSpace.Get<ElviRa.Web.UIMeta.Request>()) {
				return req;
			}
			return null;
		}

		private static IEntitySpaceManager GetEntitySpaceManager() {
			return Locator.Resolve<IEntitySpaceManager>();
		}
		
		public IEntitySpace GetSystemEntitySpace() {
			return GetEntitySpaceManager().GetSystemEntitySpace();
		}

		public IEntitySpace GetUserEntitySpace() {
			return GetEntitySpaceManager().GetUserEntitySpace();
		}

		public IEntitySpace GetRequestEntitySpace() {
			return GetEntitySpaceManager().GetRequestEntitySpace();
		}

		/// <summary>Process Entities for the gadget or UI</summary>
		/// <param name="entity">the entity.  This is the definition of the gadget</param>
		/// <param name="process">the processing delegate</param>
		public Web.MetaRender.IRenderer ProcessStub(IEntity entity, ProcessEntityDelegate process) {
			// Requests stub rendering; a gadget's own non-Default mode still wins, and typed
			// gadgets ignore the mode.
			return BuildRenderer(entity, process, RenderMode.Stub);
		}

		public Web.MetaRender.IRenderer ProcessEntity(IEntity entity, ProcessEntityDelegate process) {
			return BuildRenderer(entity, process, RenderMode.Default);
		}

		/// <summary>
		/// Checks run in order: a Gadget entity becomes a gadget by path, a TypedGadget is built
		/// from its parameters, and anything else gets a renderer plus controller. Only that last
		/// path is guarded: any exception there becomes an injected ExceptionGadget returned in
		/// place of the renderer.
		/// </summary>
		private Web.MetaRender.IRenderer BuildRenderer(IEntity entity, ProcessEntityDelegate process, RenderMode renderMode) {
			if (entity is UIMeta.Gadget) {
				var g = (UIMeta.Gadget)entity;
				// For example, a gadget with mode Default passed through ProcessStub gets Stub.
				// Passed through ProcessEntity it stays Default, and CreateGadget then falls back
				// to the configured mode.
				return CreateGadget(g.Path, g.RenderMode.DefaultedTo(renderMode));
			}
			if (entity is TypedGadget)
				return CreateGadget((TypedGadget) entity);
			try {
				return GetRenderer(entity, process, renderMode);
			} catch (Exception e) {
				var gadget = new ExceptionGadget(e);
				InjectDependencies(gadget);
				gadget.Configure(new GadgetParameters());
				return gadget;
			}
		}

		private Web.MetaRender.IRenderer GetRenderer(IEntity entity, ProcessEntityDelegate process, RenderMode renderMode) {
			// Only an explicit Stub request yields a stub renderer here; the configured gadget
			// mode doesn't apply to non-gadget entities.
			MetaRender.IRenderer renderer = GetRenderer(entity, EffectiveMode(renderMode) == RenderMode.Stub);
			
			IMetaController controller = GetController(entity);
			// The delegate sees the renderer and controller before the controller is attached to a
			// reverse-processing renderer.
			if (process != null)
				process(entity, renderer, controller);
			
			if (renderer is IReverseProcessingRenderer)
			{
				var rev = renderer as IReverseProcessingRenderer;
				rev.Controller = controller;	
			}
			return renderer;
		}

		private static MetaRender.IRenderer CreateGadget(TypedGadget gadget) {
			var gp = new GadgetParameters();
			gp["GadgetType"] = gadget.GadgetType;
			// Null parameters count as empty; GadgetType is set before the copied entries.
			foreach (DictionaryEntry de in gadget.Parameters ?? EmptyDictionary.Default)
				gp.Add(de.Key, de.Value);
			return gp.Gadget;
		}

		/// <summary>Process the entity without a processing delegate.</summary>
		public Web.MetaRender.IRenderer ProcessEntity(IEntity entity) {
			return ProcessEntity(entity, null);
		}

		public void ProcessChanges(IEntity entity, IDictionary changes) {
			// The controller must implement IUpdateController, or the cast throws
			// InvalidCastException.
			IMetaController controller = GetController(entity);
			((IUpdateController)controller).Update(changes);
		}

		/// <summary>The ID of the 'customization' object for a specific entity</summary>
		/// <param name="entity">An entity requiring 'Custom' object method invocations</param>
		/// <returns>The ID of the 'Custom' object for this entity.</returns>
		public string EntityCustomizationId(IEntity entity) {
			return GetCustomizationId(entity.ID);
		}

		/// <summary>The canonical ID of the entity with user settings</summary>
		public string UserSettingsId {
			get { return "DefaultUserSettings"; }
		}

		/// <summary>The 'customization' object on the entity with user settings
		/// (cross-reference the <see cref="UserSettingsId"/> to find the entity with user settings).</summary>
		public string UserSettingsCustomizationId {
			get { return GetCustomizationId(UserSettingsId); }
		}

		/// <summary>
		/// For example, "DefaultUserSettings" gives "DefaultUserSettings.Customization".
		/// </summary>
		private static string GetCustomizationId(string id) {
			return id + ".Customization";
		}

		private Gadgets.Gadget CreateGadget(string path, RenderMode rendermode) {
			// Default falls back to the configured mode. In stub mode the gadget is built from the
			// current user's profile settings at the path; otherwise the path alone goes into
			// fresh parameters that produce the gadget.
			if(EffectiveMode(rendermode.DefaultedTo(_renderMode)) == RenderMode.Stub)
				return Gadgets.Gadget.Create(typeof(StubGadget), Global.CurrentUserProfile[path].As<IStubSettings>(), null);
			var gp = new GadgetParameters();
			gp["gadget"] = path;
			return gp.Gadget;
		}

		/// <summary>
		/// Returns the proposed mode unchanged.
		/// </summary>
		private RenderMode EffectiveMode(RenderMode proposedMode) {
			return proposedMode;
		}
	}
}

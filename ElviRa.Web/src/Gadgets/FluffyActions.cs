/*
 * Defines a family of menu actions that each carry a few values and write them as keys of a JSON
 * object through JsonWriter. Every class passes its title and its active and quick flags to the
 * FluffyAction constructor. Each Serialize override calls base.Serialize first and then writes its
 * own keys, so base output always comes before them. Services are taken from Locator either in a
 * constructor (PrintCardAction, MVCPagePopupAction) or inside Serialize (the modal, idea and
 * blocking-issue actions), so the locator must be set up by that point. ModalActionBase writes the
 * fields shared by its modal actions and leaves one target key to its subclasses through
 * SerializeHrefParms. Many optional values are written only when set, so a missing key means the
 * value was null, empty or false.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using ElviRa.ServiceLocator;
using ElviRa.Utility;
using ElviRa.Web.Helpers;

namespace ElviRa.Web.Gadgets {

    /// <summary>
    /// Writes only the gadget id after the base fields. The title comes from the "Link'Refresh"
    /// resource key, and the active and quick flags are fixed at true and false.
    /// </summary>
    public class RefreshGadgetAction : FluffyAction {
        private readonly string _gadgetId;

        public RefreshGadgetAction(string gadgetId, Localization.ILocalizerResolver loc) : base(loc.Resolve("Link'Refresh"), true, false) {
            _gadgetId = gadgetId;
        }

        public override void Serialize(JsonWriter writer) {
            base.Serialize(writer);
            writer.Write("GadgetID", _gadgetId);
        }
    }

    /// <summary>
    /// Holds what is needed to build an export link and writes it together with the context
    /// manager, the filter meta's Context, an icon path and a help text. The title and help text
    /// come from the "Link'ExportNew" resource keys.
    /// </summary>
    public class ExportGridAction : FluffyAction {
        readonly string _path;
        readonly ElviRa.Web.Config.IContextManager _contextManager;
        readonly ElviRa.Web.Filters.IFilterMeta _filterMeta;
        private readonly string _iconPath;
        private readonly string _helpText;

        public ExportGridAction(string path, ElviRa.Web.Config.IContextManager contextManager, Filters.IFilterMeta filterMeta, Localization.ILocalizerResolver loc)
            : base(loc.Resolve("Link'ExportNew"), true, false) {
            _path = path;
            _contextManager = contextManager;
            _filterMeta = filterMeta;
            // The icon path and help text are computed once, in the constructor. Later changes to
            // what PathHelpers or loc would return do not reach this instance's output.
            _iconPath = PathHelpers.ImagePath("svg/exclamation.svg");
            _helpText = loc.Resolve("Link'ExportNew'Description");
        }

        public override void Serialize(JsonWriter writer) {
            base.Serialize(writer);
            // The URL is rebuilt from _path on each Serialize call. The parameters are set in a
            // fixed order: path, type=Excel, subType=OpenXMLFormat. For a path "X", the URL starts
            // from "~/export.v1" and carries path=X together with those two fixed values.
            var v1Url = new V1Url("~/export.v1");
            v1Url.SetParameter("path", _path);
            v1Url.SetParameter("type", "Excel");
            v1Url.SetParameter("subType", "OpenXMLFormat");
            writer.Write("URL", v1Url.ToString());
            // The writer uses the context manager's own JSON form.
            writer.Write("Context", _contextManager);
            // Only the Context member of the filter meta is written, not the object itself. A null
            // _filterMeta throws here.
            writer.Write("FilterMetaContext", _filterMeta.Context);
            writer.Write("iconPath", _iconPath);
            writer.Write("helpText", _helpText);
        }
    }

    /// <summary>
    /// Has the same fields and keys as ExportGridAction, but its title and help text come from the
    /// "Link'Export" resources and its URL uses the HtmlTemplate value. The two outputs therefore
    /// differ only in title, help text and URL.
    /// </summary>
    public class HtmlExportGridAction : FluffyAction {
        readonly string _path;
        readonly ElviRa.Web.Config.IContextManager _contextManager;
        readonly ElviRa.Web.Filters.IFilterMeta _filterMeta;
        private readonly string _iconPath;
        private readonly string _helpText;

        public HtmlExportGridAction(string path, ElviRa.Web.Config.IContextManager contextManager, Filters.IFilterMeta filterMeta, Localization.ILocalizerResolver loc)
            : base(loc.Resolve("Link'Export"), true, false) {
            _path = path;
            _contextManager = contextManager;
            _filterMeta = filterMeta;
            _iconPath = PathHelpers.ImagePath("svg/exclamation.svg");
            _helpText = loc.Resolve("Link'Export'Description");
        }

        public override void Serialize(JsonWriter writer) {
            base.Serialize(writer);
            var v1Url = new V1Url("~/export.v1");
            v1Url.SetParameter("path", _path);
            v1Url.SetParameter("type", "Excel");
            v1Url.SetParameter("subtype", "HtmlTemplate");
            writer.Write("URL", v1Url.ToString());
            // As in ExportGridAction, the context manager object itself is handed to the writer.
            writer.Write("Context", _contextManager);
            writer.Write("FilterMetaContext", _filterMeta.Context);
            writer.Write("iconPath", _iconPath);
            writer.Write("helpText", _helpText);
        }
    }

    /// <summary>
    /// The URL is fixed at construction from the PrintCardSummaryModal action of the PrintCard
    /// controller. Building an instance therefore needs an IUrlHelper registered with Locator.
    /// </summary>
    public class PrintCardAction : FluffyAction {
        private readonly string _url;

        public PrintCardAction(string path, Localization.ILocalizerResolver loc) : base(loc.Resolve("Link'PrintCard"), true, false) {
            // The anonymous object supplies the profile path as the "profilePath" route value that
            // IUrlHelper.Action uses.
            _url = Locator.Resolve<IUrlHelper>().Action("PrintCardSummaryModal", "PrintCard", new { profilePath = path });
        }

        public override void Serialize(JsonWriter writer) {
            base.Serialize(writer);
            writer.Write("URL", _url);
        }
    }

    /// <summary>
    /// Template for modal actions. Serialize writes the base fields, then the subclass's target
    /// key, then PopupTitle if set, then Links, Anchor and Size, and finally Parms if set.
    /// </summary>
    public abstract class ModalActionBase : FluffyAction {
        /// <summary>
        /// Shared with subclasses, which read Parameters and Gadget from it inside
        /// SerializeHrefParms.
        /// </summary>
        protected readonly FloatGadgetActionItemImpl _actionItem;

        protected ModalActionBase(string title, bool active, bool quick, FloatGadgetActionItemImpl actionItem)
            : base(title, active, quick) {
            _actionItem = actionItem;
        }

        public override void Serialize(JsonWriter writer) {
            base.Serialize(writer);

            // Each link is copied into a Hashtable holding Title, KeyCode, Handler and ClassName.
            // The list keeps the order of _actionItem.Links, but the key order inside each
            // Hashtable is not fixed. With no links an empty list is still written, and a null
            // Links throws in the foreach.
            IList links = new ArrayList();
            foreach (var link in _actionItem.Links) {
                IDictionary dictionary = new Hashtable();
                dictionary["Title"] = link.Title;
                dictionary["KeyCode"] = link.KeyCode;
                dictionary["Handler"] = link.Handler;
                dictionary["ClassName"] = link.ClassName;
                links.Add(dictionary);
            }

            // The subclass writes its key at this point, so it appears after the base fields and
            // before PopupTitle.
            SerializeHrefParms(writer);

            // A null or empty title drops the PopupTitle key entirely, instead of writing an empty
            // value.
            if (!string.IsNullOrEmpty(_actionItem.Title)) {
                writer.Write("PopupTitle", _actionItem.Title);
            }

            writer.Write("Links", links);
            // Anchor is written as its ToString text, not as its raw value.
            writer.Write("Anchor", _actionItem.Anchor.ToString());
            writer.Write("Size", _actionItem.Size);
            // Parms is left out when LinkParameters is null. Links, Anchor and Size, by contrast,
            // are always written.
            if (_actionItem.LinkParameters != null) {
                writer.Write("Parms", _actionItem.LinkParameters);
            }
        }

        /// <summary>
        /// Called once per Serialize, after the base fields. Each implementation is expected to
        /// write exactly the key that points to its modal's target.
        /// </summary>
        protected abstract void SerializeHrefParms(JsonWriter writer);
    }

    public class ModalGadgetAction : ModalActionBase {
        public ModalGadgetAction(string title, bool active, bool quick, FloatGadgetActionItemImpl actionItem)
            : base(title, active, quick, actionItem) {
        }

        /// <summary>
        /// The parameters are copied into a new Hashtable so that adding "gadget" does not change
        /// the action item's own dictionary, and a null Parameters is treated as empty. An existing
        /// "gadget" entry is overwritten. For example, Parameters {a: 1} with Gadget "G" passes {a:
        /// 1, gadget: "G"} to GadgetPath.
        /// </summary>
        protected override void SerializeHrefParms(JsonWriter writer) {
            IDictionary parms = new Hashtable(_actionItem.Parameters ?? new Hashtable());
            parms["gadget"] = _actionItem.Gadget;
            // IUrlResolver is resolved on every Serialize call. The path it returns is written
            // under "Gadget".
            writer.Write("Gadget", Locator.Resolve<Models.IUrlResolver>().GadgetPath(parms));
        }
    }

    public class ModalEntityAction : ModalActionBase {

        public ModalEntityAction(string title, bool active, bool quick, FloatGadgetActionItemImpl actionItem)
            : base(title, active, quick, actionItem) {
        }

        /// <summary>
        /// Uses the same copying as ModalGadgetAction, but it sets the parameter key "Entity",
        /// builds the path with EntityPath, and writes it under "Entity".
        /// </summary>
        protected override void SerializeHrefParms(JsonWriter writer) {
            IDictionary parms = new Hashtable(_actionItem.Parameters ?? new Hashtable());
            parms["Entity"] = _actionItem.Gadget;
            writer.Write("Entity", Locator.Resolve<Models.IUrlResolver>().EntityPath(parms));
        }
    }

    /// <summary>
    /// Builds a URL for "~/Default.aspx" from a parameter dictionary, adds the context, and writes
    /// it. The constructors chain downward: (title, parms) passes quick=false, and (title, parms,
    /// quick) passes active=true.
    /// </summary>
    public class ModalPopupAction : FluffyAction {
        private readonly IDictionary _parms;

        public ModalPopupAction(string title, IDictionary parms)
            : this(title, parms, false) {
        }

        public ModalPopupAction(string title, IDictionary parms, bool quick)
            : this(title, parms, true, quick) {
        }

        public ModalPopupAction(string title, IDictionary parms, bool active, bool quick)
            : base(title, active, quick) {
            _parms = parms;
        }

        public override void Serialize(JsonWriter writer) {
            base.Serialize(writer);
            var url = new V1Url("~/Default.aspx");
            // Every key and every value is cast to string. A non-string key or value throws
            // InvalidCastException during Serialize, not during construction, and a null _parms
            // throws as well.
            foreach (string key in _parms.Keys) {
                url.SetParameter(key, (string)_parms[key]);
            }

            // The context is added after all parameters are set, through an IContextManager
            // resolved on each call. Whatever AddContext puts on the URL is part of the written
            // string.
            Locator.Resolve<ElviRa.Web.Config.IContextManager>().AddContext(url);
            writer.Write("URL", url.ToString());
        }
    }

    /// <summary>
    /// Takes a ready-made URL and writes it unchanged, with no context added.
    /// </summary>
    public class ModalPopupAction2 : FluffyAction {
        private readonly string _url;

        public ModalPopupAction2(string title, string url, bool active, bool quick) : base(title, active, quick) {
            _url = url;
        }

        public override void Serialize(JsonWriter writer) {
            base.Serialize(writer);
            writer.Write("URL", _url);
        }
    }

    /// <summary>
    /// The caller's sorted flag becomes the base's active argument, while the quick flag is always
    /// false. The title comes from "Link'Reset Sort".
    /// </summary>
    public class ResetSortAction : FluffyAction {
        private readonly string _gadgetID;

        public ResetSortAction(string gadgetID, bool sorted, Localization.ILocalizerResolver loc)
            : base(loc.Resolve("Link'Reset Sort"), sorted, false) {
            _gadgetID = gadgetID;
        }

        public override void Serialize(JsonWriter writer) {
            base.Serialize(writer);
            writer.Write("GadgetID", _gadgetID);
        }
    }

    /// <summary>
    /// Has the same output shape as ResetSortAction, but it always passes active=true and takes its
    /// title from the "CustomizeLink'Reset Defaults" resource.
    /// </summary>
    public class CustomizeResetAction : FluffyAction {
        private readonly string _gadgetID;

        public CustomizeResetAction(string gadgetID, Localization.ILocalizerResolver loc)
            : base(loc.Resolve("CustomizeLink'Reset Defaults"), true, false) {

            _gadgetID = gadgetID;
        }

        public override void Serialize(JsonWriter writer) {
            base.Serialize(writer);
            writer.Write("GadgetID", _gadgetID);
        }
    }

    /// <summary>
    /// Keeps a reference to the post dictionary, not a copy. Changes made to that dictionary before
    /// Serialize show up in the written "Post" value.
    /// </summary>
    public class MorePopupAction : FluffyAction {
        private readonly string _url;
        private readonly IDictionary _post;

        public MorePopupAction(string title, bool active, bool quick, string url, IDictionary post)
            : base(title, active, quick) {
            _url = url;
            _post = post;
        }

        public override void Serialize(JsonWriter writer) {
            base.Serialize(writer);
            writer.Write("URL", _url);
            writer.Write("Post", _post);
        }
    }

    /// <summary>
    /// GadgetID, Action and Oid are always written. FinalScript, Settings and Parameters are
    /// written only when non-empty.
    /// </summary>
    public class ExecuteOperationAction : FluffyAction {
        readonly string _gadgetID;
        readonly string _action;
        readonly Oid _oid;
        readonly string _finalscript;
        readonly string _settings;
        readonly string _parameters;

        public ExecuteOperationAction(string name, bool active, bool quick, string gadgetID, string action, Oid oid, string finalscript, string settings, string parameters)
            : base(name, active, quick) {

            _gadgetID = gadgetID;
            _action = action;
            _oid = oid;
            _finalscript = finalscript;
            _settings = settings;
            _parameters = parameters;
        }

        public override void Serialize(JsonWriter writer) {
            base.Serialize(writer);
            writer.Write("GadgetID", _gadgetID);
            writer.Write("Action", _action);
            // The oid is written as its Token, so _oid must not be null.
            writer.Write("Oid", _oid.Token);
            // A null and an empty string are treated the same way here: both leave the key out.
            if (!string.IsNullOrEmpty(_finalscript)) {
                writer.Write("FinalScript", _finalscript);
            }
            if (!string.IsNullOrEmpty(_settings)) {
                writer.Write("Settings", _settings);
            }
            if (!string.IsNullOrEmpty(_parameters)) {
                writer.Write("Parameters", _parameters);
            }
        }
    }

    /// <summary>
    /// GadgetID, Target, Oid, AttributeDefinition and PostAction are always written, even when
    /// null. Only ValueTransformType is left out when null or empty.
    /// </summary>
    public class AssignRelationAction : FluffyAction {
        readonly string _gadgetId;
        readonly string _target;
        readonly Oid _oid;
        readonly string _attributeDefinition;
        readonly string _postAction;
        readonly string _valueTransformType;

        public AssignRelationAction(string name, bool active, bool quick, string gadgetID, string target, Oid oid, string attributedefinition, string postaction, string valueTransformType)
            : base(name, active, quick) {

            _gadgetId = gadgetID;
            _target = target;
            _oid = oid;
            _attributeDefinition = attributedefinition;
            _postAction = postaction;
            _valueTransformType = valueTransformType;
        }

        public override void Serialize(JsonWriter writer) {
            base.Serialize(writer);
            writer.Write("GadgetID", _gadgetId);
            writer.Write("Target", _target);
            writer.Write("Oid", _oid.Token);
            writer.Write("AttributeDefinition", _attributeDefinition);
            writer.Write("PostAction", _postAction);
            if(!string.IsNullOrEmpty(_valueTransformType)) {
                writer.Write("ValueTransformType", _valueTransformType);
            }
        }
    }

    /// <summary>
    /// Writes two oid collections as token sequences, along with a gadget id, an attribute
    /// definition and a post action.
    /// </summary>
    public class MultiAssignRelationAction : FluffyAction {
        readonly string _gadgetId;
        readonly OidCollection _targets;
        readonly OidCollection _sources;
        readonly string _attributeDefinition;
        readonly string _postAction;

        public MultiAssignRelationAction (string name, bool active, bool quick, string gadgetId, OidCollection targets, OidCollection sources, string attributeDefinition, string postAction)
            : base(name, active, quick) {

            _gadgetId = gadgetId;
            _targets = targets;
            _sources = sources;
            _attributeDefinition = attributeDefinition;
            _postAction = postAction;
        }

        public override void Serialize(JsonWriter writer) {
            base.Serialize(writer);
            writer.Write("GadgetID", _gadgetId);
            // The writer sees plain sequences of token strings, one per oid, in
            // collection order. Both collections must not be null.
            writer.Write("Targets", from Oid target in _targets select target.Token);
            writer.Write("Sources", from Oid source in _sources select source.Token);
            // Here the attribute definition is written under the key "AttributeName", whereas
            // AssignRelationAction writes it under "AttributeDefinition".
            writer.Write("AttributeName", _attributeDefinition);
            writer.Write("PostAction", _postAction);
        }
    }

    /// <summary>
    /// Writes the given URL unchanged under "URL".
    /// </summary>
    public class WindowGetAction : FluffyAction {
        readonly string _url;

        public WindowGetAction(string name, bool active, bool quick, string url)
            : base(name, active, quick) {
            _url = url;
        }

        public override void Serialize(JsonWriter writer) {
            base.Serialize(writer);
            writer.Write("URL", _url);
        }
    }

    /// <summary>
    /// Adds no fields and overrides nothing. It differs from WindowGetAction only by its type.
    /// </summary>
    public class ExportMPXAction : WindowGetAction {
        public ExportMPXAction(string name, bool active, bool quick, string url) : base(name, active, quick, url) {}
    }

    /// <summary>
    /// Writes the target, an HTML string passed through as given, and the oid's Token. A null oid
    /// throws during Serialize.
    /// </summary>
    public class PopupSelectAction : FluffyAction {
        readonly string _target;
        readonly string _html;
        readonly Oid _oid;

        public PopupSelectAction(string name, bool active, bool quick, string target, string html, Oid oid)
            : base(name, active, quick) {

            _target = target;
            _html = html;
            _oid = oid;
        }

        public override void Serialize(JsonWriter writer) {
            base.Serialize(writer);
            writer.Write("Target", _target);
            writer.Write("HTML", _html);
            writer.Write("Oid", _oid.Token);
        }
    }

    public class MultiSelectPopupAction : FluffyAction {
        readonly string _url;

        public MultiSelectPopupAction(string name, bool active, bool quick, string url)
            : base(name, active, quick) {
            _url = url;
        }

        public override void Serialize(JsonWriter writer) {
            base.Serialize(writer);
            writer.Write("URL", _url);
        }
    }

    /// <summary>
    /// Writes the mode string as given, with no check of its value.
    /// </summary>
    public class SelectRowAction : FluffyAction {
        private readonly string _mode;

        public SelectRowAction(string mode, string title, bool active, bool quick)
            : base(title, active, quick) {
            _mode = mode;
        }

        public override void Serialize(JsonWriter writer) {
            base.Serialize(writer);
            writer.Write("Mode", _mode);
        }
    }

    /// <summary>
    /// Writes the control string under "Control" as given.
    /// </summary>
    public class ReportPopupAction : FluffyAction {
        private readonly string _control;

        public ReportPopupAction(string title, string control, bool active, bool quick) : base(title, active, quick) {
            _control = control;
        }

        public override void Serialize(JsonWriter writer) {
            base.Serialize(writer);
            writer.Write("Control", _control);
        }
    }

    /// <summary>
    /// Its URL is computed from the action name, controller name and route values at Serialize
    /// time, using an IUrlHelper resolved once in the constructor. Changes to the route-value
    /// dictionary before Serialize are therefore reflected in the URL.
    /// </summary>
    public class MVCPagePopupAction : FluffyAction {
        private readonly string _controllerName;
        private readonly string _popupTitle;
        private readonly string _actionName;
        private readonly IUrlHelper _urlHelper;
        private readonly IDictionary<string, object> _actionParameters;
        private readonly bool _locked;
        private readonly string _cssClass;
        private readonly bool _hasTitle;
        private readonly bool _hideCloseBtn;
        private readonly string _trackingid;

        /// <summary>
        /// trackingid defaults to an empty string, and it is written even when empty.
        /// </summary>
        public MVCPagePopupAction(string actionName, string controllerName, IDictionary<string, object> actionParameters, string menuItemTitle, bool active, bool quick, string popupTitle, bool locked, string cssClass, bool hasTitle, bool hideCloseBtn, string trackingid = "") : base(menuItemTitle, active, quick) {
            _controllerName = controllerName;
            _popupTitle = popupTitle;
            _locked = locked;
            _cssClass = cssClass;
            _hasTitle = hasTitle;
            _hideCloseBtn = hideCloseBtn;
            _actionParameters = actionParameters;
            _actionName = actionName;
            _urlHelper = Locator.Resolve<IUrlHelper>();
            _hasTitle = hasTitle;
            _hideCloseBtn = hideCloseBtn;
            _trackingid = trackingid;
        }

        public override void Serialize(JsonWriter writer) {
            base.Serialize(writer);
            // Written under the key "Url", unlike the "URL" key used by most actions here. Every
            // other field of this action is written unconditionally after it.
            writer.Write("Url", _urlHelper.Action(_actionName, _controllerName, _actionParameters));
            writer.Write("PopupTitle", _popupTitle);
            writer.Write("Locked", _locked);
            writer.Write("CssClass", _cssClass);
            writer.Write("HasTitle", _hasTitle);
            writer.Write("trackingid", _trackingid);
            writer.Write("HideCloseBtn", _hideCloseBtn);
        }
    }

    /// <summary>
    /// Always passes active=false to the base and writes nothing beyond the base fields.
    /// </summary>
    public class DisabledAction : FluffyAction {

        public DisabledAction(string title, bool quick) : base(title, false, quick) {
        }
    }

    /// <summary>
    /// Writes the URL and the context string. Its output keys are the same as
    /// QuickAddPopupAction's, so the two differ only by type.
    /// </summary>
    public class QuickAddLightboxAction : FluffyAction {
        readonly string _url;
        readonly string _context;

        public QuickAddLightboxAction(string title, bool active, bool quick, string url, string context) : base(title, active, quick) {
            _url = url;
            _context = context;
        }

        public override void Serialize(JsonWriter writer) {
            base.Serialize(writer);
            writer.Write("URL", _url);
            writer.Write("Context", _context);
        }
    }

    public class QuickAddPopupAction : FluffyAction {
        readonly string _url;
        readonly string _context;

        public QuickAddPopupAction(string title, bool active, bool quick, string url, string context)
            : base(title, active, quick) {
            _url = url;
            _context = context;
        }

        public override void Serialize(JsonWriter writer) {
            base.Serialize(writer);
            writer.Write("URL", _url);
            writer.Write("Context", _context);
        }
    }

    /// <summary>
    /// The four-argument constructor passes null as the generator operation.
    /// </summary>
    public class QuickAddGridAction : FluffyAction {
        private readonly string _assetType;
        private readonly string _generatorOperation;

        public QuickAddGridAction(string title, bool active, bool quick, string assetType)
            : this(title, active, quick, assetType, null) {
        }

        public QuickAddGridAction(string title, bool active, bool quick, string assetType, string generatorOperation)
            : base(title, active, quick) {
            _assetType = assetType;
            _generatorOperation = generatorOperation;
        }

        public override void Serialize(JsonWriter writer) {
            base.Serialize(writer);
            writer.Write("AssetType", _assetType);
            // Only null leaves the key out; an empty string is still written. Most optional fields
            // elsewhere in this code use IsNullOrEmpty instead.
            if (_generatorOperation != null) {
                writer.Write("GeneratorOperation", _generatorOperation);
            }
        }
    }

    /// <summary>
    /// Adds no fields and writes nothing beyond the base output.
    /// </summary>
    public class ShowTaskTestCopyGridAction : FluffyAction {

        public ShowTaskTestCopyGridAction(string title, bool active, bool quick)
            : base(title, active, quick) {
        }
    }

    public class NotLegacyPopupSelectAction : FluffyAction {
        private readonly Oid _oid;

        public NotLegacyPopupSelectAction(string title, bool active, bool quick, Oid oid) : base(title, active, quick) {
            _oid = oid;
        }

        public override void Serialize(JsonWriter writer) {
            base.Serialize(writer);
            // The oid is written with ToString, whereas the other actions here use its Token.
            writer.Write("Oid", _oid.ToString());
        }
    }

    /// <summary>
    /// Always passes quick=false to the base.
    /// </summary>
    public class CapacityPlanAddTeamMemberAction : FluffyAction {
        private readonly string _teamId;
        private readonly string _memberId;
        private readonly string _gadgetId;
        private readonly string _rowUniqueKey;
        private readonly bool _autoExpand;

        public CapacityPlanAddTeamMemberAction(string title, bool active, string teamId, string memberId,
            string gadgetId, string rowUniqueKey, bool autoExpand)
            : base(title, active, false) {
            _teamId = teamId;
            _memberId = memberId;
            _gadgetId = gadgetId;
            _rowUniqueKey = rowUniqueKey;
            _autoExpand = autoExpand;
        }

        public override void Serialize(JsonWriter writer) {
            base.Serialize(writer);
            writer.Write("Team", _teamId);
            writer.Write("Member", _memberId);
            writer.Write("Gadget", _gadgetId);
            writer.Write("RowUniqueKey", _rowUniqueKey);
            // AutoExpand is written only when true, so a missing key stands for false.
            if (_autoExpand) {
                writer.Write("AutoExpand", _autoExpand);
            }
        }
    }

    /// <summary>
    /// Always passes quick=true to the base and writes the team, member and gadget ids
    /// unconditionally.
    /// </summary>
    public class CapacityPlanRemoveTeamMemberAction : FluffyAction {
        private readonly string _teamId;
        private readonly string _memberId;
        private readonly string _gadgetId;

        public CapacityPlanRemoveTeamMemberAction(string title, bool active, string teamId, string memberId,
            string gadgetId)
            : base(title, active, true) {
            _teamId = teamId;
            _memberId = memberId;
            _gadgetId = gadgetId;
        }

        public override void Serialize(JsonWriter writer) {
            base.Serialize(writer);
            writer.Write("Team", _teamId);
            writer.Write("Member", _memberId);
            writer.Write("Gadget", _gadgetId);
        }
    }

    public class RunJavaScriptAction : FluffyAction {
        private readonly string _javaScriptCode;

        /// <summary>
        /// This shorter constructor fixes active at true and quick at false. The code string is
        /// written unchanged in either case.
        /// </summary>
        public RunJavaScriptAction(string title, string javaScriptCode)
            : base(title, true, false) {
            _javaScriptCode = javaScriptCode;
        }

        public RunJavaScriptAction(string title, bool active, bool quick, string javaScriptCode)
            : base(title, active, quick) {
            _javaScriptCode = javaScriptCode;
        }

        public override void Serialize(JsonWriter writer) {
            base.Serialize(writer);
            writer.Write("Code", _javaScriptCode);
        }
    }

    /// <summary>
    /// Writes the given URL under "URL" unchanged.
    /// </summary>
    public class EditAssetAction : FluffyAction {
        private readonly string _url;

        public EditAssetAction(string title, bool active, bool quick, string url) : base(title, active, quick) {
            _url = url;
        }

        public override void Serialize(JsonWriter writer) {
            base.Serialize(writer);
            writer.Write("URL", _url);
        }
    }

    /// <summary>
    /// Writes the asset oid's Token. It has the same shape as UnsubscribeFromAssetAction, and the
    /// two differ only by type.
    /// </summary>
    public class SubscribeToAssetAction : FluffyAction {
        Oid _assetOid;

        public SubscribeToAssetAction(string title, bool active, bool quick, Oid assetOid) : base(title, active, quick) {
            _assetOid = assetOid;
        }

        public override void Serialize(JsonWriter writer) {
            base.Serialize(writer);
            writer.Write("Oid", _assetOid.Token);
        }
    }

    public class UnsubscribeFromAssetAction : FluffyAction {
        Oid _assetOid;

        public UnsubscribeFromAssetAction(string title, bool active, bool quick, Oid assetOid) : base(title, active, quick) {
            _assetOid = assetOid;
        }

        public override void Serialize(JsonWriter writer) {
            base.Serialize(writer);
            writer.Write("Oid", _assetOid.Token);
        }
    }

    /// <summary>
    /// Writes the row id after the base fields. The four row subclasses below add nothing, so they
    /// differ only by type.
    /// </summary>
    public class RowActionBase : FluffyAction {
        private readonly string _rowID;

        public RowActionBase(string title, bool active, bool quick, string rowID) : base(title, active, quick) {
            _rowID = rowID;
        }

        public override void Serialize(JsonWriter writer) {
            base.Serialize(writer);
            writer.Write("RowID", _rowID);
        }
    }

    public class SaveEditableRowAction : RowActionBase {
        public SaveEditableRowAction(string title, bool active, bool quick, string rowID) : base(title, active, quick, rowID) {
        }
    }

    public class CancelEditableRowAction : RowActionBase {
        public CancelEditableRowAction(string title, bool active, bool quick, string rowID) : base(title, active, quick, rowID) {
        }
    }

    /// <summary>
    /// Writes the gadget id and the add URL as given, with no checks.
    /// </summary>
    public class InlineAddAction : FluffyAction {
        readonly string _gadgetID;
        readonly string _addURL;

        public InlineAddAction(string title, bool active, bool quick, string gadgetID, string addURL)
            : base(title, active, quick) {
            _gadgetID = gadgetID;
            _addURL = addURL;
        }

        public override void Serialize(JsonWriter writer) {
            base.Serialize(writer);
            writer.Write("GadgetID", _gadgetID);
            writer.Write("AddURL", _addURL);
        }
    }

    public class SaveNewAssetRowAction : RowActionBase {
        public SaveNewAssetRowAction(string title, bool active, bool quick, string rowID) : base(title, active, quick, rowID) {
        }
    }

    public class CancelNewAssetRowAction : RowActionBase {
        public CancelNewAssetRowAction(string title, bool active, bool quick, string rowID) : base(title, active, quick, rowID) {
        }
    }

    public class MakeIdeasAdminAction : FluffyAction {
        private readonly Oid _memberOid;

        public MakeIdeasAdminAction(string title, bool active, bool quick, Oid memberOid)
            : base(title, active, quick) {
            _memberOid = memberOid;
        }

        public override void Serialize(JsonWriter writer) {
            base.Serialize(writer);
            // The URL for the LinkAccountDialog action of the IdeaForumSecurity controller is
            // resolved on every Serialize call.
            writer.Write("Url", Locator.Resolve<IUrlHelper>().Action("LinkAccountDialog", "IdeaForumSecurity"));
            // The token is taken from the oid's Momentless form, not from the oid as stored.
            writer.Write("MemberOid", _memberOid.Momentless.Token);
        }
    }

    public class RemoveIdeasAdminAction : FluffyAction {
        private readonly Oid _memberOid;

        public RemoveIdeasAdminAction(string title, bool active, bool quick, Oid memberOid)
            : base(title, active, quick) {
            _memberOid = memberOid;
        }

        public override void Serialize(JsonWriter writer) {
            base.Serialize(writer);
            // Resolves the RemoveIdeasAdmin URL on each call. The member oid is written the same
            // way as in MakeIdeasAdminAction.
            writer.Write("Url", Locator.Resolve<IUrlHelper>().Action("RemoveIdeasAdmin", "IdeaForumSecurity"));
            writer.Write("MemberOid", _memberOid.Momentless.Token);
        }
    }

    public class EditIdeaCategoryAction : FluffyAction {
        private readonly Oid _ideaOid;

        public EditIdeaCategoryAction(string title, bool active, bool quick, Oid ideaOid)
            : base(title, active, quick) {
            _ideaOid = ideaOid;
        }

        public override void Serialize(JsonWriter writer) {
            base.Serialize(writer);
            // Resolves the URL of the Idea controller's EditCategory action on each call, and
            // writes the idea oid's Momentless token.
            writer.Write("Url", Locator.Resolve<IUrlHelper>().Action("EditCategory", "Idea"));
            writer.Write("IdeaOid", _ideaOid.Momentless.Token);
        }
    }

    public class BlockWithExistingIssueAction : FluffyAction {
        private readonly Oid _oid;
        private readonly string _gadgetId;

        public BlockWithExistingIssueAction(string title, bool active, bool quick, Oid oid, string gadgetID) : base(title, active, quick) {
            _oid = oid;
            _gadgetId = gadgetID;
        }

        public override void Serialize(JsonWriter writer) {
            base.Serialize(writer);
            // The dialog title is localized on every Serialize call through a Locator-resolved
            // ILocalizerResolver, not taken from the constructor.
            writer.Write("DialogTitle", Locator.Resolve<Localization.ILocalizerResolver>().Resolve("Tooltip'BlockingIssues"));
            // The oid token goes into the URL as the "oidToken" route value. It is also written
            // separately under "Oid".
            writer.Write("Url", Locator.Resolve<IUrlHelper>().Action("AssignableIssues", "BlockingIssue", new { oidToken = _oid.Token }));
            writer.Write("Oid", _oid.Token);
            writer.Write("GadgetId", _gadgetId);
        }
    }
}

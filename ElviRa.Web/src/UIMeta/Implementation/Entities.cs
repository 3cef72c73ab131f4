/*
 * Implements the web layer's UI metadata entities as in-memory classes. Each sealed class derives
 * from EntityImpl<T> for its interface, passes its id and repository to the base constructor, and
 * is tagged with ImplementsEntity naming the interface it implements. Scalar properties share one
 * pattern: the setter returns early when the new value equals the stored one under ==, and
 * otherwise stores it and calls AnnounceChanged. A real change therefore raises one notification,
 * and a repeated assignment raises none. Collection properties are getter-only and backed by
 * vectors built once in the constructor, so callers edit their contents rather than replace them.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using ElviRa.EntityStorage;
using ElviRa.EntityStorage.Impl;


namespace ElviRa.Web.UIMeta.Implementation {
  /// <summary>
  /// Holds a single attribute definition reference and nothing else besides the identity and
  /// repository link kept by EntityImpl.
  /// </summary>
  [ImplementsEntity(typeof(SubscriptionFilterTerm))]
  internal sealed class SubscriptionFilterTermImpl : EntityImpl<SubscriptionFilterTerm>, SubscriptionFilterTerm, ISubscriptionFilterTerm {
    public SubscriptionFilterTermImpl(String id, IEntityRepository repository) : base(id, repository) {
    }
    /// <summary>
    /// IAttributeDefinition is an interface type, so the == check in the setter compares
    /// references. Assigning a different object that describes the same attribute still counts as a
    /// change and announces it, while reassigning the same instance does nothing.
    /// </summary>
    public IAttributeDefinition AttributeDefinition {
      get {
        return _AttributeDefinition;
      }
      set {
        if(value == _AttributeDefinition) { return; }
        _AttributeDefinition = value;
        AnnounceChanged();
      }
    }
    private IAttributeDefinition _AttributeDefinition;
  }

  /// <summary>
  /// Pairs a Query with an attribute definition, and each of the two has its own setter. Setting
  /// both in a row announces twice if both values differ.
  /// </summary>
  [ImplementsEntity(typeof(DropdownFilterTerm))]
  internal sealed class DropdownFilterTermImpl : EntityImpl<DropdownFilterTerm>, DropdownFilterTerm, IDropdownFilterTerm {
    public DropdownFilterTermImpl(String id, IEntityRepository repository) : base(id, repository) {
    }
    public Query Query {
      get {
        return _Query;
      }
      set {
        // Whether this comparison is by reference or by value depends on how Query defines ==.
        // Assigning null to a freshly constructed entity returns here without announcing, because
        // the field also starts as null.
        if(value == _Query) { return; }
        _Query = value;
        AnnounceChanged();
      }
    }
    public IAttributeDefinition AttributeDefinition {
      get {
        return _AttributeDefinition;
      }
      set {
        if(value == _AttributeDefinition) { return; }
        _AttributeDefinition = value;
        AnnounceChanged();
      }
    }
    private Query _Query;
    private IAttributeDefinition _AttributeDefinition;
  }

  /// <summary>
  /// An entity with no properties of its own: only the id and repository passed to the base
  /// identify it. The Configure classes that follow have the same shape and differ only in the
  /// entity interface named in their attribute.
  /// </summary>
  [ImplementsEntity(typeof(ConfigureSMTP))]
  internal sealed class ConfigureSMTPImpl : EntityImpl<ConfigureSMTP>, ConfigureSMTP, IConfigureSMTP {
    public ConfigureSMTPImpl(String id, IEntityRepository repository) : base(id, repository) {
    }
  }

  [ImplementsEntity(typeof(ConfigureInnovations))]
  internal sealed class ConfigureInnovationsImpl : EntityImpl<ConfigureInnovations>, ConfigureInnovations, IConfigureInnovations {
    public ConfigureInnovationsImpl(String id, IEntityRepository repository) : base(id, repository) {
    }
  }

  [ImplementsEntity(typeof(ConfigureIdeasSiteDesign))]
  internal sealed class ConfigureIdeasSiteDesignImpl : EntityImpl<ConfigureIdeasSiteDesign>, ConfigureIdeasSiteDesign, IConfigureIdeasSiteDesign {
    public ConfigureIdeasSiteDesignImpl(String id, IEntityRepository repository) : base(id, repository) {
    }
  }

  /// <summary>
  /// Same empty shape as the other Configure entities. Any data it carries must come from
  /// EntityImpl or the interface, not from fields declared here.
  /// </summary>
  [ImplementsEntity(typeof(ConfigureIdeasSmtpConfig))]
  internal sealed class ConfigureIdeasSmtpConfigImpl : EntityImpl<ConfigureIdeasSmtpConfig>, ConfigureIdeasSmtpConfig, IConfigureIdeasSmtpConfig {
    public ConfigureIdeasSmtpConfigImpl(String id, IEntityRepository repository) : base(id, repository) {
    }
  }

  [ImplementsEntity(typeof(ConfigureIdeasSiteDesignHeader))]
  internal sealed class ConfigureIdeasSiteDesignHeaderImpl : EntityImpl<ConfigureIdeasSiteDesignHeader>, ConfigureIdeasSiteDesignHeader, IConfigureIdeasSiteDesignHeader {
    public ConfigureIdeasSiteDesignHeaderImpl(String id, IEntityRepository repository) : base(id, repository) {
    }
  }

  [ImplementsEntity(typeof(ConfigureIdeasSiteDesignFooter))]
  internal sealed class ConfigureIdeasSiteDesignFooterImpl : EntityImpl<ConfigureIdeasSiteDesignFooter>, ConfigureIdeasSiteDesignFooter, IConfigureIdeasSiteDesignFooter {
    public ConfigureIdeasSiteDesignFooterImpl(String id, IEntityRepository repository) : base(id, repository) {
    }
  }

  [ImplementsEntity(typeof(ConfigureIdeasConfirmationEmail))]
  internal sealed class ConfigureIdeasConfirmationEmailImpl : EntityImpl<ConfigureIdeasConfirmationEmail>, ConfigureIdeasConfirmationEmail, IConfigureIdeasConfirmationEmail {
    public ConfigureIdeasConfirmationEmailImpl(String id, IEntityRepository repository) : base(id, repository) {
    }
  }

  [ImplementsEntity(typeof(ConfigureIdeasForgotPasswordEmail))]
  internal sealed class ConfigureIdeasForgotPasswordEmailImpl : EntityImpl<ConfigureIdeasForgotPasswordEmail>, ConfigureIdeasForgotPasswordEmail, IConfigureIdeasForgotPasswordEmail {
    public ConfigureIdeasForgotPasswordEmailImpl(String id, IEntityRepository repository) : base(id, repository) {
    }
  }

  /// <summary>
  /// Another property-less entity. Adding a property here means repeating the compare, store and
  /// AnnounceChanged setter pattern used throughout this namespace.
  /// </summary>
  [ImplementsEntity(typeof(ConfigureIdeasSecurity))]
  internal sealed class ConfigureIdeasSecurityImpl : EntityImpl<ConfigureIdeasSecurity>, ConfigureIdeasSecurity, IConfigureIdeasSecurity {
    public ConfigureIdeasSecurityImpl(String id, IEntityRepository repository) : base(id, repository) {
    }
  }

  /// <summary>
  /// A page entity with a title, a list of arbitrary child entities, a list of links and a list of
  /// strings.
  /// </summary>
  [ImplementsEntity(typeof(FloatEntityPage))]
  internal sealed class FloatEntityPageImpl : EntityImpl<FloatEntityPage>, FloatEntityPage, IFloatEntityPage {
    /// <summary>
    /// All three vectors are created before any caller can reach the getters, so Contents, Links
    /// and Uses are never null on a constructed object. The entity vectors receive this as their
    /// owner; the string vector receives only the repository.
    /// </summary>
    public FloatEntityPageImpl(String id, IEntityRepository repository) : base(id, repository) { _Contents = new ContentsVector(this, repository); _Links = new LinksVector(this, repository); _Uses = new ValueVector<String>(repository); }
    public String Title {
      get {
        return _Title;
      }
      set {
        // String == compares characters, not references. Setting Title to a new string equal to
        // the current one, for example "Home" again, returns here without calling AnnounceChanged.
        if(value == _Title) { return; }
        _Title = value;
        AnnounceChanged();
      }
    }
    /// <summary>
    /// There is no setter, so the list itself cannot be swapped. Items are added to or removed from
    /// the returned vector, and whatever notification follows is up to EntityVector.
    /// </summary>
    public Vector<IEntity> Contents {
      get {
        return _Contents;
      }
    }
    public Vector<FloatingGadgetLink> Links {
      get {
        return _Links;
      }
    }
    /// <summary>
    /// Uses is exposed as a Vector&lt;String&gt; but backed by a ValueVector. Unlike the entity
    /// vectors, it is given no owning entity.
    /// </summary>
    public Vector<String> Uses {
      get {
        return _Uses;
      }
    }
    private String _Title;
    readonly ContentsVector _Contents;
    readonly LinksVector _Links;
    ValueVector<String> _Uses;
    /// <summary>
    /// Connect and Disconnect are overridden with empty bodies, so whenever EntityVector invokes
    /// them for an item, nothing is done to that item here.
    /// </summary>
    private sealed class ContentsVector : EntityVector<FloatEntityPage, IEntity> {
      public ContentsVector(FloatEntityPage thisEntity, IEntityRepository repository) : base(thisEntity, repository) {}
      protected override void Connect(IEntity value) {
      }
      protected override void Disconnect(IEntity value) {
      }
    }
    /// <summary>
    /// Same empty-hook arrangement as ContentsVector, but typed to FloatingGadgetLink, so only
    /// links can be stored in Links.
    /// </summary>
    private sealed class LinksVector : EntityVector<FloatEntityPage, FloatingGadgetLink> {
      public LinksVector(FloatEntityPage thisEntity, IEntityRepository repository) : base(thisEntity, repository) {}
      protected override void Connect(FloatingGadgetLink value) {
      }
      protected override void Disconnect(FloatingGadgetLink value) {
      }
    }
  }

  /// <summary>
  /// Property-less entity like the Configure classes above, with only identity and repository.
  /// </summary>
  [ImplementsEntity(typeof(ConfigureQuickActions))]
  internal sealed class ConfigureQuickActionsImpl : EntityImpl<ConfigureQuickActions>, ConfigureQuickActions, IConfigureQuickActions {
    public ConfigureQuickActionsImpl(String id, IEntityRepository repository) : base(id, repository) {
    }
  }

  /// <summary>
  /// Wraps a single Contents vector of arbitrary entities. It is built in the constructor and
  /// exposed read-only, exactly as on FloatEntityPageImpl.
  /// </summary>
  [ImplementsEntity(typeof(MultiValueRepeater))]
  internal sealed class MultiValueRepeaterImpl : EntityImpl<MultiValueRepeater>, MultiValueRepeater, IMultiValueRepeater {
    public MultiValueRepeaterImpl(String id, IEntityRepository repository) : base(id, repository) { _Contents = new ContentsVector(this, repository); }
    public Vector<IEntity> Contents {
      get {
        return _Contents;
      }
    }
    readonly ContentsVector _Contents;
    /// <summary>
    /// Its hooks are empty as well, so entities placed in Contents receive no extra handling from
    /// this class.
    /// </summary>
    private sealed class ContentsVector : EntityVector<MultiValueRepeater, IEntity> {
      public ContentsVector(MultiValueRepeater thisEntity, IEntityRepository repository) : base(thisEntity, repository) {}
      protected override void Connect(IEntity value) {
      }
      protected override void Disconnect(IEntity value) {
      }
    }
  }

  /// <summary>
  /// An action item defined by an asset type and a title, with two predicates and a list of
  /// precedent action items.
  /// </summary>
  [ImplementsEntity(typeof(QuickAddActionItem))]
  internal sealed class QuickAddActionItemImpl : EntityImpl<QuickAddActionItem>, QuickAddActionItem, IQuickAddActionItem {
    /// <summary>
    /// PrecedentsVector takes an ActionItem owner, and this compiles only because the class is
    /// assignable to ActionItem through its entity interface.
    /// </summary>
    public QuickAddActionItemImpl(String id, IEntityRepository repository) : base(id, repository) { _Precedents = new PrecedentsVector(this, repository); }
    public String AssetType {
      get {
        return _AssetType;
      }
      set {
        if(value == _AssetType) { return; }
        _AssetType = value;
        AnnounceChanged();
      }
    }
    public String Title {
      get {
        return _Title;
      }
      set {
        if(value == _Title) { return; }
        _Title = value;
        AnnounceChanged();
      }
    }
    /// <summary>
    /// ActiveIf and VisibleIf are stored and announced independently; nothing here combines or
    /// evaluates them.
    /// </summary>
    public Predicate ActiveIf {
      get {
        return _ActiveIf;
      }
      set {
        if(value == _ActiveIf) { return; }
        _ActiveIf = value;
        AnnounceChanged();
      }
    }
    /// <summary>
    /// Precedents holds other ActionItem entities. Because the hooks below are empty, adding one
    /// does not alter the added item from this side.
    /// </summary>
    public Vector<ActionItem> Precedents {
      get {
        return _Precedents;
      }
    }
    public Predicate VisibleIf {
      get {
        return _VisibleIf;
      }
      set {
        if(value == _VisibleIf) { return; }
        _VisibleIf = value;
        AnnounceChanged();
      }
    }
    private String _AssetType;
    private String _Title;
    private Predicate _ActiveIf;
    readonly PrecedentsVector _Precedents;
    private Predicate _VisibleIf;
    /// <summary>
    /// Both type arguments are ActionItem: the first is the owner passed in by the constructor, and
    /// the second is the element type of the list.
    /// </summary>
    private sealed class PrecedentsVector : EntityVector<ActionItem, ActionItem> {
      public PrecedentsVector(ActionItem thisEntity, IEntityRepository repository) : base(thisEntity, repository) {}
      protected override void Connect(ActionItem value) {
      }
      protected override void Disconnect(ActionItem value) {
      }
    }
  }

  /// <summary>
  /// Same layout as QuickAddActionItemImpl, except that a widget path takes the place of the asset
  /// type.
  /// </summary>
  [ImplementsEntity(typeof(QuickAddPopupActionItem))]
  internal sealed class QuickAddPopupActionItemImpl : EntityImpl<QuickAddPopupActionItem>, QuickAddPopupActionItem, IQuickAddPopupActionItem {
    public QuickAddPopupActionItemImpl(String id, IEntityRepository repository) : base(id, repository) { _Precedents = new PrecedentsVector(this, repository); }
    public String WidgetPath {
      get {
        return _WidgetPath;
      }
      set {
        // Comparison by string content, so only a textually different path triggers
        // AnnounceChanged.
        if(value == _WidgetPath) { return; }
        _WidgetPath = value;
        AnnounceChanged();
      }
    }
    public String Title {
      get {
        return _Title;
      }
      set {
        if(value == _Title) { return; }
        _Title = value;
        AnnounceChanged();
      }
    }
    public Predicate ActiveIf {
      get {
        return _ActiveIf;
      }
      set {
        if(value == _ActiveIf) { return; }
        _ActiveIf = value;
        AnnounceChanged();
      }
    }
    public Vector<ActionItem> Precedents {
      get {
        return _Precedents;
      }
    }
    public Predicate VisibleIf {
      get {
        return _VisibleIf;
      }
      set {
        if(value == _VisibleIf) { return; }
        _VisibleIf = value;
        AnnounceChanged();
      }
    }
    private String _WidgetPath;
    private String _Title;
    private Predicate _ActiveIf;
    readonly PrecedentsVector _Precedents;
    private Predicate _VisibleIf;
    private sealed class PrecedentsVector : EntityVector<ActionItem, ActionItem> {
      public PrecedentsVector(ActionItem thisEntity, IEntityRepository repository) : base(thisEntity, repository) {}
      protected override void Connect(ActionItem value) {
      }
      protected override void Disconnect(ActionItem value) {
      }
    }
  }

  /// <summary>
  /// Action item carrying a gadget path and a new type name alongside the shared Title, ActiveIf,
  /// VisibleIf and Precedents members.
  /// </summary>
  [ImplementsEntity(typeof(AddChildWorkitemFromEpicDetailAction))]
  internal sealed class AddChildWorkitemFromEpicDetailActionImpl : EntityImpl<AddChildWorkitemFromEpicDetailAction>, AddChildWorkitemFromEpicDetailAction, IAddChildWorkitemFromEpicDetailAction {
    public AddChildWorkitemFromEpicDetailActionImpl(String id, IEntityRepository repository) : base(id, repository) { _Precedents = new PrecedentsVector(this, repository); }
    public String GadgetPath {
      get {
        return _GadgetPath;
      }
      set {
        if(value == _GadgetPath) { return; }
        _GadgetPath = value;
        AnnounceChanged();
      }
    }
    /// <summary>
    /// NewType and GadgetPath are independent strings. Setting both raises two change announcements
    /// when both differ.
    /// </summary>
    public String NewType {
      get {
        return _NewType;
      }
      set {
        if(value == _NewType) { return; }
        _NewType = value;
        AnnounceChanged();
      }
    }
    public String Title {
      get {
        return _Title;
      }
      set {
        if(value == _Title) { return; }
        _Title = value;
        AnnounceChanged();
      }
    }
    public Predicate ActiveIf {
      get {
        return _ActiveIf;
      }
      set {
        if(value == _ActiveIf) { return; }
        _ActiveIf = value;
        AnnounceChanged();
      }
    }
    public Vector<ActionItem> Precedents {
      get {
        return _Precedents;
      }
    }
    public Predicate VisibleIf {
      get {
        return _VisibleIf;
      }
      set {
        if(value == _VisibleIf) { return; }
        _VisibleIf = value;
        AnnounceChanged();
      }
    }
    private String _GadgetPath;
    private String _NewType;
    private String _Title;
    private Predicate _ActiveIf;
    readonly PrecedentsVector _Precedents;
    private Predicate _VisibleIf;
    private sealed class PrecedentsVector : EntityVector<ActionItem, ActionItem> {
      public PrecedentsVector(ActionItem thisEntity, IEntityRepository repository) : base(thisEntity, repository) {}
      protected override void Connect(ActionItem value) {
      }
      protected override void Disconnect(ActionItem value) {
      }
    }
  }

  /// <summary>
  /// Action item describing a popup by controller name, action name, parameters, popup title, CSS
  /// class and a locked flag, plus the shared action item members.
  /// </summary>
  [ImplementsEntity(typeof(MVCPagePopupActionItem))]
  internal sealed class MVCPagePopupActionItemImpl : EntityImpl<MVCPagePopupActionItem>, MVCPagePopupActionItem, IMVCPagePopupActionItem {
    public MVCPagePopupActionItemImpl(String id, IEntityRepository repository) : base(id, repository) { _Precedents = new PrecedentsVector(this, repository); }
    public String ActionName {
      get {
        return _ActionName;
      }
      set {
        if(value == _ActionName) { return; }
        _ActionName = value;
        AnnounceChanged();
      }
    }
    public String ControllerName {
      get {
        return _ControllerName;
      }
      set {
        if(value == _ControllerName) { return; }
        _ControllerName = value;
        AnnounceChanged();
      }
    }
    public String PopupTitle {
      get {
        return _PopupTitle;
      }
      set {
        if(value == _PopupTitle) { return; }
        _PopupTitle = value;
        AnnounceChanged();
      }
    }
    /// <summary>
    /// IDictionary is an interface, so the setter compares references. Editing entries inside the
    /// dictionary already assigned never reaches this setter and announces nothing. Assigning a new
    /// dictionary with identical entries does announce a change.
    /// </summary>
    public IDictionary ActionParameters {
      get {
        return _ActionParameters;
      }
      set {
        if(value == _ActionParameters) { return; }
        _ActionParameters = value;
        AnnounceChanged();
      }
    }
    /// <summary>
    /// Boolean fields default to false. On a new entity, setting Locked to false returns early,
    /// while setting it to true stores it and announces once.
    /// </summary>
    public Boolean Locked {
      get {
        return _Locked;
      }
      set {
        if(value == _Locked) { return; }
        _Locked = value;
        AnnounceChanged();
      }
    }
    public String CssClass {
      get {
        return _CssClass;
      }
      set {
        if(value == _CssClass) { return; }
        _CssClass = value;
        AnnounceChanged();
      }
    }
    public String Title {
      get {
        return _Title;
      }
      set {
        if(value == _Title) { return; }
        _Title = value;
        AnnounceChanged();
      }
    }
    public Predicate ActiveIf {
      get {
        return _ActiveIf;
      }
      set {
        if(value == _ActiveIf) { return; }
        _ActiveIf = value;
        AnnounceChanged();
      }
    }
    public Vector<ActionItem> Precedents {
      get {
        return _Precedents;
      }
    }
    public Predicate VisibleIf {
      get {
        return _VisibleIf;
      }
      set {
        if(value == _VisibleIf) { return; }
        _VisibleIf = value;
        AnnounceChanged();
      }
    }
    private String _ActionName;
    private String _ControllerName;
    private String _PopupTitle;
    private IDictionary _ActionParameters;
    private Boolean _Locked;
    private String _CssClass;
    private String _Title;
    private Predicate _ActiveIf;
    readonly PrecedentsVector _Precedents;
    private Predicate _VisibleIf;
    /// <summary>
    /// This nested vector repeats the one in the other action items. Each class declares its own
    /// private copy, so a change to one copy does not affect the others.
    /// </summary>
    private sealed class PrecedentsVector : EntityVector<ActionItem, ActionItem> {
      public PrecedentsVector(ActionItem thisEntity, IEntityRepository repository) : base(thisEntity, repository) {}
      protected override void Connect(ActionItem value) {
      }
      protected override void Disconnect(ActionItem value) {
      }
    }
  }

  /// <summary>
  /// An action item with only the shared members: a title, two predicates and precedents.
  /// </summary>
  [ImplementsEntity(typeof(ShowTaskTestCopyGridActionItem))]
  internal sealed class ShowTaskTestCopyGridActionItemImpl : EntityImpl<ShowTaskTestCopyGridActionItem>, ShowTaskTestCopyGridActionItem, IShowTaskTestCopyGridActionItem {
    public ShowTaskTestCopyGridActionItemImpl(String id, IEntityRepository repository) : base(id, repository) { _Precedents = new PrecedentsVector(this, repository); }
    public String Title {
      get {
        return _Title;
      }
      set {
        if(value == _Title) { return; }
        _Title = value;
        AnnounceChanged();
      }
    }
    public Predicate ActiveIf {
      get {
        return _ActiveIf;
      }
      set {
        if(value == _ActiveIf) { return; }
        _ActiveIf = value;
        AnnounceChanged();
      }
    }
    public Vector<ActionItem> Precedents {
      get {
        return _Precedents;
      }
    }
    public Predicate VisibleIf {
      get {
        return _VisibleIf;
      }
      set {
        if(value == _VisibleIf) { return; }
        _VisibleIf = value;
        AnnounceChanged();
      }
    }
    private String _Title;
    private Predicate _ActiveIf;
    readonly PrecedentsVector _Precedents;
    private Predicate _VisibleIf;
    private sealed class PrecedentsVector : EntityVector<ActionItem, ActionItem> {
      public PrecedentsVector(ActionItem thisEntity, IEntityRepository repository) : base(thisEntity, repository) {}
      protected override void Connect(ActionItem value) {
      }
      protected override void Disconnect(ActionItem value) {
      }
    }
  }

  /// <summary>
  /// A report description made of seven independent strings, none of them validated or parsed here.
  /// Each setter announces only its own change.
  /// </summary>
  [ImplementsEntity(typeof(NewReportEntity))]
  internal sealed class NewReportEntityImpl : EntityImpl<NewReportEntity>, NewReportEntity, INewReportEntity {
    public NewReportEntityImpl(String id, IEntityRepository repository) : base(id, repository) {
    }
    public String ReportName {
      get {
        return _ReportName;
      }
      set {
        if(value == _ReportName) { return; }
        _ReportName = value;
        AnnounceChanged();
      }
    }
    public String ReportType {
      get {
        return _ReportType;
      }
      set {
        if(value == _ReportType) { return; }
        _ReportType = value;
        AnnounceChanged();
      }
    }
    public String ReportId {
      get {
        return _ReportId;
      }
      set {
        if(value == _ReportId) { return; }
        _ReportId = value;
        AnnounceChanged();
      }
    }
    /// <summary>
    /// FilterValues and Settings are kept as plain strings. Any structure inside them is left to
    /// the code that reads them, and an empty string counts as different from null here.
    /// </summary>
    public String FilterValues {
      get {
        return _FilterValues;
      }
      set {
        if(value == _FilterValues) { return; }
        _FilterValues = value;
        AnnounceChanged();
      }
    }
    public String Settings {
      get {
        return _Settings;
      }
      set {
        if(value == _Settings) { return; }
        _Settings = value;
        AnnounceChanged();
      }
    }
    public String Controller {
      get {
        return _Controller;
      }
      set {
        if(value == _Controller) { return; }
        _Controller = value;
        AnnounceChanged();
      }
    }
    public String Action {
      get {
        return _Action;
      }
      set {
        if(value == _Action) { return; }
        _Action = value;
        AnnounceChanged();
      }
    }
    private String _ReportName;
    private String _ReportType;
    private String _ReportId;
    private String _FilterValues;
    private String _Settings;
    private String _Controller;
    private String _Action;
  }

  /// <summary>
  /// A dashboard description with name, type, grid style, auto-run flag, filter values, controller
  /// and action, plus a list of grid strings.
  /// </summary>
  [ImplementsEntity(typeof(NewDashboardEntity))]
  internal sealed class NewDashboardEntityImpl : EntityImpl<NewDashboardEntity>, NewDashboardEntity, INewDashboardEntity {
    /// <summary>
    /// Only Grids needs setup, because it is the single collection property. The remaining fields
    /// start as null or false until set.
    /// </summary>
    public NewDashboardEntityImpl(String id, IEntityRepository repository) : base(id, repository) { _Grids = new ValueVector<String>(repository); }
    public String DashboardName {
      get {
        return _DashboardName;
      }
      set {
        if(value == _DashboardName) { return; }
        _DashboardName = value;
        AnnounceChanged();
      }
    }
    public String DashboardType {
      get {
        return _DashboardType;
      }
      set {
        if(value == _DashboardType) { return; }
        _DashboardType = value;
        AnnounceChanged();
      }
    }
    /// <summary>
    /// Getter-only, like the other vectors. Grid entries are changed through the returned vector
    /// rather than by assignment.
    /// </summary>
    public Vector<String> Grids {
      get {
        return _Grids;
      }
    }
    public String GridStyle {
      get {
        return _GridStyle;
      }
      set {
        if(value == _GridStyle) { return; }
        _GridStyle = value;
        AnnounceChanged();
      }
    }
    /// <summary>
    /// AutoRun starts false. Only a true or false value that differs from the current one passes
    /// the check below and calls AnnounceChanged.
    /// </summary>
    public Boolean AutoRun {
      get {
        return _AutoRun;
      }
      set {
        if(value == _AutoRun) { return; }
        _AutoRun = value;
        AnnounceChanged();
      }
    }
    public String FilterValues {
      get {
        return _FilterValues;
      }
      set {
        if(value == _FilterValues) { return; }
        _FilterValues = value;
        AnnounceChanged();
      }
    }
    public String Controller {
      get {
        return _Controller;
      }
      set {
        if(value == _Controller) { return; }
        _Controller = value;
        AnnounceChanged();
      }
    }
    public String Action {
      get {
        return _Action;
      }
      set {
        if(value == _Action) { return; }
        _Action = value;
        AnnounceChanged();
      }
    }
    private String _DashboardName;
    private String _DashboardType;
    ValueVector<String> _Grids;
    private String _GridStyle;
    private Boolean _AutoRun;
    private String _FilterValues;
    private String _Controller;
    private String _Action;
  }
}

/*
 * Holds the in-memory state of seven kinds of menu item entity, each a sealed class built on
 * EntityImpl and constructed from an id and an IEntityRepository. Every property setter compares
 * the new value with the stored one and returns early when they match; otherwise it stores the
 * value and then calls AnnounceChanged, so assigning an equal value raises no change. Strings,
 * bools and DisplayMode are compared with ==, while Page, Menu, Predicate and AssetTypeQuery
 * values are compared by reference identity. The ParentMenu setter keeps both sides of the
 * item-to-menu link in step by calling RemoveFromItems on the old menu and AddToItems on the new
 * one, whereas the explicit IMenuItem methods adjust only this item's own field.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using ElviRa.EntityStorage;
using ElviRa.EntityStorage.Impl;
using ElviRa.Web.Util;
namespace ElviRa.Web.UIMeta.Implementation {
	/// <summary>
	/// The implementation of ModalGadgetMenuItem
	/// </summary>
	[ImplementsEntity(typeof(ModalGadgetMenuItem))]
	[SuppressMessage("StyleCop.CSharp.OrderingRules", "SA1201:ElementsMustAppearInTheCorrectOrder", Justification="Catches potential mistakes in ordering.")]
	[SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1633:FileMustHaveHeader", Justification="Auto-generated code.")]
	[SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1600:ElementsMustBeDocumented", Justification="Auto-generated code.")]
	internal sealed class ModalGadgetMenuItemImpl : EntityImpl<ModalGadgetMenuItem>, ModalGadgetMenuItem, MenuItem, IVisibleEntity, IEntity, IModalGadgetMenuItem, IMenuItem, IIVisibleEntity {
		/// <summary>
		/// Backing fields for the properties below. Being private in a sealed class, they are
		/// touched only by those properties and by the two explicit IMenuItem methods, and each
		/// keeps its default (null for every field here) until a setter assigns it.
		/// </summary>
		private string _Gadget;
		private string _Title;
		private string _Description;
		private string _HelpTopic;
		private Page _RedirectIfInvisible;
		private string _Color;
		private string _IconName;
		private string _CssClass;
		/// <summary>
		/// _ParentMenu is the one field that the explicit IMenuItem methods also write, and they
		/// skip AnnounceChanged, so this field can change without any change being announced.
		/// </summary>
		private Menu _ParentMenu;
		private Predicate _VisibleIf;
		/// <summary>
		/// Hands id and repository straight to EntityImpl and sets nothing itself, so a new item
		/// has no parent menu, is in no menu's Items, and reads null from every property until
		/// assigned.
		/// </summary>
		public ModalGadgetMenuItemImpl(string id, IEntityRepository repository)
			: base(id, repository)
		{
		}

		/// <summary>
		/// Plain string property. The == test compares text, so assigning an equal string built
		/// elsewhere is skipped, but moving from null to an empty string counts as a change and is
		/// announced.
		/// </summary>
		public string Gadget {
			get {
				return this._Gadget;
			}
			set {
				// The early return keeps AnnounceChanged from firing on no-op writes; for example,
				// setting Gadget to "x" twice announces once, on the first write only.
				if (value == this._Gadget) {
					return;
				}
				this._Gadget = value;
				// Called after the field is stored, so any code that reacts to the announcement
				// and reads Gadget back sees the new value rather than the old one.
				AnnounceChanged();
			}
		}

		public string Title {
			get {
				return this._Title;
			}
			set {
				if (value == this._Title) {
					return;
				}
				this._Title = value;
				AnnounceChanged();
			}
		}

		public string Description {
			get {
				return this._Description;
			}
			set {
				if (value == this._Description) {
					return;
				}
				this._Description = value;
				AnnounceChanged();
			}
		}

		public string HelpTopic {
			get {
				return this._HelpTopic;
			}
			set {
				if (value == this._HelpTopic) {
					return;
				}
				this._HelpTopic = value;
				AnnounceChanged();
			}
		}

		/// <summary>
		/// Compared with ReferenceEquals rather than by value, so two distinct Page objects
		/// describing the same page still count as different, and swapping one for the other is
		/// announced.
		/// </summary>
		public Page RedirectIfInvisible {
			get {
				return this._RedirectIfInvisible;
			}
			set {
				if (ReferenceEquals(value, this._RedirectIfInvisible)) {
					return;
				}
				this._RedirectIfInvisible = value;
				AnnounceChanged();
			}
		}

		public string Color {
			get {
				return this._Color;
			}
			set {
				if (value == this._Color) {
					return;
				}
				this._Color = value;
				AnnounceChanged();
			}
		}

		public string IconName {
			get {
				return this._IconName;
			}
			set {
				if (value == this._IconName) {
					return;
				}
				this._IconName = value;
				AnnounceChanged();
			}
		}

		public string CssClass {
			get {
				return this._CssClass;
			}
			set {
				if (value == this._CssClass) {
					return;
				}
				this._CssClass = value;
				AnnounceChanged();
			}
		}

		public Menu ParentMenu {
			get {
				return this._ParentMenu;
			}
			// Moving the item from menu A to menu B runs, in order: A.RemoveFromItems(this), field
			// set to B, B.AddToItems(this), AnnounceChanged. Setting null runs only the first two
			// steps and the announcement; assigning the current menu returns at once with no
			// calls.
			set {
				if (ReferenceEquals(value, this._ParentMenu)) {
					return;
				}
				// The old menu is told before the field changes. If it calls back into
				// RemoveFromParentMenu with itself, that call only nulls the field, which the next
				// step overwrites anyway.
				if (this._ParentMenu != null) {
					((IMenu)this._ParentMenu).RemoveFromItems((IMenuItem)this);
				}
				this._ParentMenu = value;
				// The field already holds the new menu at this point, so if AddToItems calls back
				// into AddToParentMenu with the same menu, the identity check there finds a match
				// and does nothing.
				if (this._ParentMenu != null) {
					((IMenu)this._ParentMenu).AddToItems((IMenuItem)this);
				}
				AnnounceChanged();
			}
		}

		/// <summary>
		/// Used from the menu side of the link: it detaches the item from its previous menu's Items
		/// and stores the new menu, but it never calls AddToItems and never announces a change.
		/// Passing the current parent is a no-op; passing null while a parent is set removes the
		/// item from that parent and leaves the field null.
		/// </summary>
		void IMenuItem.AddToParentMenu(Menu value) {
			if (!ReferenceEquals(this._ParentMenu, value)) {
				if (this._ParentMenu != null) {
					((IMenu)this._ParentMenu).RemoveFromItems((IMenuItem)this);
				}
				this._ParentMenu = value;
			}
		}

		/// <summary>
		/// Clears the field only when the named menu is the current parent, so a late call naming a
		/// menu the item has already left cannot detach it from its present one. No menu method is
		/// called and nothing is announced.
		/// </summary>
		void IMenuItem.RemoveFromParentMenu(Menu value) {
			if (ReferenceEquals(this._ParentMenu, value)) {
				this._ParentMenu = null;
			}
		}
		/// <summary>
		/// Predicate is held by identity; assigning the same instance is skipped, while a new
		/// instance is stored and announced even if it would evaluate the same way.
		/// </summary>
		public Predicate VisibleIf {
			get {
				return this._VisibleIf;
			}
			set {
				if (ReferenceEquals(value, this._VisibleIf)) {
					return;
				}
				this._VisibleIf = value;
				AnnounceChanged();
			}
		}
	}

	/// <summary>
	/// The implementation of PopupEditMenuItem
	/// </summary>
	[ImplementsEntity(typeof(PopupEditMenuItem))]
	[SuppressMessage("StyleCop.CSharp.OrderingRules", "SA1201:ElementsMustAppearInTheCorrectOrder", Justification="Catches potential mistakes in ordering.")]
	[SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1633:FileMustHaveHeader", Justification="Auto-generated code.")]
	[SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1600:ElementsMustBeDocumented", Justification="Auto-generated code.")]
	internal sealed class PopupEditMenuItemImpl : EntityImpl<PopupEditMenuItem>, PopupEditMenuItem, MenuItem, IVisibleEntity, IEntity, IPopupEditMenuItem, IMenuItem, IIVisibleEntity {
		/// <summary>
		/// The same fields and link rules as ModalGadgetMenuItemImpl, with an AssetTypeQuery field
		/// in place of the Gadget string; all fields start null.
		/// </summary>
		private AssetTypeQuery _OidQuery;
		private string _Title;
		private string _Description;
		private string _HelpTopic;
		private Page _RedirectIfInvisible;
		private string _Color;
		private string _IconName;
		private string _CssClass;
		private Menu _ParentMenu;
		private Predicate _VisibleIf;
		/// <summary>
		/// Only forwards id and repository to EntityImpl, leaving OidQuery and the parent menu
		/// unset.
		/// </summary>
		public PopupEditMenuItemImpl(string id, IEntityRepository repository)
			: base(id, repository)
		{
		}
		/// <summary>
		/// AssetTypeQuery is compared by ReferenceEquals, so a rebuilt query with identical content
		/// replaces the stored one and raises a change, while re-assigning the same object does
		/// not.
		/// </summary>
		public AssetTypeQuery OidQuery {
			get {
				return this._OidQuery;
			}
			set {
				if (ReferenceEquals(value, this._OidQuery)) {
					return;
				}
				this._OidQuery = value;
				AnnounceChanged();
			}
		}

		public string Title {
			get {
				return this._Title;
			}
			set {
				// Text comparison with ==, so null and "" are different values here and switching
				// between them is announced.
				if (value == this._Title) {
					return;
				}
				this._Title = value;
				AnnounceChanged();
			}
		}

		public string Description {
			get {
				return this._Description;
			}
			set {
				if (value == this._Description) {
					return;
				}
				this._Description = value;
				AnnounceChanged();
			}
		}

		public string HelpTopic {
			get {
				return this._HelpTopic;
			}
			set {
				if (value == this._HelpTopic) {
					return;
				}
				this._HelpTopic = value;
				AnnounceChanged();
			}
		}

		public Page RedirectIfInvisible {
			get {
				return this._RedirectIfInvisible;
			}
			set {
				// Identity check: clearing to null from a set Page announces, but assigning null
				// when already null returns early.
				if (ReferenceEquals(value, this._RedirectIfInvisible)) {
					return;
				}
				this._RedirectIfInvisible = value;
				AnnounceChanged();
			}
		}

		public string Color {
			get {
				return this._Color;
			}
			set {
				if (value == this._Color) {
					return;
				}
				this._Color = value;
				AnnounceChanged();
			}
		}

		public string IconName {
			get {
				return this._IconName;
			}
			set {
				if (value == this._IconName) {
					return;
				}
				this._IconName = value;
				AnnounceChanged();
			}
		}

		public string CssClass {
			get {
				return this._CssClass;
			}
			set {
				if (value == this._CssClass) {
					return;
				}
				this._CssClass = value;
				AnnounceChanged();
			}
		}

		public Menu ParentMenu {
			get {
				return this._ParentMenu;
			}
			set {
				// Assigning the menu that is already set returns before any menu call, so the item
				// is never removed from and re-added to the same Items collection.
				if (ReferenceEquals(value, this._ParentMenu)) {
					return;
				}
				// The old menu's Items is updated before the field changes, then the new menu's
				// Items after it, and the announcement comes last, so a listener sees both menus
				// already updated.
				if (this._ParentMenu != null) {
					((IMenu)this._ParentMenu).RemoveFromItems((IMenuItem)this);
				}
				this._ParentMenu = value;
				if (this._ParentMenu != null) {
					((IMenu)this._ParentMenu).AddToItems((IMenuItem)this);
				}
				AnnounceChanged();
			}
		}

		/// <summary>
		/// Detaches from the previous menu but leaves adding to the new menu's Items to the caller,
		/// and announces nothing, unlike the ParentMenu setter.
		/// </summary>
		void IMenuItem.AddToParentMenu(Menu value) {
			if (!ReferenceEquals(this._ParentMenu, value)) {
				if (this._ParentMenu != null) {
					((IMenu)this._ParentMenu).RemoveFromItems((IMenuItem)this);
				}
				this._ParentMenu = value;
			}
		}

		/// <summary>
		/// A call naming any menu other than the current parent, including null when a parent is
		/// set, leaves the field unchanged.
		/// </summary>
		void IMenuItem.RemoveFromParentMenu(Menu value) {
			if (ReferenceEquals(this._ParentMenu, value)) {
				this._ParentMenu = null;
			}
		}
		/// <summary>
		/// Replacing the Predicate with a new object is announced; assigning the same instance is
		/// not.
		/// </summary>
		public Predicate VisibleIf {
			get {
				return this._VisibleIf;
			}
			set {
				if (ReferenceEquals(value, this._VisibleIf)) {
					return;
				}
				this._VisibleIf = value;
				AnnounceChanged();
			}
		}
	}

	/// <summary>
	/// The implementation of IceNineMenuItem
	/// </summary>
	[ImplementsEntity(typeof(IceNineMenuItem))]
	[SuppressMessage("StyleCop.CSharp.OrderingRules", "SA1201:ElementsMustAppearInTheCorrectOrder", Justification="Catches potential mistakes in ordering.")]
	[SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1633:FileMustHaveHeader", Justification="Auto-generated code.")]
	[SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1600:ElementsMustBeDocumented", Justification="Auto-generated code.")]
	internal sealed class IceNineMenuItemImpl : EntityImpl<IceNineMenuItem>, IceNineMenuItem, MenuItem, IVisibleEntity, IEntity, IIceNineMenuItem, IMenuItem, IIVisibleEntity {
		/// <summary>
		/// Beyond the shared menu item fields, this class keeps Controller and Action strings plus
		/// a DisplayMode value; the strings start null and _DisplayMode starts at the default value
		/// of DisplayMode.
		/// </summary>
		private string _Controller;
		private string _Action;
		private DisplayMode _DisplayMode;
		private string _Title;
		private string _Description;
		private string _HelpTopic;
		private Page _RedirectIfInvisible;
		private string _Color;
		private string _IconName;
		private string _CssClass;
		private Menu _ParentMenu;
		private Predicate _VisibleIf;
		/// <summary>
		/// Sets no field, so DisplayMode stays at its default until the first assignment.
		/// </summary>
		public IceNineMenuItemImpl(string id, IEntityRepository repository)
			: base(id, repository)
		{
		}

		/// <summary>
		/// String compared with ==; re-assigning the same text is skipped, and any other text,
		/// including null or "", is stored and announced.
		/// </summary>
		public string Controller {
			get {
				return this._Controller;
			}
			set {
				if (value == this._Controller) {
					return;
				}
				this._Controller = value;
				AnnounceChanged();
			}
		}

		/// <summary>
		/// Same rule as Controller: only a different text, or a move between null and a string,
		/// calls AnnounceChanged.
		/// </summary>
		public string Action {
			get {
				return this._Action;
			}
			set {
				if (value == this._Action) {
					return;
				}
				this._Action = value;
				AnnounceChanged();
			}
		}

		/// <summary>
		/// Compared with ==; on a fresh item, assigning the default value of DisplayMode matches
		/// the field and raises no change.
		/// </summary>
		public DisplayMode DisplayMode {
			get {
				return this._DisplayMode;
			}
			set {
				if (value == this._DisplayMode) {
					return;
				}
				this._DisplayMode = value;
				AnnounceChanged();
			}
		}

		public string Title {
			get {
				return this._Title;
			}
			set {
				if (value == this._Title) {
					return;
				}
				this._Title = value;
				AnnounceChanged();
			}
		}

		public string Description {
			get {
				return this._Description;
			}
			set {
				if (value == this._Description) {
					return;
				}
				this._Description = value;
				AnnounceChanged();
			}
		}

		public string HelpTopic {
			get {
				return this._HelpTopic;
			}
			set {
				if (value == this._HelpTopic) {
					return;
				}
				this._HelpTopic = value;
				AnnounceChanged();
			}
		}

		public Page RedirectIfInvisible {
			get {
				return this._RedirectIfInvisible;
			}
			set {
				// Compared by identity, so only a different Page object, or null after a Page, is
				// stored and announced.
				if (ReferenceEquals(value, this._RedirectIfInvisible)) {
					return;
				}
				this._RedirectIfInvisible = value;
				AnnounceChanged();
			}
		}

		public string Color {
			get {
				return this._Color;
			}
			set {
				if (value == this._Color) {
					return;
				}
				this._Color = value;
				AnnounceChanged();
			}
		}

		public string IconName {
			get {
				return this._IconName;
			}
			set {
				if (value == this._IconName) {
					return;
				}
				this._IconName = value;
				AnnounceChanged();
			}
		}

		public string CssClass {
			get {
				return this._CssClass;
			}
			set {
				if (value == this._CssClass) {
					return;
				}
				this._CssClass = value;
				AnnounceChanged();
			}
		}

		public Menu ParentMenu {
			get {
				return this._ParentMenu;
			}
			set {
				// The identity check means that moving an item into the menu it is already in
				// makes no RemoveFromItems or AddToItems call.
				if (ReferenceEquals(value, this._ParentMenu)) {
					return;
				}
				if (this._ParentMenu != null) {
					((IMenu)this._ParentMenu).RemoveFromItems((IMenuItem)this);
				}
				this._ParentMenu = value;
				if (this._ParentMenu != null) {
					((IMenu)this._ParentMenu).AddToItems((IMenuItem)this);
				}
				AnnounceChanged();
			}
		}

		/// <summary>
		/// Keeps the old menu's Items consistent with the field, but does not call AddToItems on
		/// the new menu and does not call AnnounceChanged.
		/// </summary>
		void IMenuItem.AddToParentMenu(Menu value) {
			if (!ReferenceEquals(this._ParentMenu, value)) {
				if (this._ParentMenu != null) {
					((IMenu)this._ParentMenu).RemoveFromItems((IMenuItem)this);
				}
				this._ParentMenu = value;
			}
		}

		/// <summary>
		/// Ignored unless the named menu is the current parent.
		/// </summary>
		void IMenuItem.RemoveFromParentMenu(Menu value) {
			if (ReferenceEquals(this._ParentMenu, value)) {
				this._ParentMenu = null;
			}
		}
		/// <summary>
		/// Identity comparison: a distinct Predicate object is always treated as a change.
		/// </summary>
		public Predicate VisibleIf {
			get {
				return this._VisibleIf;
			}
			set {
				if (ReferenceEquals(value, this._VisibleIf)) {
					return;
				}
				this._VisibleIf = value;
				AnnounceChanged();
			}
		}
	}

	/// <summary>
	/// The implementation of ReportMenuItem
	/// </summary>
	[ImplementsEntity(typeof(ReportMenuItem))]
	[SuppressMessage("StyleCop.CSharp.OrderingRules", "SA1201:ElementsMustAppearInTheCorrectOrder", Justification="Catches potential mistakes in ordering.")]
	[SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1633:FileMustHaveHeader", Justification="Auto-generated code.")]
	[SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1600:ElementsMustBeDocumented", Justification="Auto-generated code.")]
	internal sealed class ReportMenuItemImpl : EntityImpl<ReportMenuItem>, ReportMenuItem, MenuItem, IVisibleEntity, IEntity, IReportMenuItem, IMenuItem, IIVisibleEntity {
		/// <summary>
		/// Adds a Report string and two bool flags to the shared menu item fields; the strings
		/// start null and both flags start false.
		/// </summary>
		private string _Report;
		private bool _IsRedux;
		private bool _ApplyInlineDefaults;
		private string _Title;
		private string _Description;
		private string _HelpTopic;
		private Page _RedirectIfInvisible;
		private string _Color;
		private string _IconName;
		private string _CssClass;
		private Menu _ParentMenu;
		private Predicate _VisibleIf;
		/// <summary>
		/// Leaves both flags false and every reference null, so a new report item has no parent
		/// menu.
		/// </summary>
		public ReportMenuItemImpl(string id, IEntityRepository repository)
			: base(id, repository)
		{
		}

		/// <summary>
		/// String comparison with ==, so null and an empty report name differ and switching between
		/// them is announced.
		/// </summary>
		public string Report {
			get {
				return this._Report;
			}
			set {
				if (value == this._Report) {
					return;
				}
				this._Report = value;
				AnnounceChanged();
			}
		}

		/// <summary>
		/// Starts false, so setting false on a new item is skipped; only a real flip is announced,
		/// e.g. false to true announces once and a second true does nothing.
		/// </summary>
		public bool IsRedux {
			get {
				return this._IsRedux;
			}
			set {
				if (value == this._IsRedux) {
					return;
				}
				this._IsRedux = value;
				AnnounceChanged();
			}
		}

		/// <summary>
		/// Same rule as IsRedux: only a change between false and true calls AnnounceChanged.
		/// </summary>
		public bool ApplyInlineDefaults {
			get {
				return this._ApplyInlineDefaults;
			}
			set {
				if (value == this._ApplyInlineDefaults) {
					return;
				}
				this._ApplyInlineDefaults = value;
				AnnounceChanged();
			}
		}

		public string Title {
			get {
				return this._Title;
			}
			set {
				if (value == this._Title) {
					return;
				}
				this._Title = value;
				AnnounceChanged();
			}
		}

		public string Description {
			get {
				return this._Description;
			}
			set {
				if (value == this._Description) {
					return;
				}
				this._Description = value;
				AnnounceChanged();
			}
		}

		public string HelpTopic {
			get {
				return this._HelpTopic;
			}
			set {
				if (value == this._HelpTopic) {
					return;
				}
				this._HelpTopic = value;
				AnnounceChanged();
			}
		}

		public Page RedirectIfInvisible {
			get {
				return this._RedirectIfInvisible;
			}
			set {
				if (ReferenceEquals(value, this._RedirectIfInvisible)) {
					return;
				}
				this._RedirectIfInvisible = value;
				AnnounceChanged();
			}
		}

		public string Color {
			get {
				return this._Color;
			}
			set {
				if (value == this._Color) {
					return;
				}
				this._Color = value;
				AnnounceChanged();
			}
		}

		public string IconName {
			get {
				return this._IconName;
			}
			set {
				if (value == this._IconName) {
					return;
				}
				this._IconName = value;
				AnnounceChanged();
			}
		}

		public string CssClass {
			get {
				return this._CssClass;
			}
			set {
				if (value == this._CssClass) {
					return;
				}
				this._CssClass = value;
				AnnounceChanged();
			}
		}

		public Menu ParentMenu {
			get {
				return this._ParentMenu;
			}
			set {
				// Assigning the current menu returns before any side effect, including the
				// announcement.
				if (ReferenceEquals(value, this._ParentMenu)) {
					return;
				}
				// When the old parent is non-null, it is told to drop this item before the field
				// moves on, so the item never stays listed in a menu it no longer points to.
				if (this._ParentMenu != null) {
					((IMenu)this._ParentMenu).RemoveFromItems((IMenuItem)this);
				}
				this._ParentMenu = value;
				if (this._ParentMenu != null) {
					((IMenu)this._ParentMenu).AddToItems((IMenuItem)this);
				}
				AnnounceChanged();
			}
		}

		/// <summary>
		/// Stores the new menu without calling AddToItems on it or announcing anything.
		/// </summary>
		void IMenuItem.AddToParentMenu(Menu value) {
			if (!ReferenceEquals(this._ParentMenu, value)) {
				if (this._ParentMenu != null) {
					((IMenu)this._ParentMenu).RemoveFromItems((IMenuItem)this);
				}
				this._ParentMenu = value;
			}
		}

		/// <summary>
		/// Clears the parent only when the named menu matches the current one by identity.
		/// </summary>
		void IMenuItem.RemoveFromParentMenu(Menu value) {
			if (ReferenceEquals(this._ParentMenu, value)) {
				this._ParentMenu = null;
			}
		}
		public Predicate VisibleIf {
			get {
				return this._VisibleIf;
			}
			set {
				if (ReferenceEquals(value, this._VisibleIf)) {
					return;
				}
				this._VisibleIf = value;
				AnnounceChanged();
			}
		}
	}

	/// <summary>
	/// The implementation of ModalIceNineWithMemberContextMenuItem
	/// </summary>
	[ImplementsEntity(typeof(ModalIceNineWithMemberContextMenuItem))]
	[SuppressMessage("StyleCop.CSharp.OrderingRules", "SA1201:ElementsMustAppearInTheCorrectOrder", Justification="Catches potential mistakes in ordering.")]
	[SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1633:FileMustHaveHeader", Justification="Auto-generated code.")]
	[SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1600:ElementsMustBeDocumented", Justification="Auto-generated code.")]
	internal sealed class ModalIceNineWithMemberContextMenuItemImpl : EntityImpl<ModalIceNineWithMemberContextMenuItem>, ModalIceNineWithMemberContextMenuItem, MenuItem, IVisibleEntity, IEntity, IModalIceNineWithMemberContextMenuItem, IMenuItem, IIVisibleEntity {
		/// <summary>
		/// Controller and Action strings in addition to the shared fields, but no DisplayMode
		/// field; every field starts null.
		/// </summary>
		private string _Controller;
		private string _Action;
		private string _Title;
		private string _Description;
		private string _HelpTopic;
		private Page _RedirectIfInvisible;
		private string _Color;
		private string _IconName;
		private string _CssClass;
		private Menu _ParentMenu;
		private Predicate _VisibleIf;
		/// <summary>
		/// Passes id and repository to EntityImpl and leaves every field null.
		/// </summary>
		public ModalIceNineWithMemberContextMenuItemImpl(string id, IEntityRepository repository)
			: base(id, repository)
		{
		}

		/// <summary>
		/// Only a differing string, by text comparison, is stored and announced.
		/// </summary>
		public string Controller {
			get {
				return this._Controller;
			}
			set {
				if (value == this._Controller) {
					return;
				}
				this._Controller = value;
				AnnounceChanged();
			}
		}

		/// <summary>
		/// Same rule: only a differing string is stored and announced.
		/// </summary>
		public string Action {
			get {
				return this._Action;
			}
			set {
				if (value == this._Action) {
					return;
				}
				this._Action = value;
				AnnounceChanged();
			}
		}

		public string Title {
			get {
				return this._Title;
			}
			set {
				if (value == this._Title) {
					return;
				}
				this._Title = value;
				AnnounceChanged();
			}
		}

		public string Description {
			get {
				return this._Description;
			}
			set {
				if (value == this._Description) {
					return;
				}
				this._Description = value;
				AnnounceChanged();
			}
		}

		public string HelpTopic {
			get {
				return this._HelpTopic;
			}
			set {
				if (value == this._HelpTopic) {
					return;
				}
				this._HelpTopic = value;
				AnnounceChanged();
			}
		}

		public Page RedirectIfInvisible {
			get {
				return this._RedirectIfInvisible;
			}
			set {
				if (ReferenceEquals(value, this._RedirectIfInvisible)) {
					return;
				}
				this._RedirectIfInvisible = value;
				AnnounceChanged();
			}
		}

		public string Color {
			get {
				return this._Color;
			}
			set {
				if (value == this._Color) {
					return;
				}
				this._Color = value;
				AnnounceChanged();
			}
		}

		public string IconName {
			get {
				return this._IconName;
			}
			set {
				if (value == this._IconName) {
					return;
				}
				this._IconName = value;
				AnnounceChanged();
			}
		}

		public string CssClass {
			get {
				return this._CssClass;
			}
			set {
				if (value == this._CssClass) {
					return;
				}
				this._CssClass = value;
				AnnounceChanged();
			}
		}

		public Menu ParentMenu {
			get {
				return this._ParentMenu;
			}
			set {
				// An identical menu reference returns early, so the item is not removed from and
				// re-added to that menu's Items.
				if (ReferenceEquals(value, this._ParentMenu)) {
					return;
				}
				if (this._ParentMenu != null) {
					((IMenu)this._ParentMenu).RemoveFromItems((IMenuItem)this);
				}
				this._ParentMenu = value;
				if (this._ParentMenu != null) {
					((IMenu)this._ParentMenu).AddToItems((IMenuItem)this);
				}
				AnnounceChanged();
			}
		}

		/// <summary>
		/// Clears the item out of the previous menu's Items and stores the new menu, without adding
		/// it to that menu or announcing a change.
		/// </summary>
		void IMenuItem.AddToParentMenu(Menu value) {
			if (!ReferenceEquals(this._ParentMenu, value)) {
				if (this._ParentMenu != null) {
					((IMenu)this._ParentMenu).RemoveFromItems((IMenuItem)this);
				}
				this._ParentMenu = value;
			}
		}

		/// <summary>
		/// A call for a menu other than the current parent has no effect.
		/// </summary>
		void IMenuItem.RemoveFromParentMenu(Menu value) {
			if (ReferenceEquals(this._ParentMenu, value)) {
				this._ParentMenu = null;
			}
		}
		/// <summary>
		/// Identity comparison: any new Predicate instance is stored and announced.
		/// </summary>
		public Predicate VisibleIf {
			get {
				return this._VisibleIf;
			}
			set {
				if (ReferenceEquals(value, this._VisibleIf)) {
					return;
				}
				this._VisibleIf = value;
				AnnounceChanged();
			}
		}
	}

	/// <summary>
	/// The implementation of MemberDetailsLink
	/// </summary>
	[ImplementsEntity(typeof(MemberDetailsLink))]
	[SuppressMessage("StyleCop.CSharp.OrderingRules", "SA1201:ElementsMustAppearInTheCorrectOrder", Justification="Catches potential mistakes in ordering.")]
	[SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1633:FileMustHaveHeader", Justification="Auto-generated code.")]
	[SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1600:ElementsMustBeDocumented", Justification="Auto-generated code.")]
	internal sealed class MemberDetailsLinkImpl : EntityImpl<MemberDetailsLink>, MemberDetailsLink, MenuItem, IVisibleEntity, IEntity, IMemberDetailsLink, IMenuItem, IIVisibleEntity {
		/// <summary>
		/// Action is the only field beyond the shared menu item fields; all start null.
		/// </summary>
		private string _Action;
		private string _Title;
		private string _Description;
		private string _HelpTopic;
		private Page _RedirectIfInvisible;
		private string _Color;
		private string _IconName;
		private string _CssClass;
		private Menu _ParentMenu;
		private Predicate _VisibleIf;
		/// <summary>
		/// Forwards id and repository and leaves Action and the parent menu unset.
		/// </summary>
		public MemberDetailsLinkImpl(string id, IEntityRepository repository)
			: base(id, repository)
		{
		}

		/// <summary>
		/// Text comparison with ==; null and "" count as different, so moving between them
		/// announces a change.
		/// </summary>
		public string Action {
			get {
				return this._Action;
			}
			set {
				if (value == this._Action) {
					return;
				}
				this._Action = value;
				AnnounceChanged();
			}
		}

		public string Title {
			get {
				return this._Title;
			}
			set {
				if (value == this._Title) {
					return;
				}
				this._Title = value;
				AnnounceChanged();
			}
		}

		public string Description {
			get {
				return this._Description;
			}
			set {
				if (value == this._Description) {
					return;
				}
				this._Description = value;
				AnnounceChanged();
			}
		}

		public string HelpTopic {
			get {
				return this._HelpTopic;
			}
			set {
				if (value == this._HelpTopic) {
					return;
				}
				this._HelpTopic = value;
				AnnounceChanged();
			}
		}

		public Page RedirectIfInvisible {
			get {
				return this._RedirectIfInvisible;
			}
			set {
				if (ReferenceEquals(value, this._RedirectIfInvisible)) {
					return;
				}
				this._RedirectIfInvisible = value;
				AnnounceChanged();
			}
		}

		public string Color {
			get {
				return this._Color;
			}
			set {
				if (value == this._Color) {
					return;
				}
				this._Color = value;
				AnnounceChanged();
			}
		}

		public string IconName {
			get {
				return this._IconName;
			}
			set {
				if (value == this._IconName) {
					return;
				}
				this._IconName = value;
				AnnounceChanged();
			}
		}

		public string CssClass {
			get {
				return this._CssClass;
			}
			set {
				if (value == this._CssClass) {
					return;
				}
				this._CssClass = value;
				AnnounceChanged();
			}
		}

		public Menu ParentMenu {
			get {
				return this._ParentMenu;
			}
			set {
				// Returning here on the same menu avoids calling RemoveFromItems and AddToItems on
				// one menu for a move that changes nothing.
				if (ReferenceEquals(value, this._ParentMenu)) {
					return;
				}
				if (this._ParentMenu != null) {
					((IMenu)this._ParentMenu).RemoveFromItems((IMenuItem)this);
				}
				this._ParentMenu = value;
				if (this._ParentMenu != null) {
					((IMenu)this._ParentMenu).AddToItems((IMenuItem)this);
				}
				AnnounceChanged();
			}
		}

		/// <summary>
		/// Stores the new menu after detaching from the old one, without calling AddToItems or
		/// AnnounceChanged.
		/// </summary>
		void IMenuItem.AddToParentMenu(Menu value) {
			if (!ReferenceEquals(this._ParentMenu, value)) {
				if (this._ParentMenu != null) {
					((IMenu)this._ParentMenu).RemoveFromItems((IMenuItem)this);
				}
				this._ParentMenu = value;
			}
		}

		/// <summary>
		/// Nulls the field only if the named menu is the current parent.
		/// </summary>
		void IMenuItem.RemoveFromParentMenu(Menu value) {
			if (ReferenceEquals(this._ParentMenu, value)) {
				this._ParentMenu = null;
			}
		}
		/// <summary>
		/// Identity comparison: re-assigning the same Predicate object is skipped.
		/// </summary>
		public Predicate VisibleIf {
			get {
				return this._VisibleIf;
			}
			set {
				if (ReferenceEquals(value, this._VisibleIf)) {
					return;
				}
				this._VisibleIf = value;
				AnnounceChanged();
			}
		}
	}

	/// <summary>
	/// The implementation of ConversationsLastStreamLink
	/// </summary>
	[ImplementsEntity(typeof(ConversationsLastStreamLink))]
	[SuppressMessage("StyleCop.CSharp.OrderingRules", "SA1201:ElementsMustAppearInTheCorrectOrder", Justification="Catches potential mistakes in ordering.")]
	[SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1633:FileMustHaveHeader", Justification="Auto-generated code.")]
	[SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1600:ElementsMustBeDocumented", Justification="Auto-generated code.")]
	internal sealed class ConversationsLastStreamLinkImpl : EntityImpl<ConversationsLastStreamLink>, ConversationsLastStreamLink, MenuItem, IVisibleEntity, IEntity, IConversationsLastStreamLink, IMenuItem, IIVisibleEntity {
		/// <summary>
		/// Only the fields shared by every menu item in this namespace, with nothing specific to
		/// this type; all start null.
		/// </summary>
		private string _Title;
		private string _Description;
		private string _HelpTopic;
		private Page _RedirectIfInvisible;
		private string _Color;
		private string _IconName;
		private string _CssClass;
		private Menu _ParentMenu;
		private Predicate _VisibleIf;
		/// <summary>
		/// Sets no field, so a new link has no parent menu and no visibility Predicate.
		/// </summary>
		public ConversationsLastStreamLinkImpl(string id, IEntityRepository repository)
			: base(id, repository)
		{
		}

		public string Title {
			get {
				return this._Title;
			}
			set {
				if (value == this._Title) {
					return;
				}
				this._Title = value;
				AnnounceChanged();
			}
		}

		public string Description {
			get {
				return this._Description;
			}
			set {
				if (value == this._Description) {
					return;
				}
				this._Description = value;
				AnnounceChanged();
			}
		}

		public string HelpTopic {
			get {
				return this._HelpTopic;
			}
			set {
				if (value == this._HelpTopic) {
					return;
				}
				this._HelpTopic = value;
				AnnounceChanged();
			}
		}

		public Page RedirectIfInvisible {
			get {
				return this._RedirectIfInvisible;
			}
			set {
				if (ReferenceEquals(value, this._RedirectIfInvisible)) {
					return;
				}
				this._RedirectIfInvisible = value;
				AnnounceChanged();
			}
		}

		public string Color {
			get {
				return this._Color;
			}
			set {
				if (value == this._Color) {
					return;
				}
				this._Color = value;
				AnnounceChanged();
			}
		}

		public string IconName {
			get {
				return this._IconName;
			}
			set {
				if (value == this._IconName) {
					return;
				}
				this._IconName = value;
				AnnounceChanged();
			}
		}

		public string CssClass {
			get {
				return this._CssClass;
			}
			set {
				if (value == this._CssClass) {
					return;
				}
				this._CssClass = value;
				AnnounceChanged();
			}
		}

		public Menu ParentMenu {
			get {
				return this._ParentMenu;
			}
			set {
				// Same-menu assignment returns early with no menu calls and no announcement.
				if (ReferenceEquals(value, this._ParentMenu)) {
					return;
				}
				// Old menu first, then the field, then the new menu: moving from A to B leaves the
				// item in B's Items only, and moving to null leaves it in no menu.
				if (this._ParentMenu != null) {
					((IMenu)this._ParentMenu).RemoveFromItems((IMenuItem)this);
				}
				this._ParentMenu = value;
				if (this._ParentMenu != null) {
					((IMenu)this._ParentMenu).AddToItems((IMenuItem)this);
				}
				AnnounceChanged();
			}
		}

		/// <summary>
		/// Detaches from the previous menu and stores the new one, leaving AddToItems and
		/// AnnounceChanged to other code.
		/// </summary>
		void IMenuItem.AddToParentMenu(Menu value) {
			if (!ReferenceEquals(this._ParentMenu, value)) {
				if (this._ParentMenu != null) {
					((IMenu)this._ParentMenu).RemoveFromItems((IMenuItem)this);
				}
				this._ParentMenu = value;
			}
		}

		/// <summary>
		/// Only clears the parent when the named menu is the current one.
		/// </summary>
		void IMenuItem.RemoveFromParentMenu(Menu value) {
			if (ReferenceEquals(this._ParentMenu, value)) {
				this._ParentMenu = null;
			}
		}
		/// <summary>
		/// Identity comparison: a new Predicate instance is announced even if it behaves like the
		/// old one.
		/// </summary>
		public Predicate VisibleIf {
			get {
				return this._VisibleIf;
			}
			set {
				if (ReferenceEquals(value, this._VisibleIf)) {
					return;
				}
				this._VisibleIf = value;
				AnnounceChanged();
			}
		}
	}
}

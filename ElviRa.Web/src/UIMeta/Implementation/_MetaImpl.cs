/*
 * Entity classes for UI metadata: release forecast settings and their calculations, and a tree of
 * menus, pages and spacers, each built on EntityImpl with an id and a repository. Scalar and
 * reference properties share one setter pattern: an equal value returns early, otherwise the field
 * is stored and base.AnnounceChanged() is called. Collection members are vectors created once in
 * the constructor and exposed without a setter, so callers change their contents, not the
 * instance. Menu membership is kept on both sides through the explicit IMenu and IMenuItem
 * methods: an item's ParentMenu and the parent's Items stay in step, and ColumnedMenu columns and
 * footers follow the same scheme. Other references, such as forecast to calculation, page to
 * Reports and switch menu to candidates, are stored on one side only.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ElviRa.Domain;
using ElviRa.EntityStorage;
using ElviRa.EntityStorage.Impl;

using System.Drawing;
using ElviRa.EntityStorage;
using ElviRa.Web.Util;



namespace ElviRa.Web.UIMeta.Implementation
{
    /// <summary>
    /// Implementation of the ReleaseForecast entity. It holds the query applicators and colour list
    /// as vectors, plus one reference each to a remaining-estimate calculation and a
    /// projected-velocity calculation.
    /// </summary>
    [ImplementsEntity(typeof(ReleaseForecast))]
    internal sealed class ReleaseForecastImpl : EntityImpl<ReleaseForecast>,
        ReleaseForecast, IEntity, IReleaseForecast
    {
        /// <summary>
        /// Both vectors are built here from the same repository the entity was created with. The
        /// properties expose them without a setter, so each vector instance lasts as long as the
        /// entity.
        /// </summary>
        public ReleaseForecastImpl(string id, IEntityRepository repository) : base(id, repository)
        {
            _QueryApplicators = new ValueVector<string>(repository);
            _Colors = new ValueVector<System.Drawing.Color>(repository);
        }

        /// <summary>
        /// Plain string values; ValueVector carries no back-reference logic, unlike the
        /// EntityVector subclasses further down.
        /// </summary>
        private ValueVector<string> _QueryApplicators;
        public Vector<string> QueryApplicators { get { return _QueryApplicators; } }

        private RemainingEstimateCalculation _RemainingEstimate;
        /// <summary>
        /// Only this field is set. The calculation's own Forecast property is not touched, so the
        /// two sides must be assigned separately if both are wanted.
        /// </summary>
        public RemainingEstimateCalculation RemainingEstimate
        {
            get { return _RemainingEstimate; }
            set
            {
                // Both operands are interface-typed, so == compares references. Assigning the same
                // calculation instance again returns before AnnounceChanged and raises no change.
                if (value == _RemainingEstimate) return;
                _RemainingEstimate = value;
                base.AnnounceChanged();
            }
        }
        private ProjectedVelocityCalculation _ProjectedVelocity;
        public ProjectedVelocityCalculation ProjectedVelocity
        {
            get { return _ProjectedVelocity; }
            set
            {
                if (value == _ProjectedVelocity) return;
                _ProjectedVelocity = value;
                base.AnnounceChanged();
            }
        }
        /// <summary>
        /// Holds System.Drawing.Color structs, which compare by value, not by entity identity.
        /// </summary>
        private ValueVector<System.Drawing.Color> _Colors;
        public Vector<System.Drawing.Color> Colors { get { return _Colors; } }
    }

    /// <summary>
    /// Remaining-estimate calculation entity. It implements ReleaseForecastEntryCalculation as
    /// well, but FilterTitle, Forecast and FilterGadgetPath are declared again as fields here
    /// rather than inherited from the entry-calculation class.
    /// </summary>
    [ImplementsEntity(typeof(RemainingEstimateCalculation))]
    internal sealed class RemainingEstimateCalculationImpl : EntityImpl<RemainingEstimateCalculation>,
        RemainingEstimateCalculation, ReleaseForecastEntryCalculation, IEntity, IRemainingEstimateCalculation, IReleaseForecastEntryCalculation
    {
        public RemainingEstimateCalculationImpl(string id, IEntityRepository repository) : base(id, repository)
        {
            // Only the filter vector needs construction; the scalar and reference fields start at
            // null until a setter runs.
            _StoryQueryFilters = new ValueVector<string>(repository);
        }

        private ValueVector<string> _StoryQueryFilters;
        /// <summary>
        /// Read-only property over a vector whose contents callers edit in place; there is no
        /// setter to swap the vector out.
        /// </summary>
        public Vector<string> StoryQueryFilters { get { return _StoryQueryFilters; } }

        private string _FilterTitle;
        public string FilterTitle
        {
            get { return _FilterTitle; }
            set
            {
                // String == compares by value, so assigning an equal but separate string does not
                // announce a change. null and an empty string are unequal, so moving between them
                // does.
                if (value == _FilterTitle) return;
                _FilterTitle = value;
                base.AnnounceChanged();
            }
        }
        private ReleaseForecast _Forecast;
        /// <summary>
        /// Back-reference to the owning forecast, stored on this side only. The forecast's
        /// RemainingEstimate is not updated here.
        /// </summary>
        public ReleaseForecast Forecast
        {
            get { return _Forecast; }
            set
            {
                // Reference comparison on the interface type: only a different forecast instance,
                // or null versus non-null, counts as a change.
                if (value == _Forecast) return;
                _Forecast = value;
                base.AnnounceChanged();
            }
        }
        private string _FilterGadgetPath;
        /// <summary>
        /// Stored and compared like FilterTitle. No format check is made on the path text.
        /// </summary>
        public string FilterGadgetPath
        {
            get { return _FilterGadgetPath; }
            set
            {
                if (value == _FilterGadgetPath) return;
                _FilterGadgetPath = value;
                base.AnnounceChanged();
            }
        }
    }
    /// <summary>
    /// Projected-velocity calculation entity. Its members and setter behaviour match
    /// RemainingEstimateCalculationImpl field for field; only the entity type it implements
    /// differs.
    /// </summary>
    [ImplementsEntity(typeof(ProjectedVelocityCalculation))]
    internal sealed class ProjectedVelocityCalculationImpl : EntityImpl<ProjectedVelocityCalculation>,
        ProjectedVelocityCalculation, ReleaseForecastEntryCalculation, IEntity, IProjectedVelocityCalculation, IReleaseForecastEntryCalculation
    {
        public ProjectedVelocityCalculationImpl(string id, IEntityRepository repository) : base(id, repository)
        {
            // A separate vector per instance, so filters added to one calculation never appear in
            // another.
            _StoryQueryFilters = new ValueVector<string>(repository);
        }

        private ValueVector<string> _StoryQueryFilters;
        public Vector<string> StoryQueryFilters { get { return _StoryQueryFilters; } }

        private string _FilterTitle;
        public string FilterTitle
        {
            get { return _FilterTitle; }
            set
            {
                if (value == _FilterTitle) return;
                _FilterTitle = value;
                base.AnnounceChanged();
            }
        }
        /// <summary>
        /// Like the remaining-estimate calculation, setting this does not write the forecast's
        /// ProjectedVelocity property.
        /// </summary>
        private ReleaseForecast _Forecast;
        public ReleaseForecast Forecast
        {
            get { return _Forecast; }
            set
            {
                if (value == _Forecast) return;
                _Forecast = value;
                base.AnnounceChanged();
            }
        }
        private string _FilterGadgetPath;
        public string FilterGadgetPath
        {
            get { return _FilterGadgetPath; }
            set
            {
                if (value == _FilterGadgetPath) return;
                _FilterGadgetPath = value;
                base.AnnounceChanged();
            }
        }
    }
    /// <summary>
    /// Implementation of the base entry-calculation entity. It has the shared FilterTitle, Forecast
    /// and FilterGadgetPath members but no StoryQueryFilters vector, so its constructor only
    /// forwards to the base.
    /// </summary>
    [ImplementsEntity(typeof(ReleaseForecastEntryCalculation))]
    internal sealed class ReleaseForecastEntryCalculationImpl : EntityImpl<ReleaseForecastEntryCalculation>,
        ReleaseForecastEntryCalculation, IEntity, IReleaseForecastEntryCalculation
    {
        public ReleaseForecastEntryCalculationImpl(string id, IEntityRepository repository) : base(id, repository)
        {
        }

        private string _FilterTitle;
        public string FilterTitle
        {
            get { return _FilterTitle; }
            set
            {
                if (value == _FilterTitle) return;
                _FilterTitle = value;
                base.AnnounceChanged();
            }
        }
        private ReleaseForecast _Forecast;
        public ReleaseForecast Forecast
        {
            get { return _Forecast; }
            set
            {
                // Reference equality on ReleaseForecast decides whether AnnounceChanged runs.
                if (value == _Forecast) return;
                _Forecast = value;
                base.AnnounceChanged();
            }
        }
        private string _FilterGadgetPath;
        public string FilterGadgetPath
        {
            get { return _FilterGadgetPath; }
            set
            {
                if (value == _FilterGadgetPath) return;
                _FilterGadgetPath = value;
                base.AnnounceChanged();
            }
        }
    }
    /// <summary>
    /// Customization entity that holds direct numbers instead of references to calculation
    /// entities: a remaining estimate, a projected velocity, a start date and a period length.
    /// </summary>
    [ImplementsEntity(typeof(ReleaseForecastCustomization))]
    internal sealed class ReleaseForecastCustomizationImpl : EntityImpl<ReleaseForecastCustomization>,
        ReleaseForecastCustomization, IEntity, IReleaseForecastCustomization
    {
        public ReleaseForecastCustomizationImpl(string id, IEntityRepository repository) : base(id, repository)
        {
        }

        private decimal _RemainingEstimate;
        /// <summary>
        /// Same name as the forecast's RemainingEstimate, but here it is a decimal value, not a
        /// calculation entity.
        /// </summary>
        public decimal RemainingEstimate
        {
            get { return _RemainingEstimate; }
            set
            {
                // Decimal == compares numeric value, ignoring scale. Setting 1.00m over a stored
                // 1.0m returns early and does not announce a change.
                if (value == _RemainingEstimate) return;
                _RemainingEstimate = value;
                base.AnnounceChanged();
            }
        }
        private decimal _ProjectedVelocity;
        /// <summary>
        /// Stored as given. No sign or range check is made, so zero or negative velocities are
        /// kept.
        /// </summary>
        public decimal ProjectedVelocity
        {
            get { return _ProjectedVelocity; }
            set
            {
                if (value == _ProjectedVelocity) return;
                _ProjectedVelocity = value;
                base.AnnounceChanged();
            }
        }
        private DateTime _StartDate;
        public DateTime StartDate
        {
            get { return _StartDate; }
            set
            {
                // DateTime == compares Ticks only. Assigning the same instant with a different
                // DateTimeKind is treated as unchanged and does not announce.
                if (value == _StartDate) return;
                _StartDate = value;
                base.AnnounceChanged();
            }
        }
        private Duration _PeriodLength;
        public Duration PeriodLength
        {
            get { return _PeriodLength; }
            set
            {
                // The equality operator Duration defines decides whether this assignment counts as
                // a change.
                if (value == _PeriodLength) return;
                _PeriodLength = value;
                base.AnnounceChanged();
            }
        }
    }
    /// <summary>
    /// Customization for the velocity calculation: a mode enum and a period count, both plain
    /// values.
    /// </summary>
    [ImplementsEntity(typeof(ProjectedVelocityCalculationCustomization))]
    internal sealed class ProjectedVelocityCalculationCustomizationImpl : EntityImpl<ProjectedVelocityCalculationCustomization>,
        ProjectedVelocityCalculationCustomization, IEntity, IProjectedVelocityCalculationCustomization
    {
        public ProjectedVelocityCalculationCustomizationImpl(string id, IEntityRepository repository) : base(id, repository)
        {
        }

        private VelocityCalculationMode _VelocityCalculationMode;
        public VelocityCalculationMode VelocityCalculationMode
        {
            get { return _VelocityCalculationMode; }
            set
            {
                // Enum values compare by their underlying number, so any value, including one not
                // named in the enum, is stored if it differs.
                if (value == _VelocityCalculationMode) return;
                _VelocityCalculationMode = value;
                base.AnnounceChanged();
            }
        }

        private int _Periods;
        /// <summary>
        /// Any int is accepted, including zero or negatives; callers that divide by or loop over
        /// this count have to handle those values themselves.
        /// </summary>
        public int Periods
        {
            get { return _Periods; }
            set
            {
                if (value == _Periods) return;
                _Periods = value;
                base.AnnounceChanged();
            }
        }
    }
    /// <summary>
    /// Implementation for the IVisibleEntity entity type, holding only the VisibleIf predicate. Its
    /// constructor does nothing beyond the base call.
    /// </summary>
    [ImplementsEntity(typeof(IVisibleEntity))]
    internal sealed class IVisibleEntityImpl : EntityImpl<IVisibleEntity>,
        IVisibleEntity, IEntity, IIVisibleEntity
    {
        public IVisibleEntityImpl(string id, IEntityRepository repository)
            : base(id, repository)
        { }


        private Predicate _VisibleIf;
        /// <summary>
        /// Stored as a reference; whether the predicate holds is not evaluated here.
        /// </summary>
        public Predicate VisibleIf
        {
            get { return _VisibleIf; }
            set
            {
                if (value == _VisibleIf) return;
                _VisibleIf = value;
                base.AnnounceChanged();
            }
        }
    }
    /// <summary>
    /// Plain menu entry. Besides display strings it has a visibility predicate, a redirect page and
    /// a ParentMenu link that is kept in step with that menu's Items vector.
    /// </summary>
    [ImplementsEntity(typeof(MenuItem))]
    internal sealed class MenuItemImpl : EntityImpl<MenuItem>,
        MenuItem, IVisibleEntity, IEntity, IMenuItem, IIVisibleEntity
    {
        public MenuItemImpl(string id, IEntityRepository repository) : base(id, repository)
        { }

        private string _Title;
        public string Title
        {
            get { return _Title; }
            set
            {
                if (value == _Title) return;
                _Title = value;
                base.AnnounceChanged();
            }
        }
        private string _Description;
        public string Description
        {
            get { return _Description; }
            set
            {
                if (value == _Description) return;
                _Description = value;
                base.AnnounceChanged();
            }
        }
        private string _HelpTopic;
        public string HelpTopic
        {
            get { return _HelpTopic; }
            set
            {
                if (value == _HelpTopic) return;
                _HelpTopic = value;
                base.AnnounceChanged();
            }
        }
        private Page _RedirectIfInvisible;
        /// <summary>
        /// One-way reference to a page. The target page gets no back-link, unlike ParentMenu below.
        /// </summary>
        public Page RedirectIfInvisible
        {
            get { return _RedirectIfInvisible; }
            set
            {
                if (value == _RedirectIfInvisible) return;
                _RedirectIfInvisible = value;
                base.AnnounceChanged();
            }
        }
        private string _Color;
        /// <summary>
        /// Colour kept as free text here, unlike the forecast's System.Drawing.Color vector.
        /// </summary>
        public string Color
        {
            get { return _Color; }
            set
            {
                if (value == _Color) return;
                _Color = value;
                base.AnnounceChanged();
            }
        }
        private string _IconName;
        public string IconName
        {
            get { return _IconName; }
            set
            {
                if (value == _IconName) return;
                _IconName = value;
                base.AnnounceChanged();
            }
        }
        private string _CssClass;
        public string CssClass
        {
            get { return _CssClass; }
            set
            {
                if (value == _CssClass) return;
                _CssClass = value;
                base.AnnounceChanged();
            }
        }
        private Menu _ParentMenu;
        /// <summary>
        /// Keeps both sides of the membership in step. Example: moving an item from menu A to menu
        /// B removes it from A.Items, stores B, then adds it to B.Items, and announces one change
        /// at the end.
        /// </summary>
        public Menu ParentMenu
        {
            get { return _ParentMenu; }
            set
            {
                // Same menu instance means no vector traffic and no announcement, so reassigning
                // the current parent is cheap and produces no events.
                if (value == _ParentMenu) return;
                // This runs while the field still points to the old menu. If removal leads back
                // into RemoveFromParentMenu(old), the reference check there still matches, and the
                // assignment on the next line then overwrites the cleared field.
                if (_ParentMenu != null)
                    ((IMenu)(object)_ParentMenu).RemoveFromItems(this);
                _ParentMenu = value;
                // The field is already the new menu when AddToItems runs. If that add leads into
                // AddToParentMenu(this menu), its reference check finds them equal and does
                // nothing, so the item is not added twice.
                if (_ParentMenu != null)
                    ((IMenu)(object)_ParentMenu).AddToItems(this);
                base.AnnounceChanged();
            }
        }

        /// <summary>
        /// Menu-side entry point used by ItemsVector.Connect when an item is put straight into a
        /// menu's Items. It detaches the item from any previous menu and records the new one, but
        /// does not call AddToItems (the caller is already adding it) and does not announce a
        /// change.
        /// </summary>
        void IMenuItem.AddToParentMenu(Menu value)
        {
            // The object casts force reference comparison, so only a different menu instance
            // triggers the move.
            if ((object)_ParentMenu != (object)value)
            {
                // Without this removal, an item moved by adding it to a second menu's Items would
                // stay listed in the first menu as well.
                if (_ParentMenu != null)
                    ((IMenu)(object)_ParentMenu).RemoveFromItems(this);
                _ParentMenu = value;
            }
        }

        /// <summary>
        /// Called from ItemsVector.Disconnect. It clears the parent only if the given menu is still
        /// the current one, so a late disconnect from a menu the item has already left keeps the
        /// newer parent.
        /// </summary>
        void IMenuItem.RemoveFromParentMenu(Menu value)
        {
            if ((object)_ParentMenu == (object)value)
            {
                _ParentMenu = null;
            }
        }
        private Predicate _VisibleIf;
        public Predicate VisibleIf
        {
            get { return _VisibleIf; }
            set
            {
                if (value == _VisibleIf) return;
                _VisibleIf = value;
                base.AnnounceChanged();
            }
        }
    }
    /// <summary>
    /// Page entity. It is also a MenuItem and IVisibleEntity, so a page can sit in a menu's Items
    /// and carries the same ParentMenu synchronisation as MenuItemImpl, plus page-specific layout,
    /// concept, popup, print and display settings.
    /// </summary>
    [ImplementsEntity(typeof(Page))]
    internal sealed class PageImpl : EntityImpl<Page>,
        Page, MenuItem, IVisibleEntity, IEntity, IPage, IMenuItem, IIVisibleEntity
    {
        public PageImpl(string id, IEntityRepository repository) : base(id, repository)
        { }

        private PageLayout _Layout;
        public PageLayout Layout
        {
            get { return _Layout; }
            set
            {
                if (value == _Layout) return;
                _Layout = value;
                base.AnnounceChanged();
            }
        }
        private string _Concept;
        public string Concept
        {
            get { return _Concept; }
            set
            {
                if (value == _Concept) return;
                _Concept = value;
                base.AnnounceChanged();
            }
        }
        private bool _IsPopup;
        public bool IsPopup
        {
            get { return _IsPopup; }
            set
            {
                // bool comparison: only a real flip from false to true or back announces a change.
                if (value == _IsPopup) return;
                _IsPopup = value;
                base.AnnounceChanged();
            }
        }
        private bool _HasPrintOption;
        public bool HasPrintOption
        {
            get { return _HasPrintOption; }
            set
            {
                if (value == _HasPrintOption) return;
                _HasPrintOption = value;
                base.AnnounceChanged();
            }
        }
        private DisplayMode _DisplayMode;
        public DisplayMode DisplayMode
        {
            get { return _DisplayMode; }
            set
            {
                if (value == _DisplayMode) return;
                _DisplayMode = value;
                base.AnnounceChanged();
            }
        }

        private Menu _Reports;
        /// <summary>
        /// A menu attached to the page, stored one way only. Unlike ParentMenu, setting it does not
        /// place the page in that menu's Items or change the menu's own parent links.
        /// </summary>
        public Menu Reports
        {
            get { return _Reports; }
            set
            {
                if (value == _Reports) return;
                _Reports = value;
                base.AnnounceChanged();
            }
        }
        private string _Title;
        public string Title
        {
            get { return _Title; }
            set
            {
                if (value == _Title) return;
                _Title = value;
                base.AnnounceChanged();
            }
        }
        private string _Description;
        public string Description
        {
            get { return _Description; }
            set
            {
                if (value == _Description) return;
                _Description = value;
                base.AnnounceChanged();
            }
        }
        private string _HelpTopic;
        public string HelpTopic
        {
            get { return _HelpTopic; }
            set
            {
                if (value == _HelpTopic) return;
                _HelpTopic = value;
                base.AnnounceChanged();
            }
        }
        private Page _RedirectIfInvisible;
        public Page RedirectIfInvisible
        {
            get { return _RedirectIfInvisible; }
            set
            {
                if (value == _RedirectIfInvisible) return;
                _RedirectIfInvisible = value;
                base.AnnounceChanged();
            }
        }
        private string _Color;
        public string Color
        {
            get { return _Color; }
            set
            {
                if (value == _Color) return;
                _Color = value;
                base.AnnounceChanged();
            }
        }
        private string _IconName;
        public string IconName
        {
            get { return _IconName; }
            set
            {
                if (value == _IconName) return;
                _IconName = value;
                base.AnnounceChanged();
            }
        }
        private string _CssClass;
        public string CssClass
        {
            get { return _CssClass; }
            set
            {
                if (value == _CssClass) return;
                _CssClass = value;
                base.AnnounceChanged();
            }
        }
        private Menu _ParentMenu;
        /// <summary>
        /// Same two-sided protocol as MenuItemImpl.ParentMenu. A page assigned here shows up in the
        /// parent's Items, and removal from that menu's Items clears this field through
        /// IMenuItem.RemoveFromParentMenu.
        /// </summary>
        public Menu ParentMenu
        {
            get { return _ParentMenu; }
            set
            {
                if (value == _ParentMenu) return;
                if (_ParentMenu != null)
                    ((IMenu)(object)_ParentMenu).RemoveFromItems(this);
                _ParentMenu = value;
                if (_ParentMenu != null)
                    ((IMenu)(object)_ParentMenu).AddToItems(this);
                base.AnnounceChanged();
            }
        }

        /// <summary>
        /// Explicit IMenuItem method, reachable only through the interface cast that ItemsVector
        /// uses. It moves the page between menus without AnnounceChanged.
        /// </summary>
        void IMenuItem.AddToParentMenu(Menu value)
        {
            if ((object)_ParentMenu != (object)value)
            {
                if (_ParentMenu != null)
                    ((IMenu)(object)_ParentMenu).RemoveFromItems(this);
                _ParentMenu = value;
            }
        }

        /// <summary>
        /// Ignores calls naming a menu other than the current parent.
        /// </summary>
        void IMenuItem.RemoveFromParentMenu(Menu value)
        {
            if ((object)_ParentMenu == (object)value)
            {
                _ParentMenu = null;
            }
        }
        private Predicate _VisibleIf;
        public Predicate VisibleIf
        {
            get { return _VisibleIf; }
            set
            {
                if (value == _VisibleIf) return;
                _VisibleIf = value;
                base.AnnounceChanged();
            }
        }
    }
    /// <summary>
    /// Menu entity. It is itself a MenuItem, so menus nest through ParentMenu and Items. It can
    /// also be a column of a ColumnedMenu and, through a separate link, part of a ColumnedMenu
    /// footer. Each of these links is kept two-sided through explicit interface methods.
    /// </summary>
    [ImplementsEntity(typeof(Menu))]
    internal sealed class MenuImpl : EntityImpl<Menu>,
        Menu, MenuItem, IVisibleEntity, IEntity, IMenu, IMenuItem, IIVisibleEntity
    {
        /// <summary>
        /// Items collection that tells each item about its owning menu. Connect and Disconnect
        /// forward to the item's explicit IMenuItem methods with _thisEntity, the menu passed in at
        /// construction.
        /// </summary>
        private sealed class ItemsVector : EntityVector<Menu, MenuItem>
        {
            public ItemsVector(Menu thisEntity, IEntityRepository repository) : base(thisEntity, repository)
            { }
            /// <summary>
            /// Calls AddToParentMenu on the item, which moves the item out of any previous menu's
            /// Items and records this menu, without announcing a change.
            /// </summary>
            protected override void Connect(MenuItem value)
            {
                ((IMenuItem)(object)value).AddToParentMenu(_thisEntity);
            }
            /// <summary>
            /// Calls RemoveFromParentMenu, which clears the item's parent only if it is still this
            /// menu.
            /// </summary>
            protected override void Disconnect(MenuItem value)
            {
                ((IMenuItem)(object)value).RemoveFromParentMenu(_thisEntity);
            }
        }
        /// <summary>
        /// Readonly and created in the constructor, so the Items property always returns this same
        /// vector.
        /// </summary>
        private readonly ItemsVector _Items;

        public MenuImpl(string id, IEntityRepository repository) : base(id, repository)
        {
            // Passing this gives the vector the owning menu that its Connect and Disconnect hand
            // to each item.
            _Items = new ItemsVector(this, repository);
        }

        public Vector<MenuItem> Items { get { return _Items; } }


        /// <summary>
        /// Called from an item's ParentMenu setter. Going through ICollection&lt;MenuItem&gt;.Add
        /// puts the add through the vector's own add path rather than touching the item's fields
        /// directly.
        /// </summary>
        void IMenu.AddToItems(MenuItem value)
        {
            ((ICollection<MenuItem>)_Items).Add(value);
        }

        /// <summary>
        /// Counterpart used when an item's ParentMenu changes away from this menu. It goes through
        /// ICollection&lt;MenuItem&gt;.Remove.
        /// </summary>
        void IMenu.RemoveFromItems(MenuItem value)
        {
            ((ICollection<MenuItem>)_Items).Remove(value);
        }
        private ColumnedMenu _ParentColumnedMenu;
        /// <summary>
        /// Two-sided link to the ColumnedMenu whose Columns contain this menu. It follows the same
        /// remove-assign-add order as ParentMenu: removal from the old menu's Columns happens while
        /// the field still names it, and the add happens after the field already names the new one.
        /// </summary>
        public ColumnedMenu ParentColumnedMenu
        {
            get { return _ParentColumnedMenu; }
            set
            {
                if (value == _ParentColumnedMenu) return;
                if (_ParentColumnedMenu != null)
                    ((IColumnedMenu)(object)_ParentColumnedMenu).RemoveFromColumns(this);
                _ParentColumnedMenu = value;
                if (_ParentColumnedMenu != null)
                    ((IColumnedMenu)(object)_ParentColumnedMenu).AddToColumns(this);
                base.AnnounceChanged();
            }
        }

        /// <summary>
        /// Columned-menu-side entry point. It drops this menu from the previous columned menu's
        /// Columns and records the new parent, without adding to Columns or announcing a change.
        /// </summary>
        void IMenu.AddToParentColumnedMenu(ColumnedMenu value)
        {
            if ((object)_ParentColumnedMenu != (object)value)
            {
                if (_ParentColumnedMenu != null)
                    ((IColumnedMenu)(object)_ParentColumnedMenu).RemoveFromColumns(this);
                _ParentColumnedMenu = value;
            }
        }

        /// <summary>
        /// Clears the column parent only when the given columned menu is the current one.
        /// </summary>
        void IMenu.RemoveFromParentColumnedMenu(ColumnedMenu value)
        {
            if ((object)_ParentColumnedMenu == (object)value)
            {
                _ParentColumnedMenu = null;
            }
        }
        private ColumnedMenu _FooterParent;
        /// <summary>
        /// Footer membership, kept separately from ParentColumnedMenu. A menu can be a column of
        /// one ColumnedMenu and in the footer of the same or another one at once, and each link is
        /// synchronised on its own.
        /// </summary>
        public ColumnedMenu FooterParent
        {
            get { return _FooterParent; }
            set
            {
                if (value == _FooterParent) return;
                // Removal goes through RemoveFromFooter on the old parent, not RemoveFromColumns;
                // the two lists on a ColumnedMenu are maintained independently.
                if (_FooterParent != null)
                    ((IColumnedMenu)(object)_FooterParent).RemoveFromFooter(this);
                _FooterParent = value;
                if (_FooterParent != null)
                    ((IColumnedMenu)(object)_FooterParent).AddToFooter(this);
                base.AnnounceChanged();
            }
        }

        /// <summary>
        /// Footer counterpart of AddToParentColumnedMenu: it detaches from the previous footer and
        /// stores the new parent, with no announcement.
        /// </summary>
        void IMenu.AddToFooterParent(ColumnedMenu value)
        {
            if ((object)_FooterParent != (object)value)
            {
                if (_FooterParent != null)
                    ((IColumnedMenu)(object)_FooterParent).RemoveFromFooter(this);
                _FooterParent = value;
            }
        }

        /// <summary>
        /// A stale footer removal naming another columned menu leaves the field unchanged.
        /// </summary>
        void IMenu.RemoveFromFooterParent(ColumnedMenu value)
        {
            if ((object)_FooterParent == (object)value)
            {
                _FooterParent = null;
            }
        }
        private string _Title;
        public string Title
        {
            get { return _Title; }
            set
            {
                if (value == _Title) return;
                _Title = value;
                base.AnnounceChanged();
            }
        }
        private string _Description;
        public string Description
        {
            get { return _Description; }
            set
            {
                if (value == _Description) return;
                _Description = value;
                base.AnnounceChanged();
            }
        }
        private string _HelpTopic;
        public string HelpTopic
        {
            get { return _HelpTopic; }
            set
            {
                if (value == _HelpTopic) return;
                _HelpTopic = value;
                base.AnnounceChanged();
            }
        }
        private Page _RedirectIfInvisible;
        public Page RedirectIfInvisible
        {
            get { return _RedirectIfInvisible; }
            set
            {
                if (value == _RedirectIfInvisible) return;
                _RedirectIfInvisible = value;
                base.AnnounceChanged();
            }
        }
        private string _Color;
        public string Color
        {
            get { return _Color; }
            set
            {
                if (value == _Color) return;
                _Color = value;
                base.AnnounceChanged();
            }
        }
        private string _IconName;
        public string IconName
        {
            get { return _IconName; }
            set
            {
                if (value == _IconName) return;
                _IconName = value;
                base.AnnounceChanged();
            }
        }
        private string _CssClass;
        public string CssClass
        {
            get { return _CssClass; }
            set
            {
                if (value == _CssClass) return;
                _CssClass = value;
                base.AnnounceChanged();
            }
        }
        private Menu _ParentMenu;
        /// <summary>
        /// Because MenuImpl is also a MenuItem, assigning another menu here nests this menu inside
        /// that menu's Items, using the same protocol as plain items.
        /// </summary>
        public Menu ParentMenu
        {
            get { return _ParentMenu; }
            set
            {
                if (value == _ParentMenu) return;
                if (_ParentMenu != null)
                    ((IMenu)(object)_ParentMenu).RemoveFromItems(this);
                _ParentMenu = value;
                if (_ParentMenu != null)
                    ((IMenu)(object)_ParentMenu).AddToItems(this);
                base.AnnounceChanged();
            }
        }

        /// <summary>
        /// Reached when this menu is added to another menu's Items vector, through that vector's
        /// Connect.
        /// </summary>
        void IMenuItem.AddToParentMenu(Menu value)
        {
            if ((object)_ParentMenu != (object)value)
            {
                if (_ParentMenu != null)
                    ((IMenu)(object)_ParentMenu).RemoveFromItems(this);
                _ParentMenu = value;
            }
        }

        void IMenuItem.RemoveFromParentMenu(Menu value)
        {
            if ((object)_ParentMenu == (object)value)
            {
                _ParentMenu = null;
            }
        }
        private Predicate _VisibleIf;
        public Predicate VisibleIf
        {
            get { return _VisibleIf; }
            set
            {
                if (value == _VisibleIf) return;
                _VisibleIf = value;
                base.AnnounceChanged();
            }
        }
    }
    /// <summary>
    /// Spacer entry in a menu. It has the full MenuItem member set, including ParentMenu
    /// synchronisation, though no spacer-specific members.
    /// </summary>
    [ImplementsEntity(typeof(MenuSpacer))]
    internal sealed class MenuSpacerImpl : EntityImpl<MenuSpacer>,
        MenuSpacer, MenuItem, IVisibleEntity, IEntity, IMenuSpacer, IMenuItem, IIVisibleEntity
    {
        public MenuSpacerImpl(string id, IEntityRepository repository) : base(id, repository)
        { }

        private string _Title;
        public string Title
        {
            get { return _Title; }
            set
            {
                if (value == _Title) return;
                _Title = value;
                base.AnnounceChanged();
            }
        }
        private string _Description;
        public string Description
        {
            get { return _Description; }
            set
            {
                if (value == _Description) return;
                _Description = value;
                base.AnnounceChanged();
            }
        }
        private string _HelpTopic;
        public string HelpTopic
        {
            get { return _HelpTopic; }
            set
            {
                if (value == _HelpTopic) return;
                _HelpTopic = value;
                base.AnnounceChanged();
            }
        }
        private Page _RedirectIfInvisible;
        public Page RedirectIfInvisible
        {
            get { return _RedirectIfInvisible; }
            set
            {
                if (value == _RedirectIfInvisible) return;
                _RedirectIfInvisible = value;
                base.AnnounceChanged();
            }
        }
        private string _Color;
        public string Color
        {
            get { return _Color; }
            set
            {
                if (value == _Color) return;
                _Color = value;
                base.AnnounceChanged();
            }
        }
        private string _IconName;
        public string IconName
        {
            get { return _IconName; }
            set
            {
                if (value == _IconName) return;
                _IconName = value;
                base.AnnounceChanged();
            }
        }
        private string _CssClass;
        public string CssClass
        {
            get { return _CssClass; }
            set
            {
                if (value == _CssClass) return;
                _CssClass = value;
                base.AnnounceChanged();
            }
        }
        private Menu _ParentMenu;
        public Menu ParentMenu
        {
            get { return _ParentMenu; }
            set
            {
                if (value == _ParentMenu) return;
                // Leaves the old menu's Items before the field changes, as in the other MenuItem
                // implementations.
                if (_ParentMenu != null)
                    ((IMenu)(object)_ParentMenu).RemoveFromItems(this);
                _ParentMenu = value;
                if (_ParentMenu != null)
                    ((IMenu)(object)_ParentMenu).AddToItems(this);
                base.AnnounceChanged();
            }
        }

        void IMenuItem.AddToParentMenu(Menu value)
        {
            if ((object)_ParentMenu != (object)value)
            {
                if (_ParentMenu != null)
                    ((IMenu)(object)_ParentMenu).RemoveFromItems(this);
                _ParentMenu = value;
            }
        }

        void IMenuItem.RemoveFromParentMenu(Menu value)
        {
            if ((object)_ParentMenu == (object)value)
            {
                _ParentMenu = null;
            }
        }
        private Predicate _VisibleIf;
        public Predicate VisibleIf
        {
            get { return _VisibleIf; }
            set
            {
                if (value == _VisibleIf) return;
                _VisibleIf = value;
                base.AnnounceChanged();
            }
        }
    }
    /// <summary>
    /// Switch menu entity that holds a list of candidate menus.
    /// </summary>
    [ImplementsEntity(typeof(SwitchMenu))]
    internal sealed class SwitchMenuImpl : EntityImpl<SwitchMenu>,
        SwitchMenu, IEntity, ISwitchMenu
    {
        /// <summary>
        /// Unlike ItemsVector, Connect and Disconnect here do nothing, so adding a menu as a
        /// candidate leaves that menu's ParentMenu, ParentColumnedMenu and FooterParent unchanged.
        /// A menu can therefore be a candidate of any number of switch menus while still sitting in
        /// a regular menu.
        /// </summary>
        private sealed class CandidatesVector : EntityVector<SwitchMenu, Menu>
        {
            public CandidatesVector(SwitchMenu thisEntity, IEntityRepository repository) : base(thisEntity, repository)
            { }
            protected override void Connect(Menu value)
            {
            }
            protected override void Disconnect(Menu value)
            {
            }
        }
        /// <summary>
        /// Readonly and set in the constructor, so Candidates always returns the same vector for
        /// this switch menu.
        /// </summary>
        private readonly CandidatesVector _Candidates;

        public SwitchMenuImpl(string id, IEntityRepository repository) : base(id, repository)
        {
            _Candidates = new CandidatesVector(this, repository);
        }

        /// <summary>
        /// Callers change the candidate list through this vector; the switch menu has no other
        /// members and no change announcements of its own.
        /// </summary>
        public Vector<Menu> Candidates { get { return _Candidates; } }
    }
}

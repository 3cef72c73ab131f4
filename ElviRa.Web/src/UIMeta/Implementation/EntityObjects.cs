/*
 * Backs a set of UI metadata entities (action items, a popup menu item, floating gadget links,
 * report filters, request parameters and subscription mappings) with in-memory implementations.
 * The ImplementsEntity attribute on each class names the entity interface it backs, and each
 * constructor passes its id and repository on to EntityImpl<T>. Every scalar setter returns early
 * when the new value == the stored one; otherwise it stores the value and then calls the inherited
 * AnnounceChanged. Collection properties have no setter and return nested EntityVector,
 * EntityIndex or ValueVector objects built once in the constructor. Two of the properties read by
 * those index classes, Key and EventDefinition, raise Before and After change events, and the
 * popup menu item keeps a two-way link with its parent menu through IMenu and IMenuItem calls.
 */
namespace ElviRa.Web.UIMeta.Implementation
{
    using System;
    using System.Collections;
    using ElviRa.EntityStorage;
    using ElviRa.EntityStorage.Impl;

    /// <summary>
    /// Backs PopupActionItem entities; because the nested vector takes this instance as an
    /// ActionItem owner, PopupActionItem must also convert to ActionItem.
    /// </summary>
    [ImplementsEntity(typeof(PopupActionItem))]
    internal sealed class PopupActionItemImpl
        : EntityImpl<PopupActionItem>, PopupActionItem
    {
        private string _Control;
        private string _Title;
        private Predicate _ActiveIf;
        /// <summary>
        /// Readonly and assigned once, so every read of Precedents returns the same vector object
        /// for the life of the entity.
        /// </summary>
        private readonly PrecedentsVector _Precedents;
        private Predicate _VisibleIf;

        public PopupActionItemImpl(string id, IEntityRepository repository)
            : base(id, repository)
        {
            // Runs after the base constructor, so the owner handed to the vector has already been
            // set up by EntityImpl with the same id and repository.
            _Precedents = new PrecedentsVector(this, repository);
        }

        public string Control
        {
            get { return _Control; }

            set
            {
                // String == compares contents, so assigning an equal string held in another
                // instance, or null when null is stored, returns here without calling
                // AnnounceChanged.
                if(value == _Control) return;

                _Control = value;
                // Called only after the field holds the new value, so anything reached from
                // AnnounceChanged that reads Control sees the update.
                AnnounceChanged();
            }
        }

        public string Title
        {
            get { return _Title; }

            set
            {
                if(value == _Title) return;

                _Title = value;
                AnnounceChanged();
            }
        }

        public Predicate ActiveIf
        {
            get { return _ActiveIf; }

            set
            {
                // What == does depends on the Predicate type; unless that type overloads the
                // operator, this is a reference check and a separate but equivalent Predicate
                // still counts as a change.
                if(value == _ActiveIf) return;

                _ActiveIf = value;
                AnnounceChanged();
            }
        }

        /// <summary>
        /// No setter: precedents are added and removed through the returned vector, which stays
        /// owned by this entity.
        /// </summary>
        public Vector<ActionItem> Precedents
        {
            get { return _Precedents; }
        }

        public Predicate VisibleIf
        {
            get { return _VisibleIf; }

            set
            {
                if(value == _VisibleIf) return;

                _VisibleIf = value;
                AnnounceChanged();
            }
        }

        /// <summary>
        /// Owner and element are both typed ActionItem, so the list can hold action items of any
        /// kind, including other popup items.
        /// </summary>
        private sealed class PrecedentsVector : EntityVector<ActionItem, ActionItem>
        {
            public PrecedentsVector(ActionItem thisEntity, IEntityRepository repository)
                : base(thisEntity, repository)
            {}

            /// <summary>
            /// Both hooks are empty, so adding or removing a precedent changes only this vector and
            /// sets nothing on the item being added or removed.
            /// </summary>
            protected override void Connect(ActionItem value)
            {}

            protected override void Disconnect(ActionItem value)
            {}
        }
    }

    /// <summary>
    /// Also implements IMenuItem explicitly, which gives a menu a way to change this item's parent
    /// field without going through the public ParentMenu setter.
    /// </summary>
    [ImplementsEntity(typeof(EntityPagePopupMenuItem))]
    internal sealed class EntityPagePopupMenuItemImpl
        : EntityImpl<EntityPagePopupMenuItem>, EntityPagePopupMenuItem, IMenuItem
    {
        /// <summary>
        /// Both Page-typed fields use the same early-return check, so assigning the same Page
        /// instance twice announces only once.
        /// </summary>
        private Page _Page;
        private string _TabMenu;
        private string _Title;
        private string _Description;
        private string _HelpTopic;
        private Page _RedirectIfInvisible;
        private string _Color;
        private string _IconName;
        private string _CssClass;
        private Menu _ParentMenu;
        private Predicate _VisibleIf;

        public EntityPagePopupMenuItemImpl(string id, IEntityRepository repository)
            : base(id, repository)
        {}

        public Page Page
        {
            get { return _Page; }

            set
            {
                if(value == _Page) return;

                _Page = value;
                AnnounceChanged();
            }
        }

        public string TabMenu
        {
            get { return _TabMenu; }

            set
            {
                if(value == _TabMenu) return;

                _TabMenu = value;
                AnnounceChanged();
            }
        }

        public string Title
        {
            get { return _Title; }

            set
            {
                if(value == _Title) return;

                _Title = value;
                AnnounceChanged();
            }
        }

        public string Description
        {
            get { return _Description; }

            set
            {
                if(value == _Description) return;

                _Description = value;
                AnnounceChanged();
            }
        }

        public string HelpTopic
        {
            get { return _HelpTopic; }

            set
            {
                if(value == _HelpTopic) return;

                _HelpTopic = value;
                AnnounceChanged();
            }
        }

        public Page RedirectIfInvisible
        {
            get { return _RedirectIfInvisible; }

            set
            {
                if(value == _RedirectIfInvisible) return;

                _RedirectIfInvisible = value;
                AnnounceChanged();
            }
        }

        public string Color
        {
            get { return _Color; }

            set
            {
                if(value == _Color) return;

                _Color = value;
                AnnounceChanged();
            }
        }

        public string IconName
        {
            get { return _IconName; }

            set
            {
                if(value == _IconName) return;

                _IconName = value;
                AnnounceChanged();
            }
        }

        public string CssClass
        {
            get { return _CssClass; }

            set
            {
                if(value == _CssClass) return;

                _CssClass = value;
                AnnounceChanged();
            }
        }

        /// <summary>
        /// Keeps both sides of the menu link in step: in one assignment the old menu drops this
        /// item and the new menu gains it.
        /// </summary>
        public Menu ParentMenu
        {
            get { return _ParentMenu; }

            set
            {
                if(value == _ParentMenu) return;

                // Runs while _ParentMenu still refers to the old menu, and the next line
                // overwrites the field whatever RemoveFromItems did to it. The cast throws
                // InvalidCastException if the Menu object does not also implement IMenu.
                if(_ParentMenu != null) ((IMenu) _ParentMenu).RemoveFromItems(this);

                _ParentMenu = value;
                // Setting null detaches the item: the old menu is told to remove it and no menu is
                // told to add it. Example: moving from menu A to B calls A.RemoveFromItems(this),
                // stores B, then calls B.AddToItems(this).
                if(_ParentMenu != null) ((IMenu) _ParentMenu).AddToItems(this);
                AnnounceChanged();
            }
        }

        /// <summary>
        /// Entry point for the menu side: it updates only this item's field, dropping the item from
        /// any previous menu, but calls neither AddToItems on the new menu nor AnnounceChanged.
        /// </summary>
        void IMenuItem.AddToParentMenu(Menu value)
        {
            // The cast to object forces a reference comparison that skips any == overload on Menu,
            // so a repeat call with the current parent does nothing.
            if((object) _ParentMenu != value)
            {
                if(_ParentMenu != null) ((IMenu) _ParentMenu).RemoveFromItems(this);

                _ParentMenu = value;
            }
        }

        void IMenuItem.RemoveFromParentMenu(Menu value)
        {
            // Clears the parent only when the given menu is the current one; a call naming another
            // menu, or passing null while a parent is set, leaves the field as it is.
            if((object) _ParentMenu == value) _ParentMenu = null;
        }

        public Predicate VisibleIf
        {
            get { return _VisibleIf; }

            set
            {
                if(value == _VisibleIf) return;

                _VisibleIf = value;
                AnnounceChanged();
            }
        }
    }

    /// <summary>
    /// Same layout as PopupActionItemImpl, with an Oid string where that class has Control; it
    /// declares its own nested PrecedentsVector.
    /// </summary>
    [ImplementsEntity(typeof(EditActionItem))]
    internal sealed class EditActionItemImpl
        : EntityImpl<EditActionItem>, EditActionItem
    {
        private string _Oid;
        private string _Title;
        private Predicate _ActiveIf;
        private readonly PrecedentsVector _Precedents;
        private Predicate _VisibleIf;

        public EditActionItemImpl(string id, IEntityRepository repository)
            : base(id, repository)
        {
            _Precedents = new PrecedentsVector(this, repository);
        }

        public string Oid
        {
            get { return _Oid; }

            set
            {
                // String == is ordinal, so changing only the letter case of the Oid counts as a
                // change and is announced.
                if(value == _Oid) return;

                _Oid = value;
                AnnounceChanged();
            }
        }

        public string Title
        {
            get { return _Title; }

            set
            {
                if(value == _Title) return;

                _Title = value;
                AnnounceChanged();
            }
        }

        public Predicate ActiveIf
        {
            get { return _ActiveIf; }

            set
            {
                if(value == _ActiveIf) return;

                _ActiveIf = value;
                AnnounceChanged();
            }
        }

        public Vector<ActionItem> Precedents
        {
            get { return _Precedents; }
        }

        public Predicate VisibleIf
        {
            get { return _VisibleIf; }

            set
            {
                if(value == _VisibleIf) return;

                _VisibleIf = value;
                AnnounceChanged();
            }
        }

        private sealed class PrecedentsVector : EntityVector<ActionItem, ActionItem>
        {
            public PrecedentsVector(ActionItem thisEntity, IEntityRepository repository)
                : base(thisEntity, repository)
            {}

            protected override void Connect(ActionItem value)
            {}

            protected override void Disconnect(ActionItem value)
            {}
        }
    }

    /// <summary>
    /// Same layout as EditActionItemImpl, except that the Oid comes as a Query entity instead of a
    /// fixed string.
    /// </summary>
    [ImplementsEntity(typeof(EditActionQueryForAssetItem))]
    internal sealed class EditActionQueryForAssetItemImpl
        : EntityImpl<EditActionQueryForAssetItem>, EditActionQueryForAssetItem
    {
        private Query _OidQuery;
        private string _Title;
        private Predicate _ActiveIf;
        private readonly PrecedentsVector _Precedents;
        private Predicate _VisibleIf;

        public EditActionQueryForAssetItemImpl(string id, IEntityRepository repository)
            : base(id, repository)
        {
            // The vector is created before any property is set, so Precedents is usable straight
            // after construction, even while every other field is still null.
            _Precedents = new PrecedentsVector(this, repository);
        }

        public Query OidQuery
        {
            get { return _OidQuery; }

            set
            {
                if(value == _OidQuery) return;

                _OidQuery = value;
                AnnounceChanged();
            }
        }

        public string Title
        {
            get { return _Title; }

            set
            {
                if(value == _Title) return;

                _Title = value;
                AnnounceChanged();
            }
        }

        public Predicate ActiveIf
        {
            get { return _ActiveIf; }

            set
            {
                if(value == _ActiveIf) return;

                _ActiveIf = value;
                AnnounceChanged();
            }
        }

        public Vector<ActionItem> Precedents
        {
            get { return _Precedents; }
        }

        public Predicate VisibleIf
        {
            get { return _VisibleIf; }

            set
            {
                if(value == _VisibleIf) return;

                _VisibleIf = value;
                AnnounceChanged();
            }
        }

        private sealed class PrecedentsVector : EntityVector<ActionItem, ActionItem>
        {
            public PrecedentsVector(ActionItem thisEntity, IEntityRepository repository)
                : base(thisEntity, repository)
            {}

            protected override void Connect(ActionItem value)
            {}

            protected override void Disconnect(ActionItem value)
            {}
        }
    }

    /// <summary>
    /// Besides the usual action-item fields it holds placement data (Anchor, Size), a vector of
    /// FloatingGadgetLink entities and a separate LinkParameters dictionary.
    /// </summary>
    [ImplementsEntity(typeof(FloatGadgetActionItem))]
    internal sealed class FloatGadgetActionItemImpl
        : EntityImpl<FloatGadgetActionItem>, FloatGadgetActionItem
    {
        private string _Gadget;
        private AnchorPoint _Anchor;
        /// <summary>
        /// Starts at 0; assigning 0 to a new instance returns early in the setter and announces
        /// nothing.
        /// </summary>
        private int _Size;
        private readonly LinksVector _Links;
        private IDictionary _LinkParameters;
        private string _Title;
        private Predicate _ActiveIf;
        private readonly PrecedentsVector _Precedents;
        private Predicate _VisibleIf;

        public FloatGadgetActionItemImpl(string id, IEntityRepository repository)
            : base(id, repository)
        {
            // Both vectors are built here and held in readonly fields, so Links and Precedents
            // never return null.
            _Links = new LinksVector(this, repository);
            _Precedents = new PrecedentsVector(this, repository);
        }

        public string Gadget
        {
            get { return _Gadget; }

            set
            {
                if(value == _Gadget) return;

                _Gadget = value;
                AnnounceChanged();
            }
        }

        public AnchorPoint Anchor
        {
            get { return _Anchor; }

            set
            {
                if(value == _Anchor) return;

                _Anchor = value;
                AnnounceChanged();
            }
        }

        public int Size
        {
            get { return _Size; }

            set
            {
                if(value == _Size) return;

                _Size = value;
                AnnounceChanged();
            }
        }

        public Vector<FloatingGadgetLink> Links
        {
            get { return _Links; }
        }

        public IDictionary LinkParameters
        {
            get { return _LinkParameters; }

            set
            {
                // IDictionary is an interface, so == is a reference comparison: assigning a new
                // dictionary with the same pairs is announced, while adding or removing entries on
                // the stored dictionary goes through no setter and is not announced.
                if(value == _LinkParameters) return;

                _LinkParameters = value;
                AnnounceChanged();
            }
        }

        public string Title
        {
            get { return _Title; }

            set
            {
                if(value == _Title) return;

                _Title = value;
                AnnounceChanged();
            }
        }

        public Predicate ActiveIf
        {
            get { return _ActiveIf; }

            set
            {
                if(value == _ActiveIf) return;

                _ActiveIf = value;
                AnnounceChanged();
            }
        }

        public Vector<ActionItem> Precedents
        {
            get { return _Precedents; }
        }

        public Predicate VisibleIf
        {
            get { return _VisibleIf; }

            set
            {
                if(value == _VisibleIf) return;

                _VisibleIf = value;
                AnnounceChanged();
            }
        }

        /// <summary>
        /// The owner is typed FloatGadgetActionItem, so FloatEntityActionItemImpl cannot reuse this
        /// class and declares its own LinksVector.
        /// </summary>
        private sealed class LinksVector : EntityVector<FloatGadgetActionItem, FloatingGadgetLink>
        {
            public LinksVector(FloatGadgetActionItem thisEntity, IEntityRepository repository)
                : base(thisEntity, repository)
            {}

            /// <summary>
            /// Empty hooks: a link added here is not given any reference back to this action item.
            /// </summary>
            protected override void Connect(FloatingGadgetLink value)
            {}

            protected override void Disconnect(FloatingGadgetLink value)
            {}
        }

        private sealed class PrecedentsVector : EntityVector<ActionItem, ActionItem>
        {
            public PrecedentsVector(ActionItem thisEntity, IEntityRepository repository)
                : base(thisEntity, repository)
            {}

            protected override void Connect(ActionItem value)
            {}

            protected override void Disconnect(ActionItem value)
            {}
        }
    }

    /// <summary>
    /// Entity with four plain fields and no collections; instances of it are what the Links vectors
    /// of both float action items hold.
    /// </summary>
    [ImplementsEntity(typeof(FloatingGadgetLink))]
    internal sealed class FloatingGadgetLinkImpl
        : EntityImpl<FloatingGadgetLink>, FloatingGadgetLink
    {
        private string _Title;
        private string _Handler;
        private int _KeyCode;
        private string _ClassName;

        public FloatingGadgetLinkImpl(string id, IEntityRepository repository)
            : base(id, repository)
        {}

        public string Title
        {
            get { return _Title; }

            set
            {
                if(value == _Title) return;

                _Title = value;
                AnnounceChanged();
            }
        }

        public string Handler
        {
            get { return _Handler; }

            set
            {
                if(value == _Handler) return;

                _Handler = value;
                AnnounceChanged();
            }
        }

        public int KeyCode
        {
            get { return _KeyCode; }

            set
            {
                // Compared by value; 0 is returned until a code is set, and setting 0 on a new
                // instance announces nothing.
                if(value == _KeyCode) return;

                _KeyCode = value;
                AnnounceChanged();
            }
        }

        public string ClassName
        {
            get { return _ClassName; }

            set
            {
                if(value == _ClassName) return;

                _ClassName = value;
                AnnounceChanged();
            }
        }
    }

    /// <summary>
    /// Same layout as FloatGadgetActionItemImpl, except that it points to an IEntity instead of
    /// naming a gadget by string.
    /// </summary>
    [ImplementsEntity(typeof(FloatEntityActionItem))]
    internal sealed class FloatEntityActionItemImpl
        : EntityImpl<FloatEntityActionItem>, FloatEntityActionItem
    {
        private IEntity _Entity;
        private AnchorPoint _Anchor;
        private int _Size;
        /// <summary>
        /// Both vectors get this entity as owner and the same repository it was built with.
        /// </summary>
        private readonly LinksVector _Links;
        private IDictionary _LinkParameters;
        private string _Title;
        private Predicate _ActiveIf;
        private readonly PrecedentsVector _Precedents;
        private Predicate _VisibleIf;

        public FloatEntityActionItemImpl(string id, IEntityRepository repository)
            : base(id, repository)
        {
            _Links = new LinksVector(this, repository);
            _Precedents = new PrecedentsVector(this, repository);
        }

        public IEntity Entity
        {
            get { return _Entity; }

            set
            {
                // IEntity is an interface, so == is a reference check: the same stored entity, if
                // reached through a different object instance, still counts as a change.
                if(value == _Entity) return;

                _Entity = value;
                AnnounceChanged();
            }
        }

        public AnchorPoint Anchor
        {
            get { return _Anchor; }

            set
            {
                if(value == _Anchor) return;

                _Anchor = value;
                AnnounceChanged();
            }
        }

        public int Size
        {
            get { return _Size; }

            set
            {
                if(value == _Size) return;

                _Size = value;
                AnnounceChanged();
            }
        }

        public Vector<FloatingGadgetLink> Links
        {
            get { return _Links; }
        }

        public IDictionary LinkParameters
        {
            get { return _LinkParameters; }

            set
            {
                if(value == _LinkParameters) return;

                _LinkParameters = value;
                AnnounceChanged();
            }
        }

        public string Title
        {
            get { return _Title; }

            set
            {
                if(value == _Title) return;

                _Title = value;
                AnnounceChanged();
            }
        }

        public Predicate ActiveIf
        {
            get { return _ActiveIf; }

            set
            {
                if(value == _ActiveIf) return;

                _ActiveIf = value;
                AnnounceChanged();
            }
        }

        public Vector<ActionItem> Precedents
        {
            get { return _Precedents; }
        }

        public Predicate VisibleIf
        {
            get { return _VisibleIf; }

            set
            {
                if(value == _VisibleIf) return;

                _VisibleIf = value;
                AnnounceChanged();
            }
        }

        private sealed class LinksVector : EntityVector<FloatEntityActionItem, FloatingGadgetLink>
        {
            public LinksVector(FloatEntityActionItem thisEntity, IEntityRepository repository)
                : base(thisEntity, repository)
            {}

            protected override void Connect(FloatingGadgetLink value)
            {}

            protected override void Disconnect(FloatingGadgetLink value)
            {}
        }

        private sealed class PrecedentsVector : EntityVector<ActionItem, ActionItem>
        {
            public PrecedentsVector(ActionItem thisEntity, IEntityRepository repository)
                : base(thisEntity, repository)
            {}

            protected override void Connect(ActionItem value)
            {}

            protected override void Disconnect(ActionItem value)
            {}
        }
    }

    /// <summary>
    /// Holds a list of plain strings and a Floating flag.
    /// </summary>
    [ImplementsEntity(typeof(ReportFilter))]
    internal sealed class ReportFilterImpl
        : EntityImpl<ReportFilter>, ReportFilter
    {
        private ValueVector<string> _FilterItems;
        private bool _Floating;

        public ReportFilterImpl(string id, IEntityRepository repository)
            : base(id, repository)
        {
            // Unlike the entity vectors, this ValueVector receives only the repository and no
            // owner entity.
            _FilterItems = new ValueVector<string>(repository);
        }

        public Vector<string> FilterItems
        {
            get { return _FilterItems; }
        }

        public bool Floating
        {
            get { return _Floating; }

            set
            {
                // Bool comparison: setting false on a new instance, whose field is already false,
                // announces nothing.
                if(value == _Floating) return;

                _Floating = value;
                AnnounceChanged();
            }
        }
    }

    /// <summary>
    /// Holds a single untyped value.
    /// </summary>
    [ImplementsEntity(typeof(AssetList))]
    internal sealed class AssetListImpl
        : EntityImpl<AssetList>, AssetList
    {
        private object _Value;

        public AssetListImpl(string id, IEntityRepository repository)
            : base(id, repository)
        {}

        public object Value
        {
            get { return _Value; }

            set
            {
                // With object operands == is reference equality: assigning a boxed 5 while a
                // different boxed 5 is stored is announced, and so is an equal string held in
                // another instance.
                if(value == _Value) return;

                _Value = value;
                AnnounceChanged();
            }
        }
    }

    /// <summary>
    /// Parameter entity whose Key is what RequestImpl's index uses to look up parameters.
    /// </summary>
    [ImplementsEntity(typeof(RequestParameter))]
    internal sealed class RequestParameterImpl
        : EntityImpl<RequestParameter>, RequestParameter
    {
        private string _Key;
        private object _Value;

        public RequestParameterImpl(string id, IEntityRepository repository)
            : base(id, repository)
        {}

        public string Key
        {
            get { return _Key; }

            set
            {
                if(value == _Key) return;

                // The old key is saved because _Key already holds the new one when the After phase
                // runs; both phases receive the same old and new pair.
                String temp = _Key;
                // Raised before the field changes, so handlers still read the old Key from the
                // entity. Example: changing "a" to "b" raises (this, "a", "b", Before), stores
                // "b", raises (this, "a", "b", After), then calls AnnounceChanged.
                if(KeyChange != null) KeyChange(this, temp, value, ChangePhase.Before);

                _Key = value;
                if(KeyChange != null) KeyChange(this, temp, value, ChangePhase.After);
                AnnounceChanged();
            }
        }

        /// <summary>
        /// Raised only from the Key setter, and only when the new key differs from the stored one.
        /// </summary>
        public event KeyChange<String> KeyChange;

        public object Value
        {
            get { return _Value; }

            set
            {
                // Reference comparison on object, as in AssetListImpl.Value.
                if(value == _Value) return;

                _Value = value;
                AnnounceChanged();
            }
        }
    }

    /// <summary>
    /// Holds request parameters in an index keyed by each parameter's Key string.
    /// </summary>
    [ImplementsEntity(typeof(Request))]
    internal sealed class RequestImpl
        : EntityImpl<Request>, Request
    {
        private ParametersIndex _Parameters;

        public RequestImpl(string id, IEntityRepository repository)
            : base(id, repository)
        {
            // Built in the constructor with this request as owner, so Parameters is never null.
            _Parameters = new ParametersIndex(this, repository);
        }

        public Index<RequestParameter, string> Parameters
        {
            get { return _Parameters; }
        }

        private sealed class ParametersIndex : EntityIndex<Request, RequestParameter, string>
        {
            public ParametersIndex(Request thisEntity, IEntityRepository repository)
                : base(thisEntity, repository)
            {}

            /// <summary>
            /// Reads the key straight from the parameter: a null parameter throws
            /// NullReferenceException here, and a parameter with no Key set yields a null key.
            /// </summary>
            protected override string GetKey(RequestParameter value)
            {
                return (value.Key);
            }
        }
    }

    /// <summary>
    /// Entity whose only state is a vector of FilterResolverInstance entries.
    /// </summary>
    [ImplementsEntity(typeof(IFilterResolverContainer))]
    internal sealed class IFilterResolverContainerImpl
        : EntityImpl<IFilterResolverContainer>, IFilterResolverContainer
    {
        /// <summary>
        /// Readonly and built in the constructor, so Resolvers always returns the same vector.
        /// </summary>
        private readonly ResolversVector _Resolvers;

        public IFilterResolverContainerImpl(string id, IEntityRepository repository)
            : base(id, repository)
        {
            _Resolvers = new ResolversVector(this, repository);
        }

        public Vector<FilterResolverInstance> Resolvers
        {
            get { return _Resolvers; }
        }

        private sealed class ResolversVector : EntityVector<IFilterResolverContainer, FilterResolverInstance>
        {
            public ResolversVector(IFilterResolverContainer thisEntity, IEntityRepository repository)
                : base(thisEntity, repository)
            {}

            /// <summary>
            /// Empty hooks: resolvers added here are given no reference back to the container.
            /// </summary>
            protected override void Connect(FilterResolverInstance value)
            {}

            protected override void Disconnect(FilterResolverInstance value)
            {}
        }
    }

    /// <summary>
    /// Pair of Name and Value strings, each compared ordinally and announced when it changes.
    /// </summary>
    [ImplementsEntity(typeof(FilterResolverInstance))]
    internal sealed class FilterResolverInstanceImpl
        : EntityImpl<FilterResolverInstance>, FilterResolverInstance
    {
        private string _Name;
        private string _Value;

        public FilterResolverInstanceImpl(string id, IEntityRepository repository)
            : base(id, repository)
        {}

        public string Name
        {
            get { return _Name; }

            set
            {
                if(value == _Name) return;

                _Name = value;
                AnnounceChanged();
            }
        }

        public string Value
        {
            get { return _Value; }

            set
            {
                if(value == _Value) return;

                _Value = value;
                AnnounceChanged();
            }
        }
    }

    /// <summary>
    /// Pairs a report filter id string with its own resolver vector; handing this to
    /// ResolversVector relies on ReportFilterInstance converting to IFilterResolverContainer.
    /// </summary>
    [ImplementsEntity(typeof(ReportFilterInstance))]
    internal sealed class ReportFilterInstanceImpl
        : EntityImpl<ReportFilterInstance>, ReportFilterInstance
    {
        private string _ReportFilterID;
        private readonly ResolversVector _Resolvers;

        public ReportFilterInstanceImpl(string id, IEntityRepository repository)
            : base(id, repository)
        {
            _Resolvers = new ResolversVector(this, repository);
        }

        public string ReportFilterID
        {
            get { return _ReportFilterID; }

            set
            {
                if(value == _ReportFilterID) return;

                _ReportFilterID = value;
                AnnounceChanged();
            }
        }

        public Vector<FilterResolverInstance> Resolvers
        {
            get { return _Resolvers; }
        }

        /// <summary>
        /// Declared again here instead of reusing the one in IFilterResolverContainerImpl, which is
        /// private to that class.
        /// </summary>
        private sealed class ResolversVector : EntityVector<IFilterResolverContainer, FilterResolverInstance>
        {
            public ResolversVector(IFilterResolverContainer thisEntity, IEntityRepository repository)
                : base(thisEntity, repository)
            {}

            protected override void Connect(FilterResolverInstance value)
            {}

            protected override void Disconnect(FilterResolverInstance value)
            {}
        }
    }

    /// <summary>
    /// Holds a single path string for a filter item.
    /// </summary>
    [ImplementsEntity(typeof(AutoPostingFilterItem))]
    internal sealed class AutoPostingFilterItemImpl
        : EntityImpl<AutoPostingFilterItem>, AutoPostingFilterItem
    {
        private string _FilterItemPath;

        public AutoPostingFilterItemImpl(string id, IEntityRepository repository)
            : base(id, repository)
        {}

        public string FilterItemPath
        {
            get { return _FilterItemPath; }

            set
            {
                if(value == _FilterItemPath) return;

                _FilterItemPath = value;
                AnnounceChanged();
            }
        }
    }

    /// <summary>
    /// Keeps event definition mappings in an index keyed by the EventDefinition each mapping points
    /// to.
    /// </summary>
    [ImplementsEntity(typeof(SubscriptionInfo))]
    internal sealed class SubscriptionInfoImpl
        : EntityImpl<SubscriptionInfo>, SubscriptionInfo
    {
        private MappingIndex _Mapping;

        public SubscriptionInfoImpl(string id, IEntityRepository repository)
            : base(id, repository)
        {
            _Mapping = new MappingIndex(this, repository);
        }

        public Index<EventDefinitionMapping, IEventDefinition> Mapping
        {
            get { return _Mapping; }
        }

        private sealed class MappingIndex : EntityIndex<SubscriptionInfo, EventDefinitionMapping, IEventDefinition>
        {
            public MappingIndex(SubscriptionInfo thisEntity, IEntityRepository repository)
                : base(thisEntity, repository)
            {}

            /// <summary>
            /// The key is whatever EventDefinition reference the mapping holds, so a mapping with
            /// none set yields a null key.
            /// </summary>
            protected override IEventDefinition GetKey(EventDefinitionMapping value)
            {
                return (value.EventDefinition);
            }
        }
    }

    /// <summary>
    /// Links one event definition to a vector of subscription filter terms.
    /// </summary>
    [ImplementsEntity(typeof(EventDefinitionMapping))]
    internal sealed class EventDefinitionMappingImpl
        : EntityImpl<EventDefinitionMapping>, EventDefinitionMapping
    {
        private IEventDefinition _EventDefinition;
        private readonly FilterTermsVector _FilterTerms;

        public EventDefinitionMappingImpl(string id, IEntityRepository repository)
            : base(id, repository)
        {
            _FilterTerms = new FilterTermsVector(this, repository);
        }

        public IEventDefinition EventDefinition
        {
            get { return _EventDefinition; }

            set
            {
                // IEventDefinition is an interface, so == is a reference check and the change
                // events fire only when a different object is assigned.
                if(value == _EventDefinition) return;

                // Same Before and After sequence as RequestParameterImpl.Key: the old definition
                // is kept in temp so both phases receive it together with the new one.
                IEventDefinition temp = _EventDefinition;
                if(EventDefinitionChange != null) EventDefinitionChange(this, temp, value, ChangePhase.Before);

                _EventDefinition = value;
                if(EventDefinitionChange != null) EventDefinitionChange(this, temp, value, ChangePhase.After);
                AnnounceChanged();
            }
        }

        /// <summary>
        /// Raised only from the EventDefinition setter, once before and once after the field
        /// changes.
        /// </summary>
        public event KeyChange<IEventDefinition> EventDefinitionChange;

        public Vector<SubscriptionFilterTerm> FilterTerms
        {
            get { return _FilterTerms; }
        }

        private sealed class FilterTermsVector : EntityVector<EventDefinitionMapping, SubscriptionFilterTerm>
        {
            public FilterTermsVector(EventDefinitionMapping thisEntity, IEntityRepository repository)
                : base(thisEntity, repository)
            {}

            /// <summary>
            /// Empty hooks: filter terms added here are given no reference back to the mapping.
            /// </summary>
            protected override void Connect(SubscriptionFilterTerm value)
            {}

            protected override void Disconnect(SubscriptionFilterTerm value)
            {}
        }
    }

    /// <summary>
    /// Carries no fields of its own; all of its state comes from EntityImpl.
    /// </summary>
    [ImplementsEntity(typeof(SubscriptionGadget))]
    internal sealed class SubscriptionGadgetImpl
        : EntityImpl<SubscriptionGadget>, SubscriptionGadget
    {
        public SubscriptionGadgetImpl(string id, IEntityRepository repository)
            : base(id, repository)
        {}
    }

    /// <summary>
    /// Like SubscriptionGadgetImpl, only the id and repository passed to the base.
    /// </summary>
    [ImplementsEntity(typeof(AddSubscriptionGadget))]
    internal sealed class AddSubscriptionGadgetImpl
        : EntityImpl<AddSubscriptionGadget>, AddSubscriptionGadget
    {
        public AddSubscriptionGadgetImpl(string id, IEntityRepository repository)
            : base(id, repository)
        {}
    }

    /// <summary>
    /// Like SubscriptionGadgetImpl, only the id and repository passed to the base.
    /// </summary>
    [ImplementsEntity(typeof(EditSubscriptionGadget))]
    internal sealed class EditSubscriptionGadgetImpl
        : EntityImpl<EditSubscriptionGadget>, EditSubscriptionGadget
    {
        public EditSubscriptionGadgetImpl(string id, IEntityRepository repository)
            : base(id, repository)
        {}
    }
}

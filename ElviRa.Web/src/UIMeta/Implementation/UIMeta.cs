/*
 * Declares the concrete entity classes behind a set of UI metadata interfaces: predicates,
 * queries, a tree of overview steps and a controller/action entity. Each class is bound to its
 * interface by the ImplementsEntity attribute, and its id and IEntityRepository go straight to
 * EntityImpl. Every settable property works the same way: the setter stores the new value and
 * calls AnnounceChanged only when the value differs under the comparison its type uses, so
 * assigning an equal value again raises nothing. Collection properties are readonly vectors built
 * in the constructor on the same repository; callers can change their contents but can never
 * replace them. Predicates nest: Not wraps one, the aggregates hold many, and queries and overview
 * nodes are referenced from predicates and nodes.
 */
namespace ElviRa.Web.UIMeta.Implementation
{
  using System;
  using ElviRa.EntityStorage;
  using ElviRa.EntityStorage.Impl;

  /// <summary>
  /// Predicate entity holding one asset type token. ImplementsEntityAttribute is the full name of
  /// the same attribute written as ImplementsEntity elsewhere in this file, so both spellings
  /// register the class the same way.
  /// </summary>
  [ImplementsEntityAttribute(typeof(AssetTypeLicensePredicate))]
  internal sealed class AssetTypeLicensePredicateImpl:EntityImpl<AssetTypeLicensePredicate>,AssetTypeLicensePredicate {
    /// <summary>
    /// Forwards identity and repository to EntityImpl; no field needs setup because the only
    /// property starts as null.
    /// </summary>
    public AssetTypeLicensePredicateImpl(string id, IEntityRepository repository):base(id,repository) {
    }
    
    #region Properties
    /// <summary>
    /// Starts as null, so assigning null to a new instance counts as no change and announces
    /// nothing.
    /// </summary>
    private string _AssetTypeToken=default(string);
    public string AssetTypeToken {
      get {
        return this._AssetTypeToken;
      }
      set {
        // String != compares text, not references: setting "A" twice stores and announces once,
        // and a different string instance with the same text is also ignored.
        if (value!=this._AssetTypeToken) {
          this._AssetTypeToken=value;
          // Called after the assignment, so the field already holds the new token when
          // AnnounceChanged runs.
          AnnounceChanged();
        }
      }
    }
    #endregion
  }

  /// <summary>
  /// Marker entity that adds no fields or members to EntityImpl; it differs from the other markers
  /// only by the interface it implements.
  /// </summary>
  [ImplementsEntity(typeof(CanSetPassword))]
  internal sealed class CanSetPasswordImpl:EntityImpl<CanSetPassword>,CanSetPassword {
    public CanSetPasswordImpl(string id, IEntityRepository repository):base(id,repository) {
    }
  }

  /// <summary>
  /// Same field-free shape as CanSetPasswordImpl, bound to a different interface.
  /// </summary>
  [ImplementsEntity(typeof(CanLogOut))]
  internal sealed class CanLogOutImpl:EntityImpl<CanLogOut>,CanLogOut {
    public CanLogOutImpl(string id, IEntityRepository repository):base(id,repository) {
    }
  }

  /// <summary>
  /// Predicate identified by a Name string, using the same compare-then-announce setter as the
  /// token properties.
  /// </summary>
  [ImplementsEntityAttribute(typeof(NamedFeaturePredicate))]
  internal sealed class NamedFeaturePredicateImpl:EntityImpl<NamedFeaturePredicate>,NamedFeaturePredicate {
    public NamedFeaturePredicateImpl(string id, IEntityRepository repository):base(id,repository) {
    }
    
    #region Properties
    private string _Name=default(string);
    public string Name {
      get {
        return this._Name;
      }
      set {
        if (value!=this._Name) {
          this._Name=value;
          AnnounceChanged();
        }
      }
    }
    #endregion
  }

  /// <summary>
  /// Wraps exactly one inner Predicate, which lets predicates nest; the inner one may itself be a
  /// NotPredicate or an aggregate.
  /// </summary>
  [ImplementsEntityAttribute(typeof(NotPredicate))]
  internal sealed class NotPredicateImpl:EntityImpl<NotPredicate>,NotPredicate {
    public NotPredicateImpl(string id, IEntityRepository repository):base(id,repository) {
    }
    
    #region Properties
    private Predicate _Predicate=default(Predicate);
    public Predicate Predicate {
      get {
        return this._Predicate;
      }
      set {
        // Predicate is an interface type, so != compares references: assigning a different object
        // with identical contents still announces a change.
        if (value!=this._Predicate) {
          this._Predicate=value;
          AnnounceChanged();
        }
      }
    }
    #endregion
  }

  /// <summary>
  /// Holds a list of child predicates instead of a single one; the list exists once per entity and
  /// is exposed as Vector&lt;Predicate&gt;.
  /// </summary>
  [ImplementsEntityAttribute(typeof(AggregatePredicate))]
  internal sealed class AggregatePredicateImpl:EntityImpl<AggregatePredicate>,AggregatePredicate {
    public AggregatePredicateImpl(string id, IEntityRepository repository):base(id,repository) {
      // Must be set here because the field is readonly; the vector receives this entity as its
      // owner and the same repository the entity was built with.
      _Predicates=new PredicatesVector(this,repository);
    }
    
    #region Properties
    private readonly PredicatesVector _Predicates;
    /// <summary>
    /// Getter only: callers add or remove predicates through the returned vector but cannot swap
    /// it, so the owner link made in the constructor stays in place.
    /// </summary>
    public Vector<Predicate> Predicates {
      get {
        return this._Predicates;
      }
    }
    #endregion
              
    #region Collections
    /// <summary>
    /// Ties the child list to its AggregatePredicate owner through EntityVector.
    /// </summary>
    private sealed class PredicatesVector:EntityVector<AggregatePredicate,Predicate> {
      public PredicatesVector(AggregatePredicate thisEntity, IEntityRepository repository):
        base(thisEntity,repository) {
      }
      /// <summary>
      /// Both hooks have empty bodies, so this vector does no extra work of its own per predicate
      /// on connect or disconnect.
      /// </summary>
      protected override void Connect(Predicate value) {
      }
      protected override void Disconnect(Predicate value) {
      }
    }
    #endregion    
  }

  /// <summary>
  /// Same layout as AggregatePredicateImpl, with its own private copy of the nested vector class.
  /// </summary>
  [ImplementsEntityAttribute(typeof(OrPredicate))]
  internal sealed class OrPredicateImpl:EntityImpl<OrPredicate>,OrPredicate {
    public OrPredicateImpl(string id, IEntityRepository repository):base(id,repository) {
      // The nested vector's owner parameter is typed AggregatePredicate, so passing this compiles
      // only because OrPredicate converts to AggregatePredicate.
      _Predicates=new PredicatesVector(this,repository);
    }
    
    #region Properties
    private readonly PredicatesVector _Predicates;
    public Vector<Predicate> Predicates {
      get {
        return this._Predicates;
      }
    }
    #endregion
              
    #region Collections
    /// <summary>
    /// A separate class from the equally named one inside AggregatePredicateImpl; each outer class
    /// sees only its own.
    /// </summary>
    private sealed class PredicatesVector:EntityVector<AggregatePredicate,Predicate> {
      public PredicatesVector(AggregatePredicate thisEntity, IEntityRepository repository):
        base(thisEntity,repository) {
      }
      /// <summary>
      /// Empty like the aggregate's hooks, so an Or list treats its items exactly as the plain
      /// aggregate does.
      /// </summary>
      protected override void Connect(Predicate value) {
      }
      protected override void Disconnect(Predicate value) {
      }
    }
    #endregion
  }

  /// <summary>
  /// Same layout as OrPredicateImpl; only the implemented interface differs.
  /// </summary>
  [ImplementsEntityAttribute(typeof(AndPredicate))]
  internal sealed class AndPredicateImpl:EntityImpl<AndPredicate>,AndPredicate {
    public AndPredicateImpl(string id, IEntityRepository repository):base(id,repository) {
      // Passing this as an AggregatePredicate owner relies on AndPredicate converting to
      // AggregatePredicate, as in OrPredicateImpl.
      _Predicates=new PredicatesVector(this,repository);
    }
    
    #region Properties
    private readonly PredicatesVector _Predicates;
    public Vector<Predicate> Predicates {
      get {
        return this._Predicates;
      }
    }
    #endregion
              
    #region Collections
    private sealed class PredicatesVector:EntityVector<AggregatePredicate,Predicate> {
      public PredicatesVector(AggregatePredicate thisEntity, IEntityRepository repository):
        base(thisEntity,repository) {
      }
      /// <summary>
      /// Empty hooks, matching the Or and aggregate vectors.
      /// </summary>
      protected override void Connect(Predicate value) {
      }
      protected override void Disconnect(Predicate value) {
      }
    }
    #endregion
  }

  /// <summary>
  /// Parameterless predicate: it adds no fields to EntityImpl, and the following marker predicates
  /// share this shape.
  /// </summary>
  [ImplementsEntity(typeof(ActivityTrendingEnabledPredicate))]
  internal sealed class ActivityTrendingEnabledPredicateImpl:EntityImpl<ActivityTrendingEnabledPredicate>,ActivityTrendingEnabledPredicate {
    public ActivityTrendingEnabledPredicateImpl(string id, IEntityRepository repository):base(id,repository) {
    }
  }

  [ImplementsEntity(typeof(EffortTrackingEnabledPredicate))]
  internal sealed class EffortTrackingEnabledPredicateImpl:EntityImpl<EffortTrackingEnabledPredicate>,EffortTrackingEnabledPredicate {
    public EffortTrackingEnabledPredicateImpl(string id, IEntityRepository repository):base(id,repository) {
    }
  }

  [ImplementsEntity(typeof(GoalsRelateToEpicsPredicate))]
  internal sealed class GoalsRelateToEpicsPredicateImpl:EntityImpl<GoalsRelateToEpicsPredicate>,GoalsRelateToEpicsPredicate {
    public GoalsRelateToEpicsPredicateImpl(string id, IEntityRepository repository):base(id,repository) {
    }
  }

  [ImplementsEntity(typeof(ImportWindowsEnabledPredicate))]
  internal sealed class ImportWindowsEnabledPredicateImpl:EntityImpl<ImportWindowsEnabledPredicate>,ImportWindowsEnabledPredicate {
    public ImportWindowsEnabledPredicateImpl(string id, IEntityRepository repository):base(id,repository) {
    }
  }

  /// <summary>
  /// Predicate carrying two requirement collections, rights and privileges, each set and compared
  /// as a whole object.
  /// </summary>
  [ImplementsEntityAttribute(typeof(SecurityPredicate))]
  internal sealed class SecurityPredicateImpl:EntityImpl<SecurityPredicate>,SecurityPredicate {
    public SecurityPredicateImpl(string id, IEntityRepository repository):base(id,repository) {
    }
    
    #region Properties
    private RightsCollection _NeededRights=default(RightsCollection);
    public RightsCollection NeededRights {
      get {
        return this._NeededRights;
      }
      set {
        // Casting both sides to object forces a reference comparison and skips any == or != that
        // RightsCollection defines, so only assigning a different instance announces; changing the
        // contents of the current collection does not go through this setter.
        if ((object)value!=(object)this._NeededRights) {
          this._NeededRights=value;
          AnnounceChanged();
        }
      }
    }
    
    /// <summary>
    /// Starts as null independently of NeededRights, so either may be set without the other.
    /// </summary>
    private PrivilegesCollection _NeededPrivileges=default(PrivilegesCollection);
    public PrivilegesCollection NeededPrivileges {
      get {
        return this._NeededPrivileges;
      }
      set {
        if ((object)value!=(object)this._NeededPrivileges) {
          this._NeededPrivileges=value;
          AnnounceChanged();
        }
      }
    }
    #endregion
  }

  /// <summary>
  /// Privilege-only counterpart of SecurityPredicateImpl, holding just a NeededPrivileges
  /// collection.
  /// </summary>
  [ImplementsEntityAttribute(typeof(NeedAllPrivilegesPredicate))]
  internal sealed class NeedAllPrivilegesPredicateImpl:EntityImpl<NeedAllPrivilegesPredicate>,NeedAllPrivilegesPredicate {
    public NeedAllPrivilegesPredicateImpl(string id, IEntityRepository repository):base(id,repository) {
    }
    
    #region Properties
    private PrivilegesCollection _NeededPrivileges=default(PrivilegesCollection);
    public PrivilegesCollection NeededPrivileges {
      get {
        return this._NeededPrivileges;
      }
      set {
        // Same reference check as in SecurityPredicateImpl; without the casts, an overloaded != on
        // the collection type could treat two distinct instances as equal and suppress the
        // announcement.
        if ((object)value!=(object)this._NeededPrivileges) {
          this._NeededPrivileges=value;
          AnnounceChanged();
        }
      }
    }
    #endregion
  }

  /// <summary>
  /// Another field-free predicate; the markers down to ScheduleContextIsNotNullPredicateImpl differ
  /// only in their interface.
  /// </summary>
  [ImplementsEntity(typeof(PrimaryScopeExistsPredicate))]
  internal sealed class PrimaryScopeExistsPredicateImpl:EntityImpl<PrimaryScopeExistsPredicate>,PrimaryScopeExistsPredicate {
    public PrimaryScopeExistsPredicateImpl(string id, IEntityRepository repository):base(id,repository) {
    }
  }

  [ImplementsEntity(typeof(PrimaryScopeHasSchedulePredicate))]
  internal sealed class PrimaryScopeHasSchedulePredicateImpl:EntityImpl<PrimaryScopeHasSchedulePredicate>,PrimaryScopeHasSchedulePredicate {
    public PrimaryScopeHasSchedulePredicateImpl(string id, IEntityRepository repository):base(id,repository) {
    }
  }

  [ImplementsEntity(typeof(ScopeContextIsNotEmptyPredicate))]
  internal sealed class ScopeContextIsNotEmptyPredicateImpl:EntityImpl<ScopeContextIsNotEmptyPredicate>,ScopeContextIsNotEmptyPredicate {
    public ScopeContextIsNotEmptyPredicateImpl(string id, IEntityRepository repository):base(id,repository) {
    }
  }

  [ImplementsEntity(typeof(AnyActiveIterationsInContextPredicate))]
  internal sealed class AnyActiveIterationsInContextPredicateImpl:EntityImpl<AnyActiveIterationsInContextPredicate>,AnyActiveIterationsInContextPredicate {
    public AnyActiveIterationsInContextPredicateImpl(string id, IEntityRepository repository):base(id,repository) {
    }
  }

  [ImplementsEntity(typeof(ScopeContextContainsPrimaryScopePredicate))]
  internal sealed class ScopeContextContainsPrimaryScopePredicateImpl:EntityImpl<ScopeContextContainsPrimaryScopePredicate>,ScopeContextContainsPrimaryScopePredicate {
    public ScopeContextContainsPrimaryScopePredicateImpl(string id, IEntityRepository repository):base(id,repository) {
    }
  }

  [ImplementsEntity(typeof(ScopeContextFilteredByProgramPredicate))]
  internal sealed class ScopeContextFilteredByProgramPredicateImpl:EntityImpl<ScopeContextFilteredByProgramPredicate>,ScopeContextFilteredByProgramPredicate {
    public ScopeContextFilteredByProgramPredicateImpl(string id, IEntityRepository repository):base(id,repository) {
    }
  }

  [ImplementsEntity(typeof(DefaultScopeExistsPredicate))]
  internal sealed class DefaultScopeExistsPredicateImpl:EntityImpl<DefaultScopeExistsPredicate>,DefaultScopeExistsPredicate {
    public DefaultScopeExistsPredicateImpl(string id, IEntityRepository repository):base(id,repository) {
    }
  }

  [ImplementsEntity(typeof(ScheduleContextIsNotNullPredicate))]
  internal sealed class ScheduleContextIsNotNullPredicateImpl:EntityImpl<ScheduleContextIsNotNullPredicate>,ScheduleContextIsNotNullPredicate {
    public ScheduleContextIsNotNullPredicateImpl(string id, IEntityRepository repository):base(id,repository) {
    }
  }

  /// <summary>
  /// Pairs a Query reference with an integer Value; the two are set independently and each changed
  /// assignment announces on its own.
  /// </summary>
  [ImplementsEntity(typeof(QueryCountPredicate))]
  internal sealed class QueryCountPredicateImpl:EntityImpl<QueryCountPredicate>,QueryCountPredicate {
    public QueryCountPredicateImpl(string id, IEntityRepository repository):base(id,repository) {
    }
    
    #region Properties
    private Query _Query=default(Query);
    public Query Query {
      get {
        return this._Query;
      }
      set {
        // Query is an interface type, so this is a reference check.
        if (value!=this._Query) {
          this._Query=value;
          AnnounceChanged();
        }
      }
    }
    
    /// <summary>
    /// Starts at 0, so assigning 0 to a new instance announces nothing; int != compares by value,
    /// so 5 then 5 announces once.
    /// </summary>
    private int _Value=default(int);
    public int Value {
      get {
        return this._Value;
      }
      set {
        if (value!=this._Value) {
          this._Value=value;
          AnnounceChanged();
        }
      }
    }
    #endregion
  }

  /// <summary>
  /// Query entity holding a filter token and a list of filter applicator strings.
  /// </summary>
  [ImplementsEntity(typeof(Query))]
  internal sealed class QueryImpl:EntityImpl<Query>,Query {
    public QueryImpl(string id, IEntityRepository repository):base(id,repository) {
      // ValueVector takes only the repository, not this: unlike the predicate vectors it gets no
      // owning entity and no Connect or Disconnect overrides.
      _FilterApplicators =  new ValueVector<string>(repository);
    }
    
    #region Properties
    private string _Filter2Token=default(string);
    public string Filter2Token {
      get {
        return this._Filter2Token;
      }
      set {
        if (value!=this._Filter2Token) {
          this._Filter2Token=value;
          AnnounceChanged();
        }
      }
    }
    
    private readonly ValueVector<string> _FilterApplicators;
    /// <summary>
    /// Returns the vector itself; adding strings goes through it, and AnnounceChanged in this class
    /// is never involved.
    /// </summary>
    public Vector<string> FilterApplicators {
      get {
        return this._FilterApplicators;
      }
    }
    #endregion
  }

  /// <summary>
  /// Same fields and setter rules as QueryCountPredicateImpl; only the implemented interface
  /// differs.
  /// </summary>
  [ImplementsEntity(typeof(QueryCountGreaterThanPredicate))]
  internal sealed class QueryCountGreaterThanPredicateImpl:EntityImpl<QueryCountGreaterThanPredicate>,QueryCountGreaterThanPredicate {
    public QueryCountGreaterThanPredicateImpl(string id, IEntityRepository repository):base(id,repository) {
    }
    
    #region Properties
    private Query _Query=default(Query);
    public Query Query {
      get {
        return this._Query;
      }
      set {
        if (value!=this._Query) {
          this._Query=value;
          AnnounceChanged();
        }
      }
    }
    
    private int _Value=default(int);
    public int Value {
      get {
        return this._Value;
      }
      set {
        if (value!=this._Value) {
          this._Value=value;
          AnnounceChanged();
        }
      }
    }
    #endregion
  }

  /// <summary>
  /// Predicate keyed by a single resolver key string, announced only when the key text changes.
  /// </summary>
  [ImplementsEntity(typeof(FilterManagerResolverValuePredicate))]
  internal sealed class FilterManagerResolverValuePredicateImpl:EntityImpl<FilterManagerResolverValuePredicate>,FilterManagerResolverValuePredicate {
    public FilterManagerResolverValuePredicateImpl(string id, IEntityRepository repository):base(id,repository) {
    }
    
    #region Properties
    private string _ResolverKey=default(string);
    public string ResolverKey {
      get {
        return this._ResolverKey;
      }
      set {
        if (value!=this._ResolverKey) {
          this._ResolverKey=value;
          AnnounceChanged();
        }
      }
    }
    #endregion
  }

  /// <summary>
  /// Holds a CapacityLevel value from ElviRa.Web.Util, starting at default(CapacityLevel).
  /// </summary>
  [ImplementsEntity(typeof(CapacityLevelPredicate))]
  internal sealed class CapacityLevelPredicateImpl:EntityImpl<CapacityLevelPredicate>,CapacityLevelPredicate {
    public CapacityLevelPredicateImpl(string id, IEntityRepository repository):base(id,repository) {
    }
    
    #region Properties
    private ElviRa.Web.Util.CapacityLevel _Level=default(ElviRa.Web.Util.CapacityLevel);
    public ElviRa.Web.Util.CapacityLevel Level {
      get {
        return this._Level;
      }
      set {
        // Uses whatever != CapacityLevel provides, so whether an equal but separate value
        // announces depends on that type.
        if (value!=this._Level) {
          this._Level=value;
          AnnounceChanged();
        }
      }
    }
    #endregion
  }

  /// <summary>
  /// Query entity with a relation token added to the filter token and applicator list of QueryImpl;
  /// it does not derive from QueryImpl, so the shared members are repeated here.
  /// </summary>
  [ImplementsEntity(typeof(RootRelationQuery))]
  internal sealed class RootRelationQueryImpl:EntityImpl<RootRelationQuery>,RootRelationQuery {
    public RootRelationQueryImpl(string id, IEntityRepository repository):base(id,repository) {
      // Set in the constructor because the field is readonly, exactly as in QueryImpl.
      _FilterApplicators =  new ValueVector<string>(repository);
    }
    
    #region Properties
    private string _RelationToken=default(string);
    public string RelationToken {
      get {
        return this._RelationToken;
      }
      set {
        if (value!=this._RelationToken) {
          this._RelationToken=value;
          AnnounceChanged();
        }
      }
    }
    
    private string _Filter2Token=default(string);
    public string Filter2Token {
      get {
        return this._Filter2Token;
      }
      set {
        if (value!=this._Filter2Token) {
          this._Filter2Token=value;
          AnnounceChanged();
        }
      }
    }
    
    private readonly ValueVector<string> _FilterApplicators;
    public Vector<string> FilterApplicators {
      get {
        return this._FilterApplicators;
      }
    }
    #endregion
  }

  /// <summary>
  /// Same members and rules as RootRelationQueryImpl, bound to a different entity interface.
  /// </summary>
  [ImplementsEntity(typeof(PrimaryScopeContextRootRelationQuery))]
  internal sealed class PrimaryScopeContextRootRelationQueryImpl:EntityImpl<PrimaryScopeContextRootRelationQuery>,PrimaryScopeContextRootRelationQuery {
    public PrimaryScopeContextRootRelationQueryImpl(string id, IEntityRepository repository):base(id,repository) {
      _FilterApplicators =  new ValueVector<string>(repository);
    }
    
    #region Properties
    private string _RelationToken=default(string);
    public string RelationToken {
      get {
        return this._RelationToken;
      }
      set {
        if (value!=this._RelationToken) {
          this._RelationToken=value;
          AnnounceChanged();
        }
      }
    }
    
    private string _Filter2Token=default(string);
    public string Filter2Token {
      get {
        return this._Filter2Token;
      }
      set {
        if (value!=this._Filter2Token) {
          this._Filter2Token=value;
          AnnounceChanged();
        }
      }
    }
    
    private readonly ValueVector<string> _FilterApplicators;
    public Vector<string> FilterApplicators {
      get {
        return this._FilterApplicators;
      }
    }
    #endregion
  }

  /// <summary>
  /// Same members and rules as RootRelationQueryImpl, bound to a different entity interface.
  /// </summary>
  [ImplementsEntity(typeof(ScheduleContextRootRelationQuery))]
  internal sealed class ScheduleContextRootRelationQueryImpl:EntityImpl<ScheduleContextRootRelationQuery>,ScheduleContextRootRelationQuery {
    public ScheduleContextRootRelationQueryImpl(string id, IEntityRepository repository):base(id,repository) {
      _FilterApplicators =  new ValueVector<string>(repository);
    }
    
    #region Properties
    private string _RelationToken=default(string);
    public string RelationToken {
      get {
        return this._RelationToken;
      }
      set {
        if (value!=this._RelationToken) {
          this._RelationToken=value;
          AnnounceChanged();
        }
      }
    }
    
    private string _Filter2Token=default(string);
    public string Filter2Token {
      get {
        return this._Filter2Token;
      }
      set {
        if (value!=this._Filter2Token) {
          this._Filter2Token=value;
          AnnounceChanged();
        }
      }
    }
    
    private readonly ValueVector<string> _FilterApplicators;
    public Vector<string> FilterApplicators {
      get {
        return this._FilterApplicators;
      }
    }
    #endregion
  }

  /// <summary>
  /// Field-free predicate with the marker shape used above.
  /// </summary>
  [ImplementsEntity(typeof(HasCustomListTypesPredicate))]
  internal sealed class HasCustomListTypesPredicateImpl:EntityImpl<HasCustomListTypesPredicate>,HasCustomListTypesPredicate {
    public HasCustomListTypesPredicateImpl(string id, IEntityRepository repository):base(id,repository) {
    }
  }

  /// <summary>
  /// Query with an asset type token, a parent relation, a filter token and applicators;
  /// ScopeContextFilteredQueryImpl below repeats exactly these members.
  /// </summary>
  [ImplementsEntity(typeof(AssetTypeQuery))]
  internal sealed class AssetTypeQueryImpl:EntityImpl<AssetTypeQuery>,AssetTypeQuery {
    public AssetTypeQueryImpl(string id, IEntityRepository repository):base(id,repository) {
      _FilterApplicators =  new ValueVector<string>(repository);
    }
    
    #region Properties
    private string _AssetTypeToken=default(string);
    public string AssetTypeToken {
      get {
        return this._AssetTypeToken;
      }
      set {
        if (value!=this._AssetTypeToken) {
          this._AssetTypeToken=value;
          AnnounceChanged();
        }
      }
    }
    
    private IAttributeDefinition _ParentRelation=default(IAttributeDefinition);
    public IAttributeDefinition ParentRelation {
      get {
        return this._ParentRelation;
      }
      set {
        // IAttributeDefinition is an interface, so this compares references; null to null is no
        // change.
        if (value!=this._ParentRelation) {
          this._ParentRelation=value;
          AnnounceChanged();
        }
      }
    }
    
    private string _Filter2Token=default(string);
    public string Filter2Token {
      get {
        return this._Filter2Token;
      }
      set {
        if (value!=this._Filter2Token) {
          this._Filter2Token=value;
          AnnounceChanged();
        }
      }
    }
    
    private readonly ValueVector<string> _FilterApplicators;
    public Vector<string> FilterApplicators {
      get {
        return this._FilterApplicators;
      }
    }
    #endregion
  }

  /// <summary>
  /// Same members and setter rules as AssetTypeQueryImpl, bound to a different interface.
  /// </summary>
  [ImplementsEntity(typeof(ScopeContextFilteredQuery))]
  internal sealed class ScopeContextFilteredQueryImpl:EntityImpl<ScopeContextFilteredQuery>,ScopeContextFilteredQuery {
    public ScopeContextFilteredQueryImpl(string id, IEntityRepository repository):base(id,repository) {
      _FilterApplicators =  new ValueVector<string>(repository);
    }
    
    #region Properties
    private string _AssetTypeToken=default(string);
    public string AssetTypeToken {
      get {
        return this._AssetTypeToken;
      }
      set {
        if (value!=this._AssetTypeToken) {
          this._AssetTypeToken=value;
          AnnounceChanged();
        }
      }
    }
    
    private IAttributeDefinition _ParentRelation=default(IAttributeDefinition);
    public IAttributeDefinition ParentRelation {
      get {
        return this._ParentRelation;
      }
      set {
        if (value!=this._ParentRelation) {
          this._ParentRelation=value;
          AnnounceChanged();
        }
      }
    }
    
    private string _Filter2Token=default(string);
    public string Filter2Token {
      get {
        return this._Filter2Token;
      }
      set {
        if (value!=this._Filter2Token) {
          this._Filter2Token=value;
          AnnounceChanged();
        }
      }
    }
    
    private readonly ValueVector<string> _FilterApplicators;
    public Vector<string> FilterApplicators {
      get {
        return this._FilterApplicators;
      }
    }
    #endregion
  }

  /// <summary>
  /// Node of a tree: Steps holds child Overview entities that may have steps of their own, next to
  /// a link, help text and a validity predicate.
  /// </summary>
  [ImplementsEntity(typeof(Overview))]
  internal sealed class OverviewImpl:EntityImpl<Overview>,Overview {
    public OverviewImpl(string id, IEntityRepository repository):base(id,repository) {
      // Owner and item types are both Overview, so this node owns its own child list.
      _Steps=new StepsVector(this,repository);
    }
    
    #region Properties
    private readonly StepsVector _Steps;
    /// <summary>
    /// Getter only, like the predicate lists, so the tree is grown by changing the vector, not by
    /// replacing it.
    /// </summary>
    public Vector<Overview> Steps {
      get {
        return this._Steps;
      }
    }
    
    private string _Link=default(string);
    public string Link {
      get {
        return this._Link;
      }
      set {
        if (value!=this._Link) {
          this._Link=value;
          AnnounceChanged();
        }
      }
    }
    
    private string _Help=default(string);
    public string Help {
      get {
        return this._Help;
      }
      set {
        if (value!=this._Help) {
          this._Help=value;
          AnnounceChanged();
        }
      }
    }
    
    /// <summary>
    /// Refers to any Predicate entity, including aggregates; starts as null and is compared by
    /// reference like the other interface-typed properties.
    /// </summary>
    private Predicate _IsValidIf=default(Predicate);
    public Predicate IsValidIf {
      get {
        return this._IsValidIf;
      }
      set {
        if (value!=this._IsValidIf) {
          this._IsValidIf=value;
          AnnounceChanged();
        }
      }
    }
    #endregion
              
    #region Collections
    private sealed class StepsVector:EntityVector<Overview,Overview> {
      public StepsVector(Overview thisEntity, IEntityRepository repository):
        base(thisEntity,repository) {
      }
      /// <summary>
      /// Empty hooks: adding or removing a step sets nothing on the child node.
      /// </summary>
      protected override void Connect(Overview value) {
      }
      protected override void Disconnect(Overview value) {
      }
    }
    #endregion
  }

  /// <summary>
  /// Entity holding a controller name and an action name as two independent strings.
  /// </summary>
  [ImplementsEntity(typeof(IceNineEntity))]
  internal sealed class IceNineEntityImpl:EntityImpl<IceNineEntity>,IceNineEntity {
    public IceNineEntityImpl(string id, IEntityRepository repository):base(id,repository) {
    }
    
    #region Properties
    private string _Controller=default(string);
    public string Controller {
      get {
        return this._Controller;
      }
      set {
        if (value!=this._Controller) {
          this._Controller=value;
          AnnounceChanged();
        }
      }
    }
    
    private string _Action=default(string);
    public string Action {
      get {
        return this._Action;
      }
      set {
        // Each property announces separately: changing both from null raises two announcements,
        // changing only Action raises one.
        if (value!=this._Action) {
          this._Action=value;
          AnnounceChanged();
        }
      }
    }
    #endregion
  }
}

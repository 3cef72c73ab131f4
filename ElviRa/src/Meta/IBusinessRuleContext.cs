/*
 * Rule contracts: a rule base is initialized with the meta model, a name and an initializer
 * string, and a typed rule processes a context of its type. The business-rule context gives a rule
 * the batch, event log target, alias generator, main asset type, a map and the changed attributes.
 * It lets the rule add statements to distinct phases: new-value assignment, prevalidation,
 * security checks, postvalidation, pre-cascading and cascading changes. It also builds predicates,
 * enlists tables, sets conditions, gets field updates, takes success callbacks and creates
 * history-tracked update statements.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ElviRa.Relational;

namespace ElviRa.Meta
{
    public interface IBusinessRuleBase
    {
        void Initialize(IMetaModel meta, String name, string initializer);
        String Name { get; }
    }

    public interface IBusinessRuleContext : IRuleContext
    {
        Batch Batch { get; }
        Target EventLog { get; }
        AliasGenerator Generate { get; }
        IAssetType MainAssetType { get; }
        IDictionary Map { get; }
        bool HasNativeUpdates { get; }
        IEnumerable<IAttributeDefinition> ChangedAttributes { get; }
        ListExpression Added(IAttributeDefinition attribdef);
        ListExpression Removed(IAttributeDefinition attribdef);
        void AddNewValueAssignment(Statement statement);
        void AddPrevalidation(Statement statement);
        void AddSecurityCheck(Statement statement);
        void AddPostvalidation(Statement statement);
        void AddPreCascadingChange(Statement statement);
        void AddCascadingChange(Statement statement);

        FromClause EnlistAssetTable(IAssetType assettype, SelectStatement select, FromClause table);
        /// <summary>
        /// This overload adds a secure flag to the three-argument form.
        /// </summary>
        FromClause EnlistAssetTable(IAssetType assettype, SelectStatement select, FromClause table, bool secure);

        void SetCondition(IAttributeDefinition iattribdef, bool polarity, object value, SelectStatement select, FromClause table);
        
        /// <summary>
        /// A predicate comes either from an attribute, operator, polarity and value, or from a
        /// filter token. Both forms take a FromClauseWrapper, where the other methods take a
        /// FromClause.
        /// </summary>
        Predicate BuildPredicate(IAttributeDefinition iattribdef, OpType op, bool polarity, object value, SelectStatement select, FromClauseWrapper table);
        Predicate BuildPredicate(String filterToken, SelectStatement select, FromClauseWrapper table);

        FieldUpdate GetFieldUpdate(IAssetType assettype, string fieldname);
        
        void OnSuccess(Action action);

        UpdateStatement UpdateStatementWithHistoryTracking(string tableName);
	}

    public interface IBusinessRule<CTX> : IBusinessRuleBase
    {
        /// <summary>
        /// Process receives the context type named by CTX, so an assignment rule gets the
        /// assignment context, which has SetNewValue.
        /// </summary>
        void Process(CTX ctx);
    }
}

namespace ElviRa.Meta
{
    /// <summary>
    /// A check or cascade over the saved assets; runs after the assignment rules.
    /// </summary>
    public interface IBusinessRule : IBusinessRule<IBusinessRuleContext>
    {
    }

    /// <summary>
    /// Assigns new values before the business rules run.
    /// </summary>
    public interface IAssignmentRule : IBusinessRule<IAssignmentRuleContext>
    {
    }

    /// <summary>
    /// Event definition that runs as a rule, after assignment and business rules, to log the event.
    /// </summary>
    public interface IMetaEventDefinition : IBusinessRule<IBusinessRuleContext>
    {
    }
}

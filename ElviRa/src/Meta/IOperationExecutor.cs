using System.Collections.Generic;
using ElviRa.Relational;

namespace ElviRa.Meta
{
    public interface IOperationExecutor
    {
        /// <summary>
        /// Setting this property is part of a contract required for safey
        /// within this interface's operation when used internally.
        /// </summary>
        IMetaModel MetaModel { set; }

        /// <summary>
        /// NOTE: args dictionary parameter *must* contain all keys with NULL
        /// values for any attributes not being set to anything peculiar.  This
        /// is due to the underlying JValues object not being able to handle it
        /// within the deserialization process
        /// </summary>
        object Execute(Oid oid, System.Collections.IDictionary args, IServices svc, string changeComment);

        /// <summary>
        /// Defines whether or not execution of this operator can be a part of a transaction.
        /// </summary>
        bool IsTransactional { get; }
    }

    /// <summary>
    /// T must be a class with a parameterless constructor, so typed args can be created empty.
    /// </summary>
    public interface IOperationExecutor<T> : IOperationExecutor
        where T : class, new()
    {
        object Execute(Oid oid, T args, IServices svc, string changeComment);
    }

    internal interface IRankUpdateManager
    {
        /// <summary>
        /// Sets the rank of the row identified by id.
        /// </summary>
        void UpdateRank(Expression id, LiteralExpression expression, Rank newrank);
    }
}

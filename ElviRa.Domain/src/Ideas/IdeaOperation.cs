/*
 * Describes one operation of an Ideas asset type, run through an executor that also supplies its
 * validator attribute. The constructor sets all properties first, then registers the operation
 * with its asset type and the validator attribute with the meta model. Execution is handed to
 * IServices.Execute, and OnExecuted raises the Executed event.
 */
namespace ElviRa.Domain.Ideas
{
    using System;
    using System.Collections;

    using ElviRa.Meta;

    public class IdeaOperation : IMetaOperation
    {
        /// <summary>
        /// Properties are assigned before assetType.AddOperation(this), so the asset type already
        /// sees this operation's Name and Token; adding it to the meta model's operation dictionary
        /// takes a separate AddOperation call.
        /// </summary>
        public IdeaOperation(IdeaMetaModel metaModel, IdeaAssetType assetType, BaseIdeaOperationExecutor implementation)
        {
            AssetType = assetType;
            Name = implementation.Name;
            Implementation = implementation;
            ValidatorAttribute = implementation.GetValidatorAttribute();
            assetType.AddOperation(this);
            metaModel.AddAttributeDefinition(ValidatorAttribute);
        }
        
        #region IOperation Members

        public string Token
        {
            // Built on every read, e.g. asset type token "Idea" with name "Vote" gives
            // "Idea.Vote".
            get { return AssetType.Token + "." + Name; }
        }

        public string Name { get; private set; }

        public object Execute(Oid oid, IServices svc, string changeComment)
        {
            // Passes null as the argument dictionary.
            return Execute(oid, svc, null, changeComment);
        }

        public object Execute(Oid oid, IServices svc, IDictionary args, string changeComment)
        {
            return svc.Execute(this, oid, args, changeComment);
        }

        public IAttributeDefinition ValidatorAttribute { get; private set; }
        /// <summary>
        /// Returns a new empty collection on each read, as does ExecutePrivileges.
        /// </summary>
        public NamedBitCollection ExecuteRights
        {
            get { return new NamedBitCollection(); }
        }

        public NamedBitCollection ExecutePrivileges
        {
            get { return new NamedBitCollection(); }
        }

        public event EventHandler<OperationExecutedEventArgs> Executed;

        public bool IsLicensed
        {
            get { return true; }
        }

        #endregion

        #region IMetaOperation Members

        public IAssetType AssetType { get; private set; }

        public IEventDefinition EventDefinition
        {
            get { return null; }
        }

        public IOperationExecutor Implementation { get; private set; }

        /// <summary>
        /// Exceptions thrown by handlers are caught and discarded, so they never reach the caller.
        /// </summary>
        public void OnExecuted(Oid oid, IDictionary args, object result)
        {
            if (Executed != null)
            {
                try
                {
                    Executed(this, new OperationExecutedEventArgs(oid, args, result));
                }
                catch
                {
                }
            }
        }

        #endregion
    }
}

/*
 * Describes one operation of an asset type: its executor, validator attribute, required rights and
 * privileges, licensing state and at most one event definition. Execute hands the call to the
 * services object, and after execution OnExecuted raises Executed here and then on each base
 * operation up the clone chain. Clone builds the copy used on a derived asset type, sharing
 * executor and rights but rebinding the validator.
 */
using System;
using System.Collections;
using ElviRa.Licensing;
using ElviRa.Licensing.Managers;

namespace ElviRa.Meta
{
    internal class Operation : IMetaOperation
    {
        private readonly AssetType _assetType;
        private readonly string _name;
        private readonly IOperationExecutor _implementation;
        private readonly IAttributeDefinition _validator;
        private readonly NamedBitCollection _executerights;
        private readonly NamedBitCollection _executeprivileges;
        private readonly bool _islicensed;
        private readonly Operation _base;
        private IEventDefinition _eventDefinition;

        public Operation(string name, AssetType assetType, IOperationExecutor implementation, IAttributeDefinition validator, NamedBitCollection rights, NamedBitCollection privileges)
        {
            _name = name;
            _assetType = assetType;
            _implementation = implementation;
            _validator = validator;
            _executerights = rights;
            _executeprivileges = privileges;
            // Token reads _assetType and _name, so both must be assigned before this line; the
            // operation is licensed only if its asset type is and the license query for this token
            // passes.
            _islicensed = _assetType.IsLicensed && LicensingSettings.IsLicensed(new LicenseQuery(LicenseDimension.Operation, Token));
        }

        private Operation(AssetType derivedType, Operation baseOp)
        {
            _base = baseOp;
            _name = baseOp._name;
            _assetType = derivedType;
            _implementation = baseOp._implementation;
            // The validator is looked up by name on the derived type so it binds to that type's
            // definition; the base must have a validator, or this line throws
            // NullReferenceException.
            _validator = derivedType.GetAttributeDefinition(baseOp._validator.Name);
            _executerights = baseOp._executerights;
            _executeprivileges = baseOp._executeprivileges;
            // A clone is licensed only when its base is, the derived type is, and the query for
            // its own token passes.
            _islicensed = baseOp._islicensed && _assetType.IsLicensed && LicensingSettings.IsLicensed(new LicenseQuery(LicenseDimension.Operation, Token));
        }

        public Operation Clone(AssetType derivedType)
        {
            return new Operation(derivedType, this);
        }

        public override string ToString()
        {
            return Token;
        }

        public string Name => _name;
        public string Token => _assetType.Token + "." + Name;

        public object Execute(Oid oid, IServices svc, string changeComment)
        {
            return Execute(oid, svc, null, changeComment);
        }

        public object Execute(Oid oid, IServices svc, IDictionary args, string changeComment)
        {
            // Nothing runs here; the services object receives this operation with the oid, args
            // and comment.
            return svc.Execute(this, oid, args, changeComment);
        }

        /// <summary>
        /// Handler exceptions are swallowed so they cannot interrupt notification; the base is
        /// notified even when this operation has no handlers, so subscribers on a base operation
        /// see executions of its clones.
        /// </summary>
        public void OnExecuted(Oid oid, IDictionary args, object result)
        {
            if (Executed != null)
            {
                try
                {
                    OperationExecutedEventArgs e = new OperationExecutedEventArgs(oid, args, result);
                    Executed(this, e);
                }
                catch { }
            }

            if (_base != null)
            {
                _base.OnExecuted(oid, args, result);
            }
        }

        public IOperationExecutor Implementation => _implementation;
        public IAttributeDefinition ValidatorAttribute => _validator;
        public NamedBitCollection ExecuteRights => _executerights;
        public NamedBitCollection ExecutePrivileges => _executeprivileges;
        public event EventHandler<OperationExecutedEventArgs> Executed;
        public bool IsLicensed => _islicensed;
        public IAssetType AssetType => _assetType;

        /// <summary>
        /// One event definition per operation; a second call throws ArgumentException naming both
        /// tokens, and clones start without one.
        /// </summary>
        internal void AddEventDefinition(IEventDefinition eventDef)
        {
            if (_eventDefinition != null)
                throw new ArgumentException($"EventDefinition {_eventDefinition.Token} is already defined for operation {Token}.  Could not add {eventDef.Token}");

            _eventDefinition = eventDef;
        }

        public IEventDefinition EventDefinition => _eventDefinition;
    }
}

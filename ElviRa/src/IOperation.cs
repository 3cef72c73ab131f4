/*
 * An operation on an asset, identified by token and name. It runs on an oid with optional
 * arguments and a change comment, is guarded by rights, privileges, a license flag and a validator
 * attribute, and is announced through an Executed event and an event definition.
 */
using System;
using System.Collections;
using ElviRa.Eventing;

namespace ElviRa
{
    public interface IOperation
    {
        string Token { get; }
        string Name { get; }
        object Execute(Oid oid, IServices svc, string changeComment);
        object Execute(Oid oid, IServices svc, IDictionary args, string changeComment);
        IAttributeDefinition ValidatorAttribute { get; }
        NamedBitCollection ExecuteRights { get; }
        NamedBitCollection ExecutePrivileges { get; }
        event EventHandler<OperationExecutedEventArgs> Executed;
        bool IsLicensed { get; }
        IAssetType AssetType { get; }
        IEventDefinition EventDefinition { get; }
    }
}

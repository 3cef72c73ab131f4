/*
 * Applies a batch of drag-and-drop records, each with Source and Target tokens and an Action
 * holding Type and Name. Each record becomes either an attribute assignment or an operation to
 * execute. InternalProcess builds the actions through GetActions/GetAction and groups them by the
 * asset that receives the change. For each non-null receiver it saves the forward assignments in
 * one batch, saves each other assignment on its own, then runs the operations. Receivers that
 * complete are listed in parms as ChangedAssets and the data is marked changed; on a failure, the
 * failing receiver is also listed as FailedAssets before the exception is rethrown.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using ElviRa.Meta;

namespace ElviRa.Web.Gadgets.Processors
{
    public class AssignProcessor : GadgetParameterConsumerProcessor
    {
        /// <summary>
        /// These constants are compared with the record's Action Type in GetAction; any other Type
        /// throws there.
        /// </summary>
        public const string ExecuteOperationKey = "operation";
        public const string AssignAttributeKey = "assignment";

        private readonly IServices _services;
        private readonly IMetaModel _metaModel;

        public AssignProcessor(IServices services, IMetaModel metaModel)
        {
            this._services = services;
            this._metaModel = metaModel;
        }

        public override string PropertyName
        {
            get { return "Assign"; }
        }

        protected override void InternalProcess(GadgetParameters parms, object obj)
        {
            // GetActions is an iterator, but GroupBy reads the whole sequence on its first
            // enumeration. Every record is therefore parsed before any receiver is saved, and an
            // unknown Type throws before anything changes.
            var actions = GetActions((IEnumerable)obj, _metaModel);

            var changedAssets = new List<string>();
            foreach(var group in actions.GroupBy(m => m.Receiver))
            {

                var receiver = group.Key;
                var assignAttributeActions = group.OfType<AssignAttributeAction>().ToList();

                // Groups whose receiver is the null Oid are skipped entirely and do not appear in
                // ChangedAssets.
                if(!receiver.IsNull)
                {
                    try
                    {
                        // Forward assignments go into a single StandardAsset and a single Save
                        // call. Each remaining assignment is saved separately through
                        // AssignAttribute, after the forward batch.
                        var forwardAssignments = assignAttributeActions.Where(a => a.IsForwardAssignment).ToList();
                        AssignAttributes(receiver, forwardAssignments);
                        foreach(var action in assignAttributeActions.Except(forwardAssignments))
                        {
                            AssignAttribute(action);
                        }

                        foreach(var executeOperationAction in group.OfType<ExecuteOperationAction>())
                        {
                            ExecuteOperation(executeOperationAction);
                        }

                        // This line is reached only when every assignment and operation for this
                        // receiver succeeded.
                        changedAssets.Add(receiver.Momentless.Token);
                    }
                    catch(Exception)
                    {
                        // Receivers that finished before the failure are still reported, so the
                        // caller can tell which assets were saved. The exception is then rethrown
                        // unchanged.
                        parms["ChangedAssets"] = changedAssets;
                        parms["FailedAssets"] = new List<string> {receiver.Momentless.Token};
                        ChangeMarker.MarkDataChanged(parms);
                        throw;
                    }

                }
            }

            parms["ChangedAssets"] = changedAssets;
            ChangeMarker.MarkDataChanged(parms);
        }

        /// <summary>
        /// Lazily maps each element to an IAction. An element that is not an IDictionary throws
        /// InvalidCastException when it is reached.
        /// </summary>
        public static IEnumerable<IAction> GetActions(IEnumerable data, IMetaModel metaModel)
        {
            foreach(IDictionary record in data)
            {
                yield return GetAction(record, metaModel);
            }
        }

        /// <summary>
        /// Expected record shape: Source and Target are Oid tokens, and Action is a dictionary with
        /// Type ("assignment" or "operation") and Name (an attribute definition or operation name).
        /// For operations, Source is the receiver and Target the value; for attributes,
        /// AssignAttributeAction decides the direction.
        /// </summary>
        public static IAction GetAction(IDictionary record, IMetaModel metaModel)
        {
            var source = Oid.FromToken((string)record["Source"], metaModel);
            var target = Oid.FromToken((string)record["Target"], metaModel);
            var actionParams = (IDictionary)record["Action"];
            var type = (string)actionParams["Type"];
            var name = (string)actionParams["Name"];

            switch(type)
            {
                case AssignAttributeKey:
                    return new AssignAttributeAction(source, metaModel.GetAttributeDefinition(name), target);
                case ExecuteOperationKey:
                    return new ExecuteOperationAction(source, metaModel.GetOperation(name), target);
                default:
                    throw new V1Exception("Unknown action type: " + type);
            }
        }

        private void AssignAttribute(AssignAttributeAction action)
        {
            AssignAttributes(action.Receiver, new[] { action });
        }

        /// <summary>
        /// Builds one StandardAsset for the receiver and applies every assignment to it before a
        /// single Save call.
        /// </summary>
        private void AssignAttributes(Oid receiver, IEnumerable<AssignAttributeAction> assignments)
        {
            Asset asset = new StandardAsset(receiver);

            foreach(var assignment in assignments)
            {
                var attribute = assignment.Attribute;
                var value = assignment.Value;

                // Multi-value attributes get the value added through AddAttributeValue;
                // single-value attributes are set through SetAttributeValue.
                if (attribute.IsMultivalue)
                {
                    asset.AddAttributeValue(attribute, value);
                }
                else
                {
                    asset.SetAttributeValue(attribute, value);
                }
            }

            _services.Save(asset, "drag-n-drop assignment");
        }

        private void ExecuteOperation(ExecuteOperationAction action)
        {
            // The operation receives the action's value under the "Scope" key.
            var toExecute = new Dictionary<string, Oid> {{"Scope", action.Value}};
            _services.Execute(action.Operation, action.Receiver, toExecute, "drag-n-drop assignment");
        }

        public interface IAction
        {
            Oid Receiver { get; }
            Oid Value { get; }
        }

        public class AssignAttributeAction : IAction
        {
            public Oid Receiver { get; }
            public Oid Value { get; }
            public IAttributeDefinition Attribute { get; }
            public bool IsForwardAssignment { get; }

            /// <summary>
            /// Direction rule: if the source's asset type Is the attribute's asset type, the source
            /// receives the attribute and the target is the value; otherwise the roles swap.
            /// Example: with an attribute defined on type A, a source of type A is forward
            /// (receiver = source, value = target). A source of another type gives receiver =
            /// target and value = source.
            /// </summary>
            public AssignAttributeAction(Oid source, IAttributeDefinition attribute, Oid target)
            {
                IsForwardAssignment = source.AssetType.Is(attribute.AssetType);

                Receiver = IsForwardAssignment ? source : target;
                Attribute = attribute;
                Value = IsForwardAssignment ? target : source;
            }
        }

        public class ExecuteOperationAction : IAction
        {
            public Oid Receiver { get; }
            public Oid Value { get; }
            public IOperation Operation { get; }

            public ExecuteOperationAction(Oid receiver, IOperation operation, Oid value)
            {
                Receiver = receiver;
                Operation = operation;
                Value = value;
            }
        }
    }
}

/*
 * Handles one relation change posted as Source, Target, Attribute, Action and an optional
 * ValueTransformType. It resolves the tokens and the attribute, swaps the pair when the attribute
 * belongs to the target's type, and turns the target into the value to store. It then applies Add,
 * Remove, Set or Assign to a StandardAsset for the source, saves it and marks the data changed.
 */
using System;
using System.Collections;

namespace ElviRa.Web.Gadgets.Processors
{
    public class AssignRelationProcessor : GadgetParameterConsumerProcessor
    {
        private enum ActionType
        {
            Add,
            Remove,
            Set,
            Assign
        }

        private enum ValueTransformType
        {
            OidToKey,
            OidToNull
        }

        public override string PropertyName
        {
            get { return "AssignRelation"; }
        }

        protected override void InternalProcess(GadgetParameters parms, object obj)
        {
            var data = (IDictionary)obj;
            var source = Oid.FromToken((string)data["Source"], Global.MetaModel);
            var target = Oid.FromToken((string)data["Target"], Global.MetaModel);
            var attribute = Global.Services.Meta.GetAttributeDefinition((string)data["Attribute"]);
            // Enum.Parse throws for any name outside the four ActionType members, so an unknown
            // action fails here rather than reaching the switch.
            var action = (ActionType)Enum.Parse(typeof(ActionType), (string)data["Action"]);

            // When the attribute belongs to the target's type and the two types differ, source and
            // target swap, so the change is made on the attribute's owner. When both have the same
            // type, no swap happens.
            if(attribute.AssetType == target.AssetType && target.AssetType != source.AssetType)
            {
                var tmp = source;
                source = target;
                target = tmp;
            }

            var value = TransformValue((string)data["ValueTransformType"], target);
            var asset = new StandardAsset(source);

            switch(action)
            {
                case ActionType.Add:
                    asset.AddAttributeValue(attribute, value);
                    break;
                case ActionType.Remove:
                    asset.RemoveAttributeValue(attribute, value);
                    break;
                case ActionType.Set:
                    asset.SetAttributeValue(attribute, value);
                    break;
                case ActionType.Assign:
                    // Assign casts the value to Oid, so the cast throws unless the transformed
                    // value is an Oid.
                    asset.AssignAttributeValue(attribute, (Oid) value);
                    break;
                default:
                    return;
            }

            Global.Services.Save(asset, "assignment");
            ChangeMarker.MarkDataChanged(parms);
        }

        /// <summary>
        /// With no transform name, the target Oid itself is returned. OidToKey returns its Key and
        /// OidToNull returns Oid.Null. An unrecognised name throws from Enum.Parse.
        /// </summary>
        private object TransformValue(string transformType, Oid targetoid)
        {
            if (!string.IsNullOrEmpty(transformType))
            {
                var type = (ValueTransformType)Enum.Parse(typeof(ValueTransformType), transformType);
                switch (type)
                {
                    case ValueTransformType.OidToKey:
                        return targetoid.Key;
                    case ValueTransformType.OidToNull:
                        return Oid.Null;
                }
            }
            return targetoid;
        }
    }
}

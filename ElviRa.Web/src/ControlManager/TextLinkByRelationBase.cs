/*
 * Renders a relation, or an attribute reached through one, as a TextLink: the text comes from the
 * relation's DisplayBy value, the link target from the related asset's Oid, and the closed or
 * deleted styling from flags on the related asset. When the detail asset does not carry the
 * attribute, text and Oid fall back to the pending update stored under the relation token, and the
 * text is then fetched through the data retriever. GetNeededAttributes names what the detail query
 * must select for these lookups.
 */
using System;
using ElviRa.Utility.Extensions;
using ElviRa.Web.Util;

namespace ElviRa.Web.ControlManager
{
    /// <summary>
    /// A base class for user to edit a relation property by combo box.
    /// The relation is a non-equal one (relation without equal attribute in the main asset)
    /// This control does not update the relation itself, but does guarantee the UIUpdates mechanism
    /// </summary>
    public class TextLinkByRelationBase : TextLink
    {
        /// <summary>
        /// Fetches DisplayBy values of related assets that were not loaded with the detail asset.
        /// </summary>
        private readonly IDataRetriever _dataRetriever;

        public TextLinkByRelationBase(IScriptSite scriptSite, ILocalizer localizer,
            IDataRetriever dataRetriever, IUpdaterSite updaterSite, Models.IUrlResolver urlResolver)
            : base(scriptSite, localizer, updaterSite, urlResolver)
        {
            _dataRetriever = dataRetriever;
        }

        /// <summary>
        /// Closed and deleted state are read from the relation attribute rather than the shown
        /// attribute, so for a non-relation attribute its left definition's relation decides the
        /// styling.
        /// </summary>
        protected override bool GetClosed(ControlInfo info)
        {
            return Helper.IsRelatedAssetClosed(info.Asset.GetAttribute(GetRelationDefinition(info.AttributeDefinition)));
        }

        protected override bool GetDeleted(ControlInfo info)
        {
            return Helper.IsRelatedAssetDeleted(info.Asset.GetAttribute(GetRelationDefinition(info.AttributeDefinition)));
        }

        public override string GetText(ControlInfo info)
        {
            // A deleted related asset shows no text, which TextLink renders as a non-breaking
            // space with no class.
            if(GetDeleted(info)) return string.Empty;

            IAttribute relationAttribute = info.Asset.GetAttribute(info.AttributeDefinition);
            if (relationAttribute != null)
            {
                // Relation values are formatted through their DisplayBy attribute; any other
                // attribute type shows its raw value as a string.
                if(info.AttributeDefinition.AttributeType == AttributeType.Relation)
                {
                    // A null relation falls through to the empty string.
                    if((Oid) relationAttribute.Value != Oid.Null)
                    {
                        return RelationDisplayName(relationAttribute, _dataRetriever);
                    }
                }
                else
                {
                    return relationAttribute.Value.ToString();
                }
            }
            else if (info.AttributeDefinition.AttributeType == AttributeType.Relation)
            {
                // No loaded attribute: an edited relation may hold its new target as an Oid token
                // string in the pending updates, and its display value is then retrieved from that
                // asset.
                string oid = (string) info.PendingUpdates[info.AttributeDefinition.Token];
                if(oid != null)
                {
                    IAttributeDefinition displayBy = info.AttributeDefinition.DisplayByAttribute;
                    IAttributeDefinition definition = displayBy.RelatedAttribute;
                    IAttribute attribute =
                        _dataRetriever.Retrieve(Helper.ToOid(oid),
                        new[] { definition }).GetAttribute(definition);
                    return new AssetFormatter().FormatString(attribute);
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// For relation atributes with DisplayBy the corresponding attribute should be formatted accordingly.
        /// For instance Ownerships has DisplayBy Name, this method gets the formatted value, 
        /// if there are no attribute "Name" in relation attribute, it's taken from the related asset.
        /// </summary>
        private static string RelationDisplayName(IAttribute relationAttribute, IDataRetriever dataRetriever)
        {
            Asset asset = relationAttribute.Asset;
            IAttributeDefinition displayBy = relationAttribute.Definition.DisplayByAttribute;
            IAttribute attribute = asset.GetAttribute(displayBy);
            // The DisplayBy value is read from the owning asset first; if it is missing, it is
            // retrieved from the related asset and loaded onto the owner, so later calls find it
            // there.
            if (attribute == null)
            {
                IAttributeDefinition definition = displayBy.RelatedAttribute;
                attribute = dataRetriever.Retrieve((Oid)relationAttribute.Value, new[]
						{definition}).GetAttribute(definition);
                asset.LoadAttribute(displayBy, attribute.Value);
                attribute = asset.GetAttribute(displayBy);
            }
            if(attribute != null)
                return new AssetFormatter().FormatString(attribute);
            // Reached only when loading the retrieved value still left the attribute unavailable.
            throw new InvalidOperationException(
                string.Format("Cannot find related Asset display name for {0} on {1}.", displayBy, asset.Oid.Token));
        }

        protected override Oid GetOid(ControlInfo info)
        {
            // Returns the related asset's Oid, so the link points at the target rather than the
            // detail asset.
            IAttributeDefinition relationDefinition = GetRelationDefinition(info.AttributeDefinition);
            if (relationDefinition != null)            
            {
                IAttribute relationAttribute = info.Asset.GetAttribute(relationDefinition);
                if (relationAttribute != null)
                {
                    return (Oid) relationAttribute.Value;
                }
                
                // The pending update is used only when it is a non-empty string; anything else
                // gives Oid.Null.
                var pendingUpdate = info.PendingUpdates[relationDefinition.Token];
                var href = pendingUpdate as string;
                if (!string.IsNullOrEmpty(href))
                {
                    return Helper.ToOid(pendingUpdate);
                }
            }
            
            return Oid.Null;
        }

        private static IAttributeDefinition GetRelationDefinition(IAttributeDefinition definition)
        {
            // A non-relation attribute resolves to its left definition, so both kinds yield the
            // relation that leads to the target asset.
            return definition.AttributeType == AttributeType.Relation ?
                definition : definition.LeftDefinition;
        }

        public override AttributeSelection GetNeededAttributes(ControlInfoLight dietInfo)
        {
            IAttributeDefinition attributeDefinition = dietInfo.AttributeDefinition;
            IAttributeDefinition relationDefinition = GetRelationDefinition(attributeDefinition);
            // Selects the display value, the owning type's read-only flag and the relation itself.
            var result = new AttributeSelection
                         {
                             attributeDefinition.DisplayByAttribute,
                             relationDefinition.AssetType.ReadOnlyAttribute,
                             relationDefinition
                         };
            IAttributeDefinition inactive;
            // The related type's inactive and deleted flags are selected as paths through the
            // relation: for a relation named R and a flag named F, "R.F" is added, so the flags
            // load with the detail asset.
            if (Helper.GetInactiveAttributeDefinition(relationDefinition.RelatedAssetType, out inactive))
            {
                result.Add(relationDefinition.AssetType.GetAttributeDefinition(relationDefinition.Name + "." + inactive.Name));
            }
            IAttributeDefinition deleted;
            if (Helper.GetDeletedAttributeDefinition(relationDefinition.RelatedAssetType, out deleted))
            {
                result.Add(relationDefinition.AssetType.GetAttributeDefinition(relationDefinition.Name + "." + deleted.Name));
            }
            return result;
        }
    }
}

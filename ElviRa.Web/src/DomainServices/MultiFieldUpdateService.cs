/*
 * Backs a bulk edit of several selected workitems. It reports whether the selection shares one
 * scheme and lists the fields that may be edited, each with the input control it needs. It also
 * offers lookup choices for a relation field and writes the chosen values to every editable
 * selected workitem in one batch save. Editable fields are the writable attributes that are either
 * on a per-type allow list or custom, excluding those with no control type. Picker options are
 * computed against the first asset of the current asset-list context, so that context must be set
 * before GetPickerOptions is called.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ElviRa.Localization;
using ElviRa.Retrieval;
using static ElviRa.Utility.Extensions.IEnumerableExtensions;
using ElviRa.Web.Config;
using ElviRa.Web.Extensions;
using ElviRa.Web.Services;
using ElviRa.Web.Util;
using ElviRa.Web.Visibility;
using IServices = ElviRa.IServices;
using ElviRa.Meta;

namespace ElviRa.Web.DomainServices {
    public class MultiFieldUpdateService : IMultiFieldUpdateService {
        

        private readonly IMappingBuilder _query;
        private readonly IContextManager _ctx;
        private readonly IMetaModel _meta;
        private readonly IServices _services;
        private readonly IAssetSaver _assetSaver;
        private readonly ILocalizer _localizer;

        /// <summary>
        /// The allow list is keyed by the asset type's ToString() and compared ordinally.
        /// GetAllEditableFields throws KeyNotFoundException for any type name not listed here.
        /// </summary>
        private static readonly IReadOnlyDictionary<string, string[]> _allowedAttributes = new Dictionary<string, string[]>(StringComparer.Ordinal) {
            {"PrimaryWorkitem", new[] {
                "Timebox",
                "Team",
                "Super",
                "Parent",
                "Goals",
                "Owners",
                "Priority",
                "Source",
                "Estimate",
                "BlockingIssues",
                "Issues",
                "Requests",
                "Dependants",
                "Dependencies",
                "Reference",
                "ClassOfService",
                "TaggedWith",
                "Release"
             }},
            {"Epic", new[] {
                "BlockingIssues",
                "Category",
                "ComplexityRank",
                "Dependants",
                "Dependencies",
                "Goals",
                "Issues",
                "Owners",
                "PlannedStart",
                "PlannedEnd",
                "PlannedCompletionBy",
                "PlannedRelease",
                "Priority",
                "Reference",
                "Requests",
                "Risk",
                "RiskReduction",
                "Source",
                "Status",
                "StrategicThemes",
                "Super",
                "Swag",
                "TaggedWith",
                "Team",
                "TimeCriticality",
                "Value"
             }}
        };

        public MultiFieldUpdateService(IMappingBuilder query, IContextManager contextManager, IMetaModel meta, IServices services, IAssetSaver assetSaver,
            ILocalizer localizer) {
            this._query = query;
            this._ctx = contextManager;
            this._meta = meta;
            this._services = services;
            this._assetSaver = assetSaver;
            this._localizer = localizer;
        }

        /// <summary>
        /// Finds schemes whose scopes hold writable workitems from the given set. The result is
        /// true only when exactly one scheme is found, so both no match and a selection spanning
        /// two schemes give false.
        /// </summary>
        public bool AreWorkitemsInSameScheme(OidCollection assetListContext) {
            var findSchemeFilterContext = _meta.GetAssetType("Scheme");
            var findSchemeQuery = new Query2(findSchemeFilterContext);
            findSchemeQuery.Filter2.FromToken("Scopes.Workitems[IsReadOnly='False']=$TargetAssets", findSchemeFilterContext);
            findSchemeQuery.FilterContext.Add("$TargetAssets", assetListContext);
            var result = _services.Retrieve(findSchemeQuery);
            return result.Assets.Count == 1;             
        }

        /// <summary>
        /// Picks the editor for an attribute from its type. Multivalue text becomes tags and
        /// multivalue relations a multiple lookup. Single relations to Team, Member, Epic or
        /// Release get a single-value lookup, and other single relations a drop-down. Every
        /// remaining attribute type yields NoControlDefined, which GetAllEditableFields then drops.
        /// </summary>
        private ControlType GetControlType(IAttributeDefinition definition) {
            var teamType = this._meta.GetAssetType("Team");
            var memberType = this._meta.GetAssetType("Member");
            var epicType = this._meta.GetAssetType("Epic");
            var releaseType = this._meta.GetAssetType("Release");
            switch (definition.AttributeType) {
                case ElviRa.AttributeType.Numeric:
                    return ControlType.NumericField;
                case ElviRa.AttributeType.Text:
                    return definition.IsMultivalue ? ControlType.TagField : ControlType.TextField;
                case ElviRa.AttributeType.Date:
                    return ControlType.DateField;
                case ElviRa.AttributeType.Relation:
                    if (definition.IsMultivalue) {
                        return ControlType.MutipleValueLookup;
                    }
                    
                    if (definition.RelatedAssetType.Is(teamType) || definition.RelatedAssetType.Is(memberType) || 
                        definition.RelatedAssetType.Is(epicType) || definition.RelatedAssetType.Is(releaseType)) {
                        return ControlType.SingleValueLookup;
                    }
                    return ControlType.SingleValueDropDown;
                default:
                    return ControlType.NoControlDefined;
            }
        }

        /// <summary>
        /// When the Release type is not visible, Release and PlannedRelease are removed from the
        /// allow list. Custom attributes bypass the allow list but must still be writable. For
        /// example, a writable numeric Estimate on a PrimaryWorkitem yields controlType
        /// 'NumericField'.
        /// </summary>
        public IEnumerable<object> GetAllEditableFields(IAssetType workitemType) {
            var releaseAttributeNames = new[] {"Release", "PlannedRelease"};
            var releaseType = _meta.GetAssetType("Release");
            var allowedAttributeNames = _allowedAttributes[workitemType.ToString()];
            if (!releaseType.IsVisible()) {
                allowedAttributeNames = allowedAttributeNames.Where(attr => !releaseAttributeNames.Contains(attr)).ToArray();
            }

            var attributes = workitemType.GetAllAttributeDefinitions()
                .Where(attr => !attr.IsReadOnly && (attr.IsCustom || allowedAttributeNames.Contains(attr.Name))); 

            // Custom attributes that are not canned use Helper.ColumnName as their localization
            // key, while the others use DisplayName. The control type is compared as a string to
            // drop unsupported fields.
            var result =
                attributes.Select(
                    attr =>
                        new {
                            name = attr.Name,
                            displayName = _localizer.Resolve((attr.IsCustom && !attr.IsCanned) ? Helper.ColumnName(attr) : attr.DisplayName),
                            token = attr.Token,
                            controlType = GetControlType(attr).ToString()
                        })
                    .Where(attribute => attribute.controlType != ControlType.NoControlDefined.ToString())
                    .ToList();

            return result;
        }  

        /// <summary>
        /// Asks for valid values of the attribute named by token, using the first oid of the
        /// asset-list context and the primary scope. Closed values are skipped, and each remaining
        /// value becomes a PickerChoice carrying its token and Name. First() throws when the
        /// context is empty.
        /// </summary>
        public IList<PickerChoice> GetPickerOptions(string token, string find) {
            var oid = _ctx.AssetListContext.First();

            var filterContext = new ListValidValuesFilterContext {
                Oid = oid, Scope = _ctx.PrimaryScopeContext
            };

            var attrDefintion = this._meta.GetAttributeDefinition(token);
            var releaseType = this._meta.GetAssetType("Release");
            var isRelease = attrDefintion.RelatedAssetType.Is(releaseType);

            var builder = this._query.ValidValuesFor(token, filterContext, _ => new PickerChoice {OidToken = _.Token}).Map<string>("Name", (item, name) => { item.Name = name; })
                .WhereNotClosed();
            
	        // Release choices get the value stream name as a prefix, so release 'R1' in stream
	        // 'Core' shows as 'Core - R1'.
	        if (isRelease) {
		        builder.Map<string>("ValueStream.Name", (item, valueStreamName) => { item.Name = valueStreamName + " - " + item.Name; });
	        }

            // A null or empty find applies no text search.
            if (!string.IsNullOrEmpty(find)) {
                builder.Find(find);
            }

            var items = builder.Retrieve();
            
            return items;
        }

        /// <summary>
        /// Keeps only selected oids of the given type, throwing a localized DataException when none
        /// remain. They are then re-read, so read-only items, closed items and items in a closed
        /// scope are skipped silently. Multivalue attributes have all values added. Single-value
        /// ones take values[0], so each such entry needs at least one value.
        /// </summary>
        public void UpdateFields(IAssetType workitemType, IDictionary<string, string[]> attributes, OidCollection selectedAssets) {
            var workitems = selectedAssets.Where(w => w.AssetType.Is(workitemType)).ToArray();
            if (workitems.Length == 0) {
                throw new DataException(_localizer.Resolve("NoWorkitemSelected"));
            }

            var queryFirstWorkitem = new Query2(workitemType);
            queryFirstWorkitem.Filter2.FromToken("ID=$TargetAssets;IsReadOnly='False';AssetState!='Closed';Scope.AssetState!='Closed'", workitemType);
            queryFirstWorkitem.FilterContext.Add("$TargetAssets", workitems);
            var workitemsTo = _services.Retrieve(queryFirstWorkitem).Assets;

            // All workitem saves are queued on one batch that carries a localized save reason.
            var batchSaver = _assetSaver.SaveBatch(ElviRa.Services.SaveReason.SaveAsset, _localizer.Resolve("MultiField'UpdateAction'Reason"));
            
            foreach (var workitem in workitemsTo) {
                foreach (var attribute in attributes) {
                    var attrDef = Helper.ToAttributeDefinition(attribute.Key);
                    var values = attribute.Value;
                    
                    if (attrDef.IsMultivalue) {
                        workitem.AddAttributeValues(attrDef, values);
                    } else {
                        workitem.SetAttributeValue(attrDef, values[0]);
                    }
                }
                batchSaver.SaveAsset(workitem);
            }
            // The batch runs once, after every remaining workitem has been queued.
            batchSaver.Execute();
        }
    }
}

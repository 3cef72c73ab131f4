/*
 * Base for per-asset-type builders that assemble detail-page view models: summary, hover, links,
 * conversations and custom fields. Subclasses fix the hover and summary types and supply
 * relations, quick action and tab bar. SummaryWithCustomFields calls Summary and then
 * GetFieldViewModels. GetFieldViewModels finds the visible custom columns, retrieves the asset
 * once with every attribute they need, and maps each column to a field view model by attribute
 * type. The result is then sorted and grouped into display rows. Three services are resolved
 * lazily from the Locator on first read unless a setter assigned them first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ElviRa.EventStore.ActivityStreams;
using ElviRa.ServiceLocator;
using ElviRa.Web.ControlManager;
using ElviRa.Web.DomainServices.FieldOrder;
using ElviRa.Web.Models;
using ElviRa.Web.Models.Conversations;
using ElviRa.Web.Models.Details;
using ElviRa.Web.Models.UI;
using ElviRa.Web.Util;
using ElviRa.Web.Visibility;
using DB = ElviRa.DB;
using Conversation = ElviRa.Web.Models.Conversations.Conversation;

namespace ElviRa.Web.DomainServices
{
    /// <summary>
    /// Hover and Summary load THover and TSummary by oid; TSummary derives from SummaryViewModel so
    /// Summary can set its activity flag and IsAssetReadOnly can read IsReadOnly.
    /// </summary>
    public abstract class ModelBuilder<THover, TSummary> : IModelBuilder
        where THover : new()
        where TSummary : SummaryViewModel, new()
    {
        /// <summary>
        /// Page size for Conversations, which also asks for the total count so the caller can page
        /// past the first batch.
        /// </summary>
        protected const int DefaultConversationPageSize = 10;

        private readonly Persistence.IDatabase _database;
        private readonly IStreamService _streamService;

        protected readonly IMemberService _memberService;
        private readonly ILinkService _linkService;
        /// <summary>
        /// These three stay null until a public setter assigns them or their getter first resolves
        /// them from the Locator; assigning one before first use means the Locator is never asked
        /// for that service.
        /// </summary>
        private IFieldOrderService _fieldOrderService;
        private ExpressionViewModelFactory _expressionViewModelFactory;
        private IActivityStreamService _activityStreamService;

        public abstract object Relations(string oidToken);
        public abstract QuickAction QuickAction(string oidToken);
        public abstract TabBarViewModel TabBar(string oidToken, string selected);

        public ExpressionViewModelFactory ExpressionViewModelFactory
        {
            // The getter is protected and the setter public, so outside code can supply the
            // factory but only subclasses read it.
            protected get
            {
                if (_expressionViewModelFactory == null)
                {
                    _expressionViewModelFactory = Locator.Resolve<ExpressionViewModelFactory>();
                }
                return _expressionViewModelFactory;
            }
            set { _expressionViewModelFactory = value; }
        }

        public IActivityStreamService ActivityStreamService
        {
            protected get { return _activityStreamService ?? (_activityStreamService = Locator.Resolve<IActivityStreamService>()); }
            set { _activityStreamService = value; }
        }

        public IFieldOrderService FieldOrderService
        {
            protected get
            {
                return _fieldOrderService ?? (_fieldOrderService = Locator.Resolve<IFieldOrderService>());
            }
            set { _fieldOrderService = value; }
        }

        protected ModelBuilder(Persistence.IDatabase database, IStreamService streamService, IMemberService memberService, ILinkService linkService)
        {
            _database = database;
            _streamService = streamService;
            _memberService = memberService;
            _linkService = linkService;
        }

        protected Persistence.IDatabase Database { get { return _database; } }
        protected IStreamService StreamService { get { return _streamService; } }

        /// <summary>
        /// Loads the full summary, including deleted assets, just to read its IsReadOnly flag.
        /// </summary>
        private bool IsAssetReadOnly(string oidToken)
        {
            return Database.FindByIdIncludingDeleted<TSummary>(oidToken).IsReadOnly;
        }

        /// <summary>
        /// Returns null for an editable asset so a subclass can test for null and supply its own
        /// action; a read-only asset gets the shared NullQuickAction instead.
        /// </summary>
        protected QuickAction QuickActionIfReadOnly(string oidToken)
        {
            if (!IsAssetReadOnly(oidToken))
            {
                return null;
            }

            return Models.QuickAction.NullQuickAction;
        }

        /// <summary>
        /// The &amp;&amp; short-circuits, so the activity stream is queried only for assets whose
        /// summary shows the activity tab; otherwise the flag is simply false.
        /// </summary>
        public virtual SummaryViewModel Summary(string oidToken)
        {
            var summary = Database.FindByIdIncludingDeleted<TSummary>(oidToken);
            summary.ActivityStreamHasActivity = summary.DisplayActivityStreamTab && ActivityStreamService.HasActivity(oidToken);
            return summary;
        }

        public IList<Link> Links(string oidToken)
        {
            return _linkService.GetLinks(oidToken);
        }

        public object Hover(string oidToken)
        {
            return Database.FindByIdIncludingDeleted<THover>(oidToken);
        }

        /// <summary>
        /// Builds one page of at most DefaultConversationPageSize conversations that mention the
        /// oid, with the total requested, and wraps each in a ConversationViewModel sharing the
        /// same expression factory.
        /// </summary>
        public virtual ElviRa.Retrieval.PagedResult<ConversationViewModel> Conversations(string oidToken)
        {
            var request = new StreamRequest<Conversation>
                {
                    count = DefaultConversationPageSize,
                    needTotal = true
                };
            request.Mentions(oidToken);
            return _streamService
                .PagedStream<Conversation>(request)
                .Transform(conversation => new ConversationViewModel(conversation, ExpressionViewModelFactory));
        }

        public ConversationSpeakerViewModel CurrentlyLoggedInSpeaker()
        {
            return new ConversationSpeakerViewModel(_memberService.CurrentlyLoggedIn());
        }

        /// <summary>
        /// Summary runs first because its Oid and Ambit decide which custom fields are visible. The
        /// fields are then sorted by the field-order service for the asset type token, keyed on
        /// each field's Name. ToList matters because the sorted sequence is enumerated three times
        /// below.
        /// </summary>
        public SummaryViewModel SummaryWithCustomFields(string oidToken)
        {
            var summary = Summary(oidToken);
            var fieldsInOrder = FieldOrderService.Sort(summary.Oid.AssetType.Token, GetFieldViewModels(summary.Oid, summary.Ambit), model => model.Name).ToList();
            
            summary.RichCustomFields = fieldsInOrder.OfType<RichTextFieldViewModel>();
            // Both collections are deferred queries over the materialized list, so
            // NonRichCustomFields keeps the sorted order minus the rich-text fields.
            summary.NonRichCustomFields = fieldsInOrder.Except(summary.RichCustomFields);
            summary.CustomFields = GetCustomFieldOrderGroups(fieldsInOrder);

            return summary;
        }

        /// <summary>
        /// Maximum number of ordinary custom fields placed in one display group.
        /// </summary>
        const int CustomFieldGroupSize = 3;
        /// <summary>
        /// Closes the current group when it already holds three fields, when the next field is rich
        /// text, or when the group holds a rich-text field, so rich text always sits alone.
        /// Example: fields A, B, C, D, R (rich), E give [A,B,C], [D], [R], [E]. D finds the group
        /// full, R is rich text itself, and E finds R in its group.
        /// </summary>
        private IEnumerable<FieldOrderGroup> GetCustomFieldOrderGroups(IEnumerable<IField> fieldViewModels)
        {
            IList<FieldOrderGroup> fieldOrderGroups = new List<FieldOrderGroup>();
            FieldOrderGroup fieldOrderGroup = new FieldOrderGroup();
            foreach (IField fieldViewModel in fieldViewModels)
            {
                if (fieldOrderGroup.Count == CustomFieldGroupSize ||
                    fieldViewModel is RichTextFieldViewModel ||
                    fieldOrderGroup.OfType<RichTextFieldViewModel>().Any())
                {
                    fieldOrderGroups.Add(fieldOrderGroup);
                    fieldOrderGroup = new FieldOrderGroup();
                }
                fieldOrderGroup.Add(fieldViewModel);
            }
            // The trailing group is added only when it holds something, so an empty field list
            // yields an empty list of groups.
            if (fieldOrderGroup.Count > 0)
            {
                fieldOrderGroups.Add(fieldOrderGroup);
            }
            return fieldOrderGroups;
        }

        /// <summary>
        /// Keeps custom columns visible in the ambit whose term for this asset type exists and is
        /// visible too. It then keeps the first column for each distinct term, so a term reachable
        /// through several columns produces a single field.
        /// </summary>
        public IEnumerable<IField> GetFieldViewModels(Oid oid, Visibility.Ambit ambit)
        {
            var columnManager = Locator.Resolve<IColumnManager>();
            var controlManager = Locator.Resolve<ElviRa.Web.ControlManager.IControlManager>();
            var assetType = oid.AssetType;
            var allFields = columnManager
                .GetAnyColumn(assetType)
                .Where(column => column.IsCustom && column.IsVisible(ambit))
                .Select(column => new {Column = column, Term = column[assetType]})
                .Where(field => field.Term != null && field.Term.IsVisible(ambit))
                .GroupBy(field => field.Term)
                .Select(field => field.First())
                .ToList();

            // With no fields there is nothing to retrieve, so the method returns before any data
            // query is made.
            if (!allFields.Any())
            {
                return new List<IField>();
            }

            // Gathers every attribute each term selects or needs from the control manager, keeping
            // only those that belong to this asset type; the sequence is lazy and first enumerated
            // inside RetrieveCustomFields.
            var attributeDefinitions = allFields
                .SelectMany(column => column.Term.Selection.Concat(column.Term.GetNeededAttributes(controlManager)))
                .Where(attributeDefinition => assetType.Is(attributeDefinition.AssetType));
            // One retrieval serves every field; each view model below reads its value from this
            // single asset.
            var asset = RetrieveCustomFields(oid, attributeDefinitions);
            var localizer = Locator.Resolve<ILocalizer>();
            // ToList builds every view model now, so an unsupported attribute type throws during
            // this call rather than later when the caller enumerates.
            var customFields = allFields
                .Select(field =>
                        GenerateFieldViewModel(localizer.Resolve(field.Term.Title),
                                               field.Term,
                                               asset,
                                               field.Column))
                .ToList();

            return customFields;
        }
        
        /// <summary>
        /// Adds the asset type's important-fields attribute and its IsInactive attribute when they
        /// exist and are not already requested, so the retrieved asset carries them alongside the
        /// field attributes. It then queries the single asset by oid, counting deleted assets as
        /// Summary and Hover do.
        /// </summary>
        private static Asset RetrieveCustomFields(Oid oid, IEnumerable<IAttributeDefinition> attributeDefinitions)
        {
            var retrieveData = Locator.Resolve<IRetrieveData>();
            var assetType = oid.AssetType;

            if (Helper.ImportantFieldsAttribute(assetType) != null)
            {
                var attributeDefinitionsList = attributeDefinitions.ToList();
                if (!attributeDefinitionsList.Contains(Helper.ImportantFieldsAttribute(assetType)))
                {
                    attributeDefinitionsList.Add(Helper.ImportantFieldsAttribute(assetType));
                }

                attributeDefinitions = attributeDefinitionsList;
            }

            if (assetType.TryGetAttributeDefinition("IsInactive", out var isInactiveAttributeDefinition))
            {
                var attributeDefinitionsList = attributeDefinitions.ToList();
                if (!attributeDefinitionsList.Contains(isInactiveAttributeDefinition))
                {
                    attributeDefinitionsList.Add(isInactiveAttributeDefinition);
                }

                attributeDefinitions = attributeDefinitionsList;
            }

            var query = new Query2(oid) { ConsiderDeleted = true };
            query.Selection.Add(attributeDefinitions);

            return retrieveData.Retrieve(query).GetOnlyAsset();
        }

        /// <summary>
        /// The term is cast to AttributeColumnTerm without a check; GenerateFieldViewModel calls
        /// this only after confirming that type and a multi-value definition. The hover template
        /// uses the related type's base when it has one, else the type itself.
        /// </summary>
        private IField BuildMultiValueViewModel(string label, ColumnTerm term, Asset asset,
                                                IAttributeDefinition attributeDefinition, CellArguments args, IColumnManagerColumn column)
        {
            var attributeColumnTerm = (AttributeColumnTerm)term;
            var displayValue = term.GetRawText(args);
            var assetLinks = new AssetLinksViewModel
                {
                    AssetType = attributeColumnTerm.Definition.RelatedAssetType.Token,
                    Name = attributeDefinition.Name,
                    Description = GetDescriptionText(column),
                    Label = label,
                    DisplayValue = displayValue,
                    IsVisible = true,
                    IsCustom = attributeDefinition.IsCustom,
                    IsEditable = IsFieldEditable(term, asset, args, displayValue, column),
                    IsRequired = term.IsRequired,
                    IsImportant = Helper.IsImportant(asset, attributeDefinition),
                    IsCustomListType = !attributeColumnTerm.Definition.RelatedAssetType.IsCanned,
                    IsNeverEditable = column.IsNeverEditable,
                    HoverUrlTemplate = Locator.Resolve<UrlResolver>().HoverPathTemplate(attributeColumnTerm.Definition.RelatedAssetType.Base ?? attributeColumnTerm.Definition.RelatedAssetType)
                };
            // When the helper returns null, Values is left unset; otherwise deleted related assets
            // are dropped and each remaining one shows its name attribute and whether it is
            // closed.
            var relatedValues = Helper.BuildRelatedValuesList(attributeColumnTerm.Definition, asset);

            if (relatedValues != null)
            {
                assetLinks.Values = relatedValues.Where(a => !Helper.IsDeleted(a))
                    .Select(a => new AssetLink(a)
                    {
                        Value = a.GetAttributeValue(a.AssetType.NameAttribute).ToString(),
                        IsClosed = Helper.IsClosed(a)
                    });
            }

            return assetLinks;
        }

        /// <summary>
        /// Returns an empty string when the localizer gives the description back unchanged, so an
        /// untranslated key is not shown; if "Cost" resolves to "Cost", the field gets no
        /// description.
        /// </summary>
        private string GetDescriptionText(IColumnManagerColumn column)
        {
            var localizer = Locator.Resolve<ILocalizer>();
            var description = column.Description;
            var localizedResult = localizer.Resolve(description);
            if(localizedResult == description)
                return string.Empty;
            return localizedResult;
        }

        /// <summary>
        /// Picks the view model from the type of the term's first selected attribute. Every branch
        /// fills the same label, name, description, editability, required and importance values.
        /// Any type not handled here throws.
        /// </summary>
        private IField GenerateFieldViewModel(string label, ColumnTerm term, Asset asset, IColumnManagerColumn column)
        {
            var attributeDefinition = term.Selection[0];
            var args = new CellArguments(asset);
            var attributeValue = term.GetValue(args);

            switch (attributeDefinition.AttributeType)
            {
                case ElviRa.AttributeType.Boolean:
                    // DBNull becomes a null bool, so an unset checkbox is distinguishable from
                    // false.
                    return new CheckBoxFieldViewModel
                        {
                            Label = label,
                            Value = attributeValue is DBNull ? default(bool?) : (bool?)attributeValue,
                            IsVisible = true,
                            Name = attributeDefinition.Name,
                            Description = GetDescriptionText(column),
                            IsEditable = IsFieldEditable(term, asset, args, attributeValue, column),
                            IsRequired = term.IsRequired,
                            FieldType = attributeDefinition.AttributeType.ToString(),
                            IsCustom = attributeDefinition.IsCustom,
                            IsImportant = Helper.IsImportant(asset, attributeDefinition),
                            IsNeverEditable = column.IsNeverEditable
                        };
                case ElviRa.AttributeType.Date:
                    return new TextFieldViewModel
                        {
                            Label = label,
                            Value = new DB.DateTime(attributeValue).ToString(),
                            IsVisible = true,
                            Name = attributeDefinition.Name,
                            Description = GetDescriptionText(column),
                            IsEditable = IsFieldEditable(term, asset, args, attributeValue, column),
                            IsRequired = term.IsRequired,
                            FieldType = attributeDefinition.AttributeType.ToString(),
                            IsCustom = attributeDefinition.IsCustom,
                            IsImportant = Helper.IsImportant(asset, attributeDefinition),
                            IsNeverEditable = column.IsNeverEditable
                        };
                // A multi-value relation becomes a list of asset links. A single-value one becomes
                // a dropdown whose options come from the ValidValuesForAsset web API for this
                // asset and field. When the term is not an AttributeColumnTerm, the options URL
                // stays empty and the hover template stays null.
                case ElviRa.AttributeType.Relation:
                    var urlResolver = Locator.Resolve<IUrlResolver>();
                    var attributeColumnTerm = term as AttributeColumnTerm;
                    if (attributeColumnTerm != null && attributeColumnTerm.Definition.IsMultivalue)
                    {
                        return BuildMultiValueViewModel(label, term, asset, attributeDefinition, args, column);
                    }
                    var optionsUrl = string.Empty;
                    string hoverUrlTemplate = null;
                    if (attributeColumnTerm != null)
                    {
                        optionsUrl = urlResolver.WebApi("ValidValuesForAsset", new {assetType = asset.AssetType.Token, id = asset.Oid.Key, fieldName = attributeColumnTerm.Definition.Name});
                        var assetType = attributeColumnTerm.Definition.RelatedAssetType;
                        // StoryStatus, EpicStatus and any related type without a base use their
                        // own hover template; all other related types use their base type's
                        // template.
                        if(assetType.Token == "StoryStatus" || assetType.Token == "EpicStatus" || assetType.Base == null)                        {
                            hoverUrlTemplate = urlResolver.HoverPathTemplate(assetType);
                        }
                        else
                        {
                            hoverUrlTemplate = urlResolver.HoverPathTemplate(assetType.Base);
                        }
                    }
                    return new ListViewModel
                        {
                            AssetType = asset.AssetType.Token,
                            Label = label,
                            DisplayValue = term.GetRawText(args),
                            Value = attributeValue.ToString(),
                            OptionsUrl = optionsUrl,
                            IsVisible = true,
                            IsEditable = IsFieldEditable(term, asset, args, attributeValue, column),
                            IsRequired = term.IsRequired,
                            Name = attributeDefinition.Name,
                            Description = GetDescriptionText(column),
                            IsCustom = attributeDefinition.IsCustom,
                            IsImportant = Helper.IsImportant(asset, attributeDefinition),
                            IsNeverEditable = column.IsNeverEditable,
                            HoverUrlTemplate = hoverUrlTemplate
                        };
                case ElviRa.AttributeType.Text:
                    // Multi-value text is shown as tags; its editability is judged from the
                    // attribute definition rather than from the value, through the second
                    // IsFieldEditable overload.
                    if (attributeDefinition.IsMultivalue)
                    {
                        var values = ((System.Collections.ArrayList)term.GetValue(args)).Cast<String>();

                        var taggedWithViewModel = new TaggedWithViewModel
                            {
                                Name = attributeDefinition.Name,
                                Description = GetDescriptionText(column),
                                Label = label,
                                IsVisible = true,
                                IsEditable = IsFieldEditable(term, asset, args, attributeDefinition, column),
                                IsRequired = term.IsRequired,
                                Values = values,
                                IsImportant = Helper.IsImportant(asset, attributeDefinition),
                                IsCustom = attributeDefinition.IsCustom,
                                DefaultTagColor = TagApiService.DefaultTagColor,
                            };

                        return taggedWithViewModel;
                    }

                    return new TextFieldViewModel
                        {
                            Label = label,
                            Value = (string)new DB.Str(attributeValue),
                            IsVisible = true,
                            Name = attributeDefinition.Name,
                            Description = GetDescriptionText(column),
                            IsEditable = IsFieldEditable(term, asset, args, attributeValue, column),
                            IsRequired = term.IsRequired,
                            FieldType = attributeDefinition.AttributeType.ToString(),
                            IsCustom = attributeDefinition.IsCustom,
                            IsImportant = Helper.IsImportant(asset, attributeDefinition),
                            IsNeverEditable = column.IsNeverEditable
                        };
                case ElviRa.AttributeType.Numeric:
                    // The numeric value is formatted with the format the formatter assigns to this
                    // attribute's token.
                    return new TextFieldViewModel
                        {
                            Label = label,
                            Value = new DB.Real(attributeValue).ToString(AssetFormatter.GetNumericFormatByAttributeDefinition(attributeDefinition.Token)),
                            IsVisible = true,
                            Name = attributeDefinition.Name,
                            Description = GetDescriptionText(column),
                            IsEditable = IsFieldEditable(term, asset, args, attributeValue, column),
                            IsRequired = term.IsRequired,
                            FieldType = attributeDefinition.AttributeType.ToString(),
                            IsCustom = attributeDefinition.IsCustom,
                            IsImportant = Helper.IsImportant(asset, attributeDefinition),
                            IsNeverEditable = column.IsNeverEditable
                        };
                case ElviRa.AttributeType.LongText:
                    // Long text is cleaned for display and returned as a RichTextFieldViewModel,
                    // which GetCustomFieldOrderGroups always places in a group of its own.
                    return new RichTextFieldViewModel
                        {
                            Label = label,
                            Value = RichTextCleaner.CleanForDisplay(term.GetRawText(args)),
                            IsVisible = true,
                            Name = attributeDefinition.Name,
                            Description = GetDescriptionText(column),
                            IsEditable = IsFieldEditable(term, asset, args, attributeValue, column),
                            IsRequired = term.IsRequired,
                            FieldType = attributeDefinition.AttributeType.ToString(),
                            IsCustom = attributeDefinition.IsCustom,
                            IsImportant = Helper.IsImportant(asset, attributeDefinition),
                            IsNeverEditable = column.IsNeverEditable
                        };
                default:
                    throw new Exception("Unsupported custom field type");
            }
        }

        /// <summary>
        /// A field is editable only if the term is editable for these cell arguments, the asset is
        /// not read-only, the column is not marked never-editable, and the helper does not report
        /// the attribute read-only for this value.
        /// </summary>
        private static bool IsFieldEditable(ColumnTerm term, Asset asset, CellArguments args, object value, IColumnManagerColumn column)
        {
            return IsFieldEditableCommon(term, asset, args, column) && !Helper.IsAttributeReadOnly(value, asset);
        }

        /// <summary>
        /// Same test as the overload above, but the final read-only check is made against the
        /// attribute definition instead of a value.
        /// </summary>
        private static bool IsFieldEditable(ColumnTerm term, Asset asset, CellArguments args, IAttributeDefinition attrDef, IColumnManagerColumn column)
        {
            return IsFieldEditableCommon(term, asset, args, column) && !Helper.IsAttributeReadOnly(attrDef, asset);
        }

        private static bool IsFieldEditableCommon(ColumnTerm term, Asset asset, CellArguments args, IColumnManagerColumn column)
        {
            return term.GetIsEditable(args) && !Helper.IsAssetReadOnly(asset) && !column.IsNeverEditable;
        }
    }
}

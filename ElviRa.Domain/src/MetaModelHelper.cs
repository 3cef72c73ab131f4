/*
 * Builds the application's meta model in the background and extends it with the idea-forum asset
 * types. StartLoading stores a deferred call in the shared _asyncCall field, and Default reads
 * that call's result, so StartLoading must run before Default is used. The deferred work runs
 * CreateMetaModel. It picks number patterns by meta set name, reads the current meta version from
 * profile storage through BypassMetaSettings, and hands everything to LoadMeta. LoadMeta loads a
 * meta-meta model from an embedded resource, loads the main model from the data store, adds
 * required attribute definitions and the AssetTypeInfos, and then wraps the result with
 * WrapWithIdeasMeta.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Resources;
using ElviRa.Data;
using ElviRa.Domain.Ideas;
using ElviRa.Meta;
using ElviRa.Relational;
using ElviRa.Threadsafe;
using Idea = ElviRa.Domain.Ideas.Idea;
using Comment = ElviRa.Domain.Ideas.Comment;
using Category = ElviRa.Domain.Ideas.Category;
using Forum = ElviRa.Domain.Ideas.Forum;
using User = ElviRa.Domain.Ideas.User;

namespace ElviRa.Domain {
    /// <summary>
    /// Static entry point for building meta models. One model is shared through Default, and
    /// callers can also build their own through CreateMetaModel or LoadMeta with explicit settings
    /// and a data store.
    /// </summary>
    public static class MetaModelHelper {
        /// <summary>
        /// Pending background load of the shared model. It is null until StartLoading first runs,
        /// and each later StartLoading call replaces it with a new call.
        /// </summary>
        private static AsyncCall<IMetaModel> _asyncCall;

        /// <summary>
        /// The two getters are not called here. They are called inside the delegate, so the meta
        /// set name and data store are read only when the deferred work runs.
        /// </summary>
        public static void StartLoading(Func<string> getMetaSetName, Func<IDataStore> getDataStore) {
            _asyncCall = new AsyncCall<IMetaModel>(delegate {
                string metaSetName = getMetaSetName();
                IDataStore dataStore = getDataStore();

                // The time zone provider is built on the same data store that the model is loaded
                // from, so the zone and the meta data come from one source.
                ITimeZoneProvider timeZoneProvider = new MetaLoaderTimeZoneProvider(dataStore);
                // Passing null for the settings makes CreateMetaModel fall back to
                // BypassMetaSettings, which reads the version straight from profile storage.
                return CreateMetaModel(null, metaSetName, dataStore, timeZoneProvider);
            });
            // The call is started right away so that the model can be loading while the caller
            // continues.
            _asyncCall.Begin();
        }

        /// <summary>
        /// Reads the result of the call set up by StartLoading. If StartLoading has never run,
        /// _asyncCall is null and this getter throws NullReferenceException.
        /// </summary>
        public static IMetaModel Default { get { return _asyncCall.GetResult(); } }

        /// <summary>
        /// Settings source that reads the current meta version directly from the ProfileValue
        /// table. It builds and runs one batch of four statements instead of going through any
        /// settings layer.
        /// </summary>
        private class BypassMetaSettings : IMetaSettings {
            private readonly IDataStore _dataStore;

            public BypassMetaSettings(IDataStore dataStore) {
                _dataStore = dataStore;
            }

            /// <summary>
            /// The batch does a two-step lookup. It converts the fixed settings path to its binary
            /// key, reads the value stored there, and adds that value to "/company" to form a
            /// second path. It then converts the second path to a binary key and reads that row's
            /// value into the output parameter. For example, a stored value "/x" gives the second
            /// path "/company/x".
            /// </summary>
            public object CurrentVersion {
                get {
                    var batch = new Batch();

                    var pathToBinary = new ProcedureStatement("Profile_PathStrToBin");
                    pathToBinary.Parameter("/company/Meta/Settings/Current");
                    // The binpath batch variable is shared by both lookups. The first procedure
                    // call fills it, and the second procedure call (rev2bin) overwrites it before
                    // the final select uses it.
                    Variable binpath = batch.Variable("binpath", DbType.Binary);
                    pathToBinary.OutputParameter(binpath);
                    batch.Statements.Add(pathToBinary);

                    var select = new SimpleSelectStatement("ProfileValue");
                    select.WhereEqual(select["Path"], binpath);
                    // revpath exists only inside the batch as an intermediate value. Only "value"
                    // is declared as a batch output, so it is the only one that can be read back
                    // after Execute.
                    var revpath = batch.Variable("revpath", DbType.String);
                    select.Assign(revpath, Expression.Addition("/company", select["Value"]));
                    batch.Statements.Add(select);

                    var rev2bin = new ProcedureStatement("Profile_PathStrToBin");
                    rev2bin.Parameter(revpath);
                    rev2bin.OutputParameter(binpath);
                    batch.Statements.Add(rev2bin);

                    var revSelect = new SimpleSelectStatement("ProfileValue");
                    revSelect.WhereEqual(revSelect["Path"], binpath);
                    // Declared as a batch output parameter so that its Value can be read on the
                    // client once the batch has run.
                    Variable value = batch.OutputParameter("value", DbType.String);
                    revSelect.Assign(value, revSelect["Value"]);
                    batch.Statements.Add(revSelect);

                    // All four statements run together in a single Execute. The value is read only
                    // after this call, because before that it holds no result.
                    _dataStore.Execute(batch);
                    object version = value.Value;
                    // When the lookup chain finds no value, the output stays DB.Null and the
                    // getter returns null. LoadMeta later turns that null back into DB.Null.
                    if(version != DB.Null)
                        return DeserializeVersion((string) version);
                    return null;
                }
            }

            /// <summary>
            /// Parses with the invariant culture, so the stored text does not depend on the
            /// server's regional settings. AssumeLocal treats a string without an offset as local
            /// time, and AdjustToUniversal converts the result to UTC. For example, on a UTC+2
            /// machine a plain time string comes back two hours earlier, with Kind Utc. Text that
            /// cannot be parsed throws FormatException.
            /// </summary>
            private static DateTime DeserializeVersion(string version) {
                return DateTime.Parse(version, CultureInfo.InvariantCulture,
                    DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeLocal);
            }
        }

        /// <summary>
        /// Maps a meta set name to its per-asset number patterns. Each value is a composite format
        /// string in which {0:00000} pads the number to five digits. For example, 42 with the
        /// "Scrum" Story pattern gives "B-00042", and with a Theme pattern gives "FG-00042".
        /// Lookups use the default, case-sensitive string comparer, so a name that differs only in
        /// case finds no patterns.
        /// </summary>
        private static readonly Dictionary<string, IDictionary<string,string>> _patternsDictionary =
            new Dictionary<string, IDictionary<string,string>>
                {
                    {"Scrum", new Dictionary<string, string> { {"Theme", "FG-{0:00000}"}, { "Story", "B-{0:00000}" }}},
                    {"DSDM", new Dictionary<string, string> { {"Theme", "FG-{0:00000}"}, { "Story", "R-{0:00000}" }}},
                    {"AgileUP", new Dictionary<string, string> { {"Theme", "FG-{0:00000}"}, { "Story", "R-{0:00000}" }}}
                };

        /// <summary>
        /// Builds a full model for one meta set. A null or unknown meta set name leaves the
        /// patterns null, and LoadMeta replaces null patterns with an empty dictionary. A null
        /// metaSettings makes the method read the version from the data store itself.
        /// </summary>
        public static IMetaModel CreateMetaModel(IMetaSettings metaSettings, string metaSetName, IDataStore dataStore, ITimeZoneProvider timeZoneProvider) {
            IDictionary<string, string> patterns = null;
            // The null check is needed because Dictionary.TryGetValue throws ArgumentNullException
            // for a null key.
            if(metaSetName != null && _patternsDictionary.TryGetValue(metaSetName, out var patternsForSet))
                patterns = patternsForSet;

            if(metaSettings == null)
                metaSettings = new BypassMetaSettings(dataStore);

            // The version is read before any model loading starts. It can be null when no version
            // is stored.
            object metaVersion = metaSettings.CurrentVersion;
            // The service is created here but only fills in its definitions inside LoadMeta, after
            // the main model has read its meta from the store.
            IRequiredAttributeDefinitionService requiredAttributeDefinitionService = new PersistingRequiredAttributeDefinitionService(dataStore);
            return LoadMeta(dataStore, patterns, metaVersion, requiredAttributeDefinitionService, timeZoneProvider);
        }

        /// <summary>
        /// Loads the main model and returns it wrapped with the idea types. The order of steps
        /// matters. The meta-meta model must exist before MetaModel2 is created, the data-store
        /// load must finish before required definitions are applied, and augmentation and wrapping
        /// come last.
        /// </summary>
        public static IMetaModel LoadMeta(IDataStore dataStore, IDictionary<string, string> patterns, object metaVersion, IRequiredAttributeDefinitionService requiredAttributeDefinitionService, ITimeZoneProvider timeZoneProvider) {
            // The time zone is read once and passed to both models, so the meta-meta model and the
            // main model agree on local time.
            var timeZoneSelection = timeZoneProvider.CurrentTimeZone;

            // A new meta-meta model is built from the embedded resource on every call. Nothing is
            // cached between loads.
            IMetaModel metaMetaModel = LoadMetaMetaModel(timeZoneSelection);

            // An empty dictionary replaces null, so MetaModel2 always receives a pattern
            // dictionary, even for meta sets with no entry in _patternsDictionary.
            if(patterns == null)
                patterns = EmptyDictionary<string, string>.Default;
            // A null version becomes DB.Null. A missing version from BypassMetaSettings therefore
            // reaches the model in the same form the database uses.
            var model = new MetaModel2(metaMetaModel, patterns, metaVersion ?? DB.Null, timeZoneSelection);
            // Reads the main meta definitions from the data store. The following steps depend on
            // the definitions loaded here.
            model.LoadMeta(dataStore);
            // Runs after LoadMeta so that the required-attribute definitions are applied to a
            // model that already holds its asset types.
            requiredAttributeDefinitionService.Load(model);

            // Adds the scope relations listed in AssetTypeInfos to the loaded model.
            model.AugmentMeta(AssetTypeInfos);

            // Callers receive the IdeaMetaModel wrapper, not MetaModel2 itself.
            return WrapWithIdeasMeta(model);
        }

        /// <summary>
        /// Loads the meta-meta description from the embedded resource "MetaMeta.xml", located
        /// relative to the NamespaceInfo type. The using block closes the stream as soon as
        /// LoadMeta returns, so LoadMeta must read everything it needs before then.
        /// </summary>
        private static IMetaModel LoadMetaMetaModel(TimeZoneInfo timeZoneSelection) {
            var metaMetaModel = new MetaModel(timeZoneSelection);
            using(Stream metametaStream = ResourceLoader.LoadClassStream("MetaMeta.xml",typeof(NamespaceInfo))) {
                metaMetaModel.LoadMeta(metametaStream);
            }
            return metaMetaModel;
        }

        /// <summary>
        /// Wraps a loaded model in an IdeaMetaModel and declares the idea-forum asset types on it.
        /// The method first builds every asset type, attribute, and operation object, then
        /// registers them. Each asset type is added before its own attributes. Operations,
        /// initializers, and the type, filter, order, and select name mappings are added after all
        /// types are in place.
        /// </summary>
        private static IMetaModel WrapWithIdeasMeta(IMetaModel other) {
            var metaModel = new IdeaMetaModel(other);
            // Idea and the other forum types pass a SaveAsset instance in the last argument. The
            // changeset and status types pass null in that position.
            var idea = new IdeaAssetType(metaModel, "Idea", "Summary", "Description", "TotalVotes", null,
                                            new Idea.SaveAsset(metaModel));
            var changeset = new IdeaAssetType(metaModel, "IdeaChangeSet", null, null, "ID", null, null);
            var status = new IdeaAssetType(metaModel, "IdeaStatus", "Name", null, "ID", null, null);
            var comment = new IdeaAssetType(metaModel, "IdeaComment", "Summary", "Body", "CreatedAt", null, new Comment.SaveAsset(metaModel));
            var category = new IdeaAssetType(metaModel, "IdeaCategory", "Name", null, "Name", null, new Category.SaveAsset(metaModel));
            var forum = new IdeaAssetType(metaModel, "IdeaForum", "Title", null, "Title", null, new Forum.SaveAsset(metaModel));
            var user = new IdeaAssetType(metaModel, "IdeaUser", "FullName", null, "FullName", null, new User.SaveAsset(metaModel));

            // The ID attribute is a relation from the type back to itself through "ID". The same
            // pattern is used for every asset type in this method.
            var ideaIdAttribute = new IdeaRelationAttributeDefinition(metaModel, idea, "ID", true, false, idea, "ID", null, "ID");
            // Computed on read by joining the external URL, the asset type token, and the asset
            // key. For example, ExternalUrl "base", token "Idea", and key 15 give
            // "base/_/Idea/Detail/15".
            var ideaExternalRefAttribute = new IdeaCalculatedAttributeDefinition(metaModel, idea, "ExternalReference", AttributeType.Text, (ctx) => ctx.ExternalUrl + "/_/" + ctx.Asset.AssetType.Token + "/Detail/" + ctx.Asset.Oid.Key);
            var ideaSummaryAttribute = new IdeaAttributeDefinition(metaModel, idea, "Summary", AttributeType.Text, false, true, true, false, "Summary");
            var ideaDescriptionAttribute = new IdeaAttributeDefinition(metaModel, idea, "Description", AttributeType.Text, false, true, false, false, "Description");
            var totalVotesAttribute = new IdeaAttributeDefinition(metaModel, idea, "TotalVotes", AttributeType.Numeric, true, false, false, false, "TotalVotes");
            var totalCommentsAttribute = new IdeaAttributeDefinition(metaModel, idea, "TotalComments", AttributeType.Numeric, true, false, false, false, "TotalComments");
            var totalPendingCommentsAttribute = new IdeaAttributeDefinition(metaModel, idea, "TotalPendingComments", AttributeType.Numeric, true, false, false, false, "TotalPendingComments");
            var totalFlagsAttribute = new IdeaAttributeDefinition(metaModel, idea, "TotalFlags", AttributeType.Numeric, true, false, false, false, "TotalFlags");
            var totalCommentFlagsAttribute = new IdeaAttributeDefinition(metaModel, idea, "TotalCommentFlags", AttributeType.Numeric, true, false, false, false, "TotalCommentFlags");
            var hotnessAttribute = new IdeaAttributeDefinition(metaModel, idea, "Hotness", AttributeType.Numeric, true, false, false, false, "Hotness");
            var authorNameAttribute = new IdeaAttributeDefinition(metaModel, idea, "AuthorName", AttributeType.Text, true, false, false, false, "AuthorName");
            var authorEmailAttribute = new IdeaAttributeDefinition(metaModel, idea, "AuthorEmail", AttributeType.Text, true, false, false, false, "AuthorEmail");
            // The author relation points at the user type and passes "AuthorName" where the status
            // relation passes "StatusName". Order mapping sorts Idea.AuthorName by
            // Author.LastName.
            var authorRelation = new IdeaRelationAttributeDefinition(metaModel, idea, "Author", false, true, user, null, "AuthorName", "AuthorName");
            var createdAtUtcAttribute = new IdeaUtcDateAttributeDefinition(metaModel, idea, "CreatedAtUTC");
            // The local CreatedAt attribute takes the UTC attribute as a constructor argument, so
            // the UTC attribute must be constructed first. The same pairing is used for changeset,
            // comment, forum, and user dates.
            var createdAtAttribute = new IdeaLocalDateAttributeDefinition(metaModel, idea, "CreatedAt", createdAtUtcAttribute);
            // Ideas always report read-only and never deletable. Both values are constants that do
            // not read the asset.
            var ideaIsReadOnlyAttribute = new IdeaCalculatedAttributeDefinition(metaModel, idea, "IsReadOnly", AttributeType.Boolean, ctx => true);
            var ideaIsDeletableAttribute = new IdeaCalculatedAttributeDefinition(metaModel, idea, "IsDeletable", AttributeType.Boolean, ctx => false);
            // The Status relation and the StatusName text attribute both pass "Status" as their
            // last argument.
            var statusRelation = new IdeaRelationAttributeDefinition(metaModel, idea, "Status", true, false, status, null, "StatusName", "Status");
            var ideaStatusNameAttribute = new IdeaAttributeDefinition(metaModel, idea, "StatusName", AttributeType.Text, true, false, false, false, "Status");
            // IsInactive is the negation of IsAppropriate. The bool cast throws if IsAppropriate
            // holds null or a non-boolean value. "IsAppropriate" is also passed as the attribute
            // that the lambda reads.
            var ideaIsInactiveAttribute = new IdeaCalculatedAttributeDefinition(metaModel, idea, "IsInactive", AttributeType.Boolean, ctx => !((bool)ctx.Asset.GetAttributeValue("IsAppropriate")), "IsAppropriate");
            var ideaIsAppropriateAttribute = new IdeaAttributeDefinition(metaModel, idea, "IsAppropriate", AttributeType.Boolean, true, false, false, false, "IsAppropriate");
            var ideaCanMarkInappropriateAttribute = new IdeaAttributeDefinition(metaModel, idea, "CanMarkInappropriate", AttributeType.Boolean, true, false, false, false, "CanMarkInappropriate");
            var ideaCanMarkAppropriateAttribute = new IdeaAttributeDefinition(metaModel, idea, "CanMarkAppropriate", AttributeType.Boolean, true, false, false, false, "CanMarkAppropriate");
            var ideaCanSuspendAuthorAttribute = new IdeaAttributeDefinition(metaModel, idea, "CanSuspendAuthor", AttributeType.Boolean, true, false, false, false, "CanSuspendAuthor");
            var ideaCanEnableAuthorAttribute = new IdeaAttributeDefinition(metaModel, idea, "CanEnableAuthor", AttributeType.Boolean, true, false, false, false, "CanEnableAuthor");
            var ideaCanAddOfficialCommentAttribute = new IdeaAttributeDefinition(metaModel, idea, "CanAddOfficialComment", AttributeType.Boolean, true, false, false, false, "CanAddOfficialComment");
            var ideaCanEditCategoryAttribute = new IdeaAttributeDefinition(metaModel, idea, "CanEditCategory", AttributeType.Boolean, true, false, false, false, "CanEditCategory");
            var ideaAuthorIsSuspended = new IdeaAttributeDefinition(metaModel, idea, "AuthorIsSuspended", AttributeType.Boolean, true, false, false, false, "AuthorIsSuspended");
            var ideaCategoryRelation = new IdeaRelationAttributeDefinition(metaModel, idea, "Category", false, true, category, null, "CategoryName", "CategoryName");
            var ideaCategoryNameAttribute = new IdeaAttributeDefinition(metaModel, idea, "CategoryName", AttributeType.Text, true, false, false, false, "CategoryName");
            var ideaForumRelation = new IdeaRelationAttributeDefinition(metaModel, idea, "Forum", false, false, forum, null, "ForumTitle", "ForumTitle");
            var ideaForumTitleAttribute = new IdeaAttributeDefinition(metaModel, idea, "ForumTitle", AttributeType.Text, true, false, false, false, "ForumTitle");
            // The attribute name contains a dot. Its select mapping further down reads it from
            // AuthorIsSuspended, the same name used by the AuthorIsSuspended attribute.
            var ideaAuthorInactiveAttribute = new IdeaAttributeDefinition(metaModel, idea, "Author.IsInactive", AttributeType.Boolean, true, false, false, false, "AuthorIsSuspended");
            // The trailing true argument appears only on the AttachedImages attributes of ideas
            // and comments.
            var ideaAttachedImagesAttribute = new IdeaAttributeDefinition(metaModel, idea, "AttachedImages", AttributeType.Text, false, false, false, false, "AttachedImages", true);

            var changesetIdAttribute = new IdeaRelationAttributeDefinition(metaModel, changeset, "ID", true, false, changeset, "ID", null, "ID");
            var changesetCreatedAtUtcAttribute = new IdeaUtcDateAttributeDefinition(metaModel, changeset, "CreatedAtUTC");
            var changesetCreatedAtAttribute = new IdeaLocalDateAttributeDefinition(metaModel, changeset, "CreatedAt", changesetCreatedAtUtcAttribute);
            // A changeset links to its idea through this relation. Filtering on IdeaChangeSet.Idea
            // is mapped to Idea.ID further down.
            var changesetIdeaRelation = new IdeaRelationAttributeDefinition(metaModel, changeset, "Idea", true, true, idea, null, null, "Idea");
            var changesetReviewerAttribute = new IdeaAttributeDefinition(metaModel, changeset, "Reviewer", AttributeType.Opaque, true, false, false, false, "Reviewer");
            var changesetChangeCommentAttribute = new IdeaAttributeDefinition(metaModel, changeset, "ChangeComment", AttributeType.Text, true, false, false, false, "ChangeComment");
            // Changesets are always read-only through this constant calculated attribute.
            var changesetIsReadOnlyAttribute = new IdeaCalculatedAttributeDefinition(metaModel, changeset, "IsReadOnly", AttributeType.Boolean, ctx => true);

            var statusIdAttribute = new IdeaRelationAttributeDefinition(metaModel, status, "ID", true, false, status, "ID", null, "ID");
            // Unlike most status attributes, Name passes true in all three of the first flag
            // positions.
            var statusNameAttribute = new IdeaAttributeDefinition(metaModel, status, "Name", AttributeType.Text, true, true, true, false, "Name");
            var statusIsReadOnlyAttribute = new IdeaAttributeDefinition(metaModel, status, "IsReadOnly", AttributeType.Boolean, true, false, false, false, "IsReadOnly");
            var statusIsDeletableAttribute = new IdeaAttributeDefinition(metaModel, status, "IsDeletable", AttributeType.Boolean, true, false, false, false, "IsDeletable");

            var commentIdAttribute = new IdeaRelationAttributeDefinition(metaModel, comment, "ID", true, false, comment, "ID", null, "ID");
            var commentSummaryAttribute = new IdeaAttributeDefinition(metaModel, comment, "Summary", AttributeType.Text, false, true, true, false, "Summary");
            // The comment body is the only attribute in this method typed LongText. The idea's
            // Description uses Text.
            var commentBodyAttribute = new IdeaAttributeDefinition(metaModel, comment, "Body", AttributeType.LongText, false, true, false, false, "Body");
            var commentCreatedAtUtcAttribute = new IdeaUtcDateAttributeDefinition(metaModel, comment, "CreatedAtUTC");
            var commentCreatedAtAttribute = new IdeaLocalDateAttributeDefinition(metaModel, comment, "CreatedAt", commentCreatedAtUtcAttribute);
            var commentAuthorNameAttribute = new IdeaAttributeDefinition(metaModel, comment, "AuthorName", AttributeType.Text, false, true, false, false, "AuthorName");
            var commentIdeaRelation = new IdeaRelationAttributeDefinition(metaModel, comment, "Idea", false, true, idea, null, null, "Idea");
            var commentIsReadOnlyAttribute = new IdeaAttributeDefinition(metaModel, comment, "IsReadOnly", AttributeType.Boolean, true, false, false, false, "IsReadOnly");
            var commentIsDeletableAttribute = new IdeaAttributeDefinition(metaModel, comment, "IsDeletable", AttributeType.Boolean, true, false, false, false, "IsDeletable");
            var commentIsAppropriate = new IdeaAttributeDefinition(metaModel, comment, "IsAppropriate", AttributeType.Boolean, true, false, false, false, "IsAppropriate");
            var commentAuthorIsSuspended = new IdeaAttributeDefinition(metaModel, comment, "AuthorIsSuspended", AttributeType.Boolean, true, false, false, false, "AuthorIsSuspended");
            var commentTotalFlags = new IdeaAttributeDefinition(metaModel, comment, "TotalFlags", AttributeType.Numeric, true, false, false, false, "TotalFlags");
            // IsOfficial is true only when the asset's Type value is the string "OfficialComment".
            // A null value casts to a null string and yields false, while a non-string value
            // throws InvalidCastException.
            var officialCommentIsOfficial = new IdeaCalculatedAttributeDefinition(metaModel, comment, "IsOfficial", AttributeType.Boolean, ctx => (string)ctx.Asset.GetAttributeValue("Type") == "OfficialComment", "Type");
            var commentCanMarkInappropriateAttribute = new IdeaAttributeDefinition(metaModel, comment, "CanMarkInappropriate", AttributeType.Boolean, true, false, false, false, "CanMarkInappropriate");
            var commentCanMarkAppropriateAttribute = new IdeaAttributeDefinition(metaModel, comment, "CanMarkAppropriate", AttributeType.Boolean, true, false, false, false, "CanMarkAppropriate");
            var commentAttachedImagesAttribute = new IdeaAttributeDefinition(metaModel, comment, "AttachedImages", AttributeType.Text, false, false, false, false, "AttachedImages", true);
            var commentCanMarkApprovedAttribute = new IdeaAttributeDefinition(metaModel, comment, "CanMarkApproved", AttributeType.Boolean, true, false, false, false, "CanMarkApproved");

            var categoryIdAttribute = new IdeaRelationAttributeDefinition(metaModel, category, "ID", true, false, category, "ID", null, "ID");
            var categoryNameAttribute = new IdeaAttributeDefinition(metaModel, category, "Name", AttributeType.Text, false, true, true, false, "Name");
            var categoryIsReadOnlyAttribute = new IdeaAttributeDefinition(metaModel, category, "IsReadOnly", AttributeType.Boolean, true, false, false, false, "IsReadOnly");
            // Categories, forums, users, and ideas use a constant false for IsDeletable. Statuses
            // and comments read IsDeletable from a stored attribute instead.
            var categoryIsDeletableAttribute = new IdeaCalculatedAttributeDefinition(metaModel, category, "IsDeletable", AttributeType.Boolean, ctx => false);
            var categoryForumRelation = new IdeaRelationAttributeDefinition(metaModel, category, "Forum", false, true, forum, null, null, "Forum");

            var forumIdAttribute = new IdeaRelationAttributeDefinition(metaModel, forum, "ID", true, false, forum, "ID", null, "ID");
            var forumTitleAttribute = new IdeaAttributeDefinition(metaModel, forum, "Title", AttributeType.Text, false, true, true, false, "Title");
            var forumFolderAttribute = new IdeaAttributeDefinition(metaModel, forum, "Folder", AttributeType.Text, false, true, false, false, "Folder");
            var forumWelcomeMessageAttribute = new IdeaAttributeDefinition(metaModel, forum, "WelcomeMessage", AttributeType.Text, false, false, false, false, "WelcomeMessage");
            // Owner and CreatedBy are Opaque attributes. Select mappings further down read them
            // from EnterpriseOwnerID and EnterpriseCreatorID.
            var forumOwnerAttribute = new IdeaAttributeDefinition(metaModel, forum, "Owner", AttributeType.Opaque, false, false, false, false, "Owner");
            var forumIsReadOnlyAttribute = new IdeaAttributeDefinition(metaModel, forum, "IsReadOnly", AttributeType.Boolean, true, false, false, false, "IsReadOnly");
            var forumIsDeletableAttribute = new IdeaCalculatedAttributeDefinition(metaModel, forum, "IsDeletable", AttributeType.Boolean, ctx => false);
            var forumCreatedAtUtcAttribute = new IdeaUtcDateAttributeDefinition(metaModel, forum, "CreatedAtUTC");
            var forumCreatedAtAttribute = new IdeaLocalDateAttributeDefinition(metaModel, forum, "CreatedAt", forumCreatedAtUtcAttribute);
            var forumCreatedByAttribute = new IdeaAttributeDefinition(metaModel, forum, "CreatedBy", AttributeType.Opaque, true, false, false, false, "CreatedBy");
            var forumTotalIdeasAttribute = new IdeaAttributeDefinition(metaModel, forum, "TotalIdeas", AttributeType.Numeric, true, false, false, false, "TotalIdeas");
            var forumIsPrivateAttribute = new IdeaAttributeDefinition(metaModel, forum, "IsPrivate", AttributeType.Boolean, false, false, false, false, "IsPrivate");
            // AudiencePattern is the only forum attribute other than Title that passes true in the
            // third flag position.
            var forumAudiencePatternAttribute = new IdeaAttributeDefinition(metaModel, forum, "AudiencePattern", AttributeType.Text, false, false, true, false, "AudiencePattern");
            var forumIsDefaultAttribute = new IdeaAttributeDefinition(metaModel, forum, "IsDefault", AttributeType.Boolean, false, false, false, false, "IsDefault");
            var forumHideVoteCountsAttribute = new IdeaAttributeDefinition(metaModel, forum, "HideVoteCounts", AttributeType.Boolean, false, false, false, false, "HideVoteCounts");
            var forumCanSetDefaultAttribute = new IdeaAttributeDefinition(metaModel, forum, "CanSetDefault", AttributeType.Boolean, true, false, false, false, "CanSetDefault");

            var userIdAttribute = new IdeaRelationAttributeDefinition(metaModel, user, "ID", true, false, user, "ID", null, "ID");
            // Order mapping sorts IdeaUser.FullName by LastName.
            var userFullNameAttribute = new IdeaAttributeDefinition(metaModel, user, "FullName", AttributeType.Text, true, false, true, false, "FullName");
            var userIsReadOnlyAttribute = new IdeaCalculatedAttributeDefinition(metaModel, user, "IsReadOnly", AttributeType.Boolean, ctx => true);
            var userEmailAttribute = new IdeaAttributeDefinition(metaModel, user, "Email", AttributeType.Text, true, true, false, false, "Email");
            var userIsSuspendedAttribute = new IdeaAttributeDefinition(metaModel, user, "IsSuspended", AttributeType.Boolean, true, false, false, false, "IsSuspended");
            var userReceiveEmailNotificationsAttribute = new IdeaAttributeDefinition(metaModel, user, "ReceiveEmailNotifications", AttributeType.Boolean, true, false, false, false, "ReceiveEmailNotifications");
            var userCreatedAtUtcAttribute = new IdeaUtcDateAttributeDefinition(metaModel, user, "CreatedAtUTC");
            var userCreatedAtAttribute = new IdeaLocalDateAttributeDefinition(metaModel, user, "CreatedAt", userCreatedAtUtcAttribute);
            var userNumberOfIdeasAttribute = new IdeaAttributeDefinition(metaModel, user, "NumberOfIdeas", AttributeType.Numeric, true, false, false, false, "NumberOfIdeas");
            var userNumberOfVotesAttribute = new IdeaAttributeDefinition(metaModel, user, "NumberOfVotes", AttributeType.Numeric, true, false, false, false, "NumberOfVotes");
            var userNumberOfCommentsAttribute = new IdeaAttributeDefinition(metaModel, user, "NumberOfComments", AttributeType.Numeric, true, false, false, false, "NumberOfComments");
            var userLastActivityUtcAttribute = new IdeaUtcDateAttributeDefinition(metaModel, user, "LastActivityUTC");
            var userLastActivityAttribute = new IdeaLocalDateAttributeDefinition(metaModel, user, "LastActivity", userLastActivityUtcAttribute);
            var userInappropriateItemsAttribute = new IdeaAttributeDefinition(metaModel, user, "InappropriateItems", AttributeType.Numeric, true, false, false, false, "InappropriateItems");
            var userFlaggedItemsAttribute = new IdeaAttributeDefinition(metaModel, user, "FlaggedItems", AttributeType.Numeric, true, false, false, false, "FlaggedItems");
            var userIsDeletableAttribute = new IdeaCalculatedAttributeDefinition(metaModel, user, "IsDeletable", AttributeType.Boolean, ctx => false);
            // For users, IsInactive is the IsSuspended value itself, not its negation. The bool
            // cast throws when IsSuspended is null.
            var userIsInactiveAttribute = new IdeaCalculatedAttributeDefinition(metaModel, user, "IsInactive", AttributeType.Boolean, ctx => (bool)ctx.Asset.GetAttributeValue("IsSuspended"), "IsSuspended");

            // Each operation wraps a handler built with the same model and asset type, so the
            // handler acts on the type it is registered under.
            var ideaMarkInappropriate = new IdeaOperation(metaModel, idea, new Idea.MarkInappropriate(metaModel, idea));
            var ideaMarkAppropriate = new IdeaOperation(metaModel, idea, new Idea.MarkAppropriate(metaModel, idea));
            var ideaSuspendAuthor = new IdeaOperation(metaModel, idea, new Idea.SuspendAuthor(metaModel, idea));
            var ideaEnableAuthor = new IdeaOperation(metaModel, idea, new Idea.EnableAuthor(metaModel, idea));
            var ideaMarkCandidate = new IdeaOperation(metaModel, idea, new Idea.MarkCandidate(metaModel, idea));
            var ideaMarkPending = new IdeaOperation(metaModel, idea, new Idea.MarkPending(metaModel, idea));
            var ideaMarkPlanned = new IdeaOperation(metaModel, idea, new Idea.MarkPlanned(metaModel, idea));
            var ideaMarkNotPlanned = new IdeaOperation(metaModel, idea, new Idea.MarkNotPlanned(metaModel, idea));
            var ideaMarkCompleted = new IdeaOperation(metaModel, idea, new Idea.MarkCompleted(metaModel, idea));

            var commentMarkInappropriate = new IdeaOperation(metaModel, comment, new Comment.MarkInappropriate(metaModel, comment));
            var commentMarkAppropriate = new IdeaOperation(metaModel, comment, new Comment.MarkAppropriate(metaModel, comment));
            var commentSuspendAuthor = new IdeaOperation(metaModel, comment, new Comment.SuspendAuthor(metaModel, comment));
            var commentEnableAuthor = new IdeaOperation(metaModel, comment, new Comment.EnableAuthor(metaModel, comment));
            var commentMarkApproved = new IdeaOperation(metaModel, comment, new Comment.MarkApproved(metaModel, comment));

            var forumSetDefault = new IdeaOperation(metaModel, forum, new Forum.SetDefault(metaModel, forum));

            var userMarkAsSuspended = new IdeaOperation(metaModel, user, new User.MarkAsSuspended(metaModel, user));
            var userMarkAsEnabled = new IdeaOperation(metaModel, user, new User.MarkAsEnabled(metaModel, user));

            // Registration starts here. Each AddAssetType is followed by that type's attributes,
            // so each attribute's type is already in the model when the attribute is added.
            metaModel.AddAssetType(idea);
            metaModel.AddAttributeDefinition(ideaExternalRefAttribute);
            metaModel.AddAttributeDefinition(ideaSummaryAttribute);
            metaModel.AddAttributeDefinition(ideaDescriptionAttribute);
            metaModel.AddAttributeDefinition(totalVotesAttribute);
            metaModel.AddAttributeDefinition(totalCommentsAttribute);
            metaModel.AddAttributeDefinition(totalPendingCommentsAttribute);
            metaModel.AddAttributeDefinition(totalFlagsAttribute);
            metaModel.AddAttributeDefinition(totalCommentFlagsAttribute);
            metaModel.AddAttributeDefinition(hotnessAttribute);
            metaModel.AddAttributeDefinition(statusRelation);
            metaModel.AddAttributeDefinition(ideaStatusNameAttribute);
            metaModel.AddAttributeDefinition(createdAtUtcAttribute);
            metaModel.AddAttributeDefinition(createdAtAttribute);
            metaModel.AddAttributeDefinition(authorNameAttribute);
            metaModel.AddAttributeDefinition(authorEmailAttribute);
            metaModel.AddAttributeDefinition(authorRelation);
            metaModel.AddAttributeDefinition(ideaIsReadOnlyAttribute);
            metaModel.AddAttributeDefinition(ideaIsDeletableAttribute);
            metaModel.AddAttributeDefinition(ideaIsInactiveAttribute);
            metaModel.AddAttributeDefinition(ideaIsAppropriateAttribute);
            metaModel.AddAttributeDefinition(ideaCanMarkInappropriateAttribute);
            metaModel.AddAttributeDefinition(ideaCanMarkAppropriateAttribute);
            metaModel.AddAttributeDefinition(ideaCanSuspendAuthorAttribute);
            metaModel.AddAttributeDefinition(ideaCanEnableAuthorAttribute);
            metaModel.AddAttributeDefinition(ideaCanAddOfficialCommentAttribute);
            metaModel.AddAttributeDefinition(ideaCanEditCategoryAttribute);
            metaModel.AddAttributeDefinition(ideaAuthorIsSuspended);
            metaModel.AddAttributeDefinition(ideaCategoryRelation);
            metaModel.AddAttributeDefinition(ideaCategoryNameAttribute);
            metaModel.AddAttributeDefinition(ideaForumRelation);
            metaModel.AddAttributeDefinition(ideaForumTitleAttribute);
            metaModel.AddAttributeDefinition(ideaIdAttribute);
            metaModel.AddAttributeDefinition(ideaAuthorInactiveAttribute);
            metaModel.AddAttributeDefinition(ideaAttachedImagesAttribute);

            // Changeset registration follows the same pattern: the type first, then its ID, dates,
            // idea relation, reviewer, change comment, and read-only flag.
            metaModel.AddAssetType(changeset);
            metaModel.AddAttributeDefinition(changesetIdAttribute);
            metaModel.AddAttributeDefinition(changesetCreatedAtUtcAttribute);
            metaModel.AddAttributeDefinition(changesetCreatedAtAttribute);
            metaModel.AddAttributeDefinition(changesetIdeaRelation);
            metaModel.AddAttributeDefinition(changesetReviewerAttribute);
            metaModel.AddAttributeDefinition(changesetChangeCommentAttribute);
            metaModel.AddAttributeDefinition(changesetIsReadOnlyAttribute);

            metaModel.AddAssetType(status);
            metaModel.AddAttributeDefinition(statusIdAttribute);
            metaModel.AddAttributeDefinition(statusNameAttribute);
            metaModel.AddAttributeDefinition(statusIsReadOnlyAttribute);
            metaModel.AddAttributeDefinition(statusIsDeletableAttribute);

            metaModel.AddAssetType(comment);
            metaModel.AddAttributeDefinition(commentIdAttribute);
            metaModel.AddAttributeDefinition(commentSummaryAttribute);
            metaModel.AddAttributeDefinition(commentBodyAttribute);
            metaModel.AddAttributeDefinition(commentCreatedAtUtcAttribute);
            metaModel.AddAttributeDefinition(commentCreatedAtAttribute);
            metaModel.AddAttributeDefinition(commentAuthorNameAttribute);
            metaModel.AddAttributeDefinition(commentIdeaRelation);
            metaModel.AddAttributeDefinition(commentIsReadOnlyAttribute);
            metaModel.AddAttributeDefinition(commentIsDeletableAttribute);
            metaModel.AddAttributeDefinition(commentIsAppropriate);
            metaModel.AddAttributeDefinition(commentAuthorIsSuspended);
            metaModel.AddAttributeDefinition(officialCommentIsOfficial);
            metaModel.AddAttributeDefinition(commentTotalFlags);
            metaModel.AddAttributeDefinition(commentAttachedImagesAttribute);
            metaModel.AddAttributeDefinition(commentCanMarkInappropriateAttribute);
            metaModel.AddAttributeDefinition(commentCanMarkAppropriateAttribute);
            metaModel.AddAttributeDefinition(commentCanMarkApprovedAttribute);

            metaModel.AddAssetType(category);
            metaModel.AddAttributeDefinition(categoryIdAttribute);
            metaModel.AddAttributeDefinition(categoryNameAttribute);
            metaModel.AddAttributeDefinition(categoryIsReadOnlyAttribute);
            metaModel.AddAttributeDefinition(categoryIsDeletableAttribute);
            metaModel.AddAttributeDefinition(categoryForumRelation);

            metaModel.AddAssetType(forum);
            metaModel.AddAttributeDefinition(forumIdAttribute);
            metaModel.AddAttributeDefinition(forumTitleAttribute);
            metaModel.AddAttributeDefinition(forumFolderAttribute);
            metaModel.AddAttributeDefinition(forumWelcomeMessageAttribute);
            metaModel.AddAttributeDefinition(forumOwnerAttribute);
            metaModel.AddAttributeDefinition(forumIsReadOnlyAttribute);
            metaModel.AddAttributeDefinition(forumIsDeletableAttribute);
            metaModel.AddAttributeDefinition(forumCreatedAtUtcAttribute);
            metaModel.AddAttributeDefinition(forumCreatedAtAttribute);
            metaModel.AddAttributeDefinition(forumCreatedByAttribute);
            metaModel.AddAttributeDefinition(forumTotalIdeasAttribute);
            metaModel.AddAttributeDefinition(forumIsPrivateAttribute);
            metaModel.AddAttributeDefinition(forumAudiencePatternAttribute);
            metaModel.AddAttributeDefinition(forumIsDefaultAttribute);
            metaModel.AddAttributeDefinition(forumHideVoteCountsAttribute);
            metaModel.AddAttributeDefinition(forumCanSetDefaultAttribute);

            // User attributes include both the UTC and local forms of CreatedAt and LastActivity.
            // Each local form wraps its UTC attribute.
            metaModel.AddAssetType(user);
            metaModel.AddAttributeDefinition(userIdAttribute);
            metaModel.AddAttributeDefinition(userFullNameAttribute);
            metaModel.AddAttributeDefinition(userIsReadOnlyAttribute);
            metaModel.AddAttributeDefinition(userEmailAttribute);
            metaModel.AddAttributeDefinition(userIsSuspendedAttribute);
            metaModel.AddAttributeDefinition(userReceiveEmailNotificationsAttribute);
            metaModel.AddAttributeDefinition(userCreatedAtUtcAttribute);
            metaModel.AddAttributeDefinition(userCreatedAtAttribute);
            metaModel.AddAttributeDefinition(userNumberOfIdeasAttribute);
            metaModel.AddAttributeDefinition(userNumberOfVotesAttribute);
            metaModel.AddAttributeDefinition(userNumberOfCommentsAttribute);
            metaModel.AddAttributeDefinition(userLastActivityUtcAttribute);
            metaModel.AddAttributeDefinition(userLastActivityAttribute);
            metaModel.AddAttributeDefinition(userInappropriateItemsAttribute);
            metaModel.AddAttributeDefinition(userFlaggedItemsAttribute);
            metaModel.AddAttributeDefinition(userIsDeletableAttribute);
            metaModel.AddAttributeDefinition(userIsInactiveAttribute);

            // Operations are added after every asset type is registered, so each operation's type
            // is already known to the model.
            metaModel.AddOperation(ideaMarkInappropriate);
            metaModel.AddOperation(ideaMarkAppropriate);
            metaModel.AddOperation(ideaMarkCandidate);
            metaModel.AddOperation(ideaMarkPending);
            metaModel.AddOperation(ideaMarkPlanned);
            metaModel.AddOperation(ideaMarkNotPlanned);
            metaModel.AddOperation(ideaMarkCompleted);
            metaModel.AddOperation(ideaSuspendAuthor);
            metaModel.AddOperation(ideaEnableAuthor);
            metaModel.AddOperation(commentMarkInappropriate);
            metaModel.AddOperation(commentMarkAppropriate);
            metaModel.AddOperation(commentSuspendAuthor);
            metaModel.AddOperation(commentEnableAuthor);
            metaModel.AddOperation(commentMarkApproved);
            metaModel.AddOperation(forumSetDefault);
            metaModel.AddOperation(userMarkAsSuspended);
            metaModel.AddOperation(userMarkAsEnabled);

            // Initializers are attached per asset type. The forum type receives an
            // Idea.Initializer, while comment and category receive their own type's initializer.
            metaModel.AddInitializer(comment, new Comment.Initializer());
            metaModel.AddInitializer(forum, new Idea.Initializer());
            metaModel.AddInitializer(category, new Category.Initializer());

            // Each pair links an asset type name declared here to a second name. IdeaChangeSet is
            // linked to IdeaHistory, and the other pairs drop the "Idea" prefix.
            metaModel.AddTypeMapping("IdeaComment", "Comment");
            metaModel.AddTypeMapping("IdeaStatus", "Status");
            metaModel.AddTypeMapping("IdeaCategory", "Category");
            metaModel.AddTypeMapping("IdeaChangeSet", "IdeaHistory");
            metaModel.AddTypeMapping("IdeaForum", "Forum");
            metaModel.AddTypeMapping("IdeaUser", "User");

            // Filter mappings take "Type.Attribute" keys to paths. Idea.Forum goes through
            // Category, so filtering ideas by forum matches ideas whose category belongs to that
            // forum.
            metaModel.AddFilterMapping("Idea.AuthorName", "Author.LastName");
            metaModel.AddFilterMapping("Idea.Category", "Category.ID");
            metaModel.AddFilterMapping("Idea.Forum", "Category.Forum.ID");
            metaModel.AddFilterMapping("Idea.Author", "Author.ID");
            metaModel.AddFilterMapping("IdeaComment.Idea", "Idea.ID");
            metaModel.AddFilterMapping("IdeaChangeSet.Idea", "Idea.ID");
            metaModel.AddFilterMapping("IdeaCategory.Forum", "Forum.ID");

            // Order mappings choose the path used when sorting by an attribute. For example,
            // sorting ideas by AuthorName sorts by Author.LastName, not by the displayed name.
            metaModel.AddOrderMapping("Idea.AuthorName", "Author.LastName");
            metaModel.AddOrderMapping("Idea.AuthorEmail", "Author.Email");
            metaModel.AddOrderMapping("Idea.AuthorIsSuspended", "Author.IsSuspended");
            metaModel.AddOrderMapping("Idea.CategoryName", "Category.Name");
            metaModel.AddOrderMapping("Idea.ForumTitle", "Category.Forum.Title");
            metaModel.AddOrderMapping("IdeaComment.AuthorIsSuspended", "Author.IsSuspended");
            // IdeaForum.TotalIdeas uses TotalAppropriateIdeas for both ordering and selecting, so
            // the sorted value and the shown value come from the same name.
            metaModel.AddOrderMapping("IdeaForum.TotalIdeas", "TotalAppropriateIdeas");
            metaModel.AddOrderMapping("IdeaUser.FullName", "LastName");


            // Select mappings read each UTC date attribute from a source name without the UTC
            // suffix: CreatedAtUTC from CreatedAt, and LastActivityUTC from LastActivity.
            metaModel.AddSelectMapping("Idea.CreatedAtUTC", "CreatedAt");
            metaModel.AddSelectMapping("Idea.Author.IsInactive", "AuthorIsSuspended");
            metaModel.AddSelectMapping("IdeaChangeSet.CreatedAtUTC", "CreatedAt");
            metaModel.AddSelectMapping("IdeaComment.CreatedAtUTC", "CreatedAt");
            metaModel.AddSelectMapping("IdeaForum.CreatedAtUTC", "CreatedAt");
            // Changeset ChangeComment and Reviewer, and forum Owner and CreatedBy, are read from
            // differently named sources. The Enterprise-prefixed names hold the forum owner,
            // creator, and reviewer IDs.
            metaModel.AddSelectMapping("IdeaChangeSet.ChangeComment", "Description");
            metaModel.AddSelectMapping("IdeaForum.Owner", "EnterpriseOwnerID");
            metaModel.AddSelectMapping("IdeaChangeSet.Reviewer", "EnterpriseReviewerId");
            metaModel.AddSelectMapping("IdeaForum.CreatedBy", "EnterpriseCreatorID");
            metaModel.AddSelectMapping("IdeaForum.TotalIdeas", "TotalAppropriateIdeas");
            metaModel.AddSelectMapping("IdeaUser.CreatedAtUTC", "CreatedAt");
            metaModel.AddSelectMapping("IdeaUser.LastActivityUTC", "LastActivity");

            return metaModel;
        }

        /// <summary>
        /// Scope relations passed to AugmentMeta in LoadMeta. Each entry names an asset type token
        /// and the relation path to its scope. RegressionSuite is the only entry whose path goes
        /// through another relation, RegressionPlan.Scope.
        /// </summary>
        public static readonly IEnumerable<AssetTypeInfo> AssetTypeInfos = new[] {
            new AssetTypeInfo { Token = "Workitem", ScopeRelation = "Scope" },
            new AssetTypeInfo { Token = "Issue", ScopeRelation = "Scope" },
            new AssetTypeInfo { Token = "Request", ScopeRelation = "Scope" },
            new AssetTypeInfo { Token = "RegressionSuite", ScopeRelation = "RegressionPlan.Scope" },
            new AssetTypeInfo { Token = "RegressionPlan", ScopeRelation = "Scope" },
            new AssetTypeInfo { Token = "RegressionTest", ScopeRelation = "Scope" },
            new AssetTypeInfo { Token = "Environment", ScopeRelation = "Scope" },
            new AssetTypeInfo { Token = "Retrospective", ScopeRelation = "Scope" },
            new AssetTypeInfo { Token = "Goal", ScopeRelation = "Scope"},
            new AssetTypeInfo { Token = "StrategicTheme", ScopeRelation = "Scope"}
        };
    }
}

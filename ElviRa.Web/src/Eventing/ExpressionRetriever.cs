/*
 * Reads an expression and its conversation from the meta-model query services, so that
 * notifications can be built. Retrieve runs a sequence of queries: the expression itself, the
 * assets it mentions, the participants of its container, and then the owners, customers and
 * watchers of those mentioned assets, keyed by their momentless Oids. RetrieveConversation adds
 * every expression in the same container and its subscribers. It falls back to an empty result
 * when an asset is missing. Member-returning queries share one email-recipient filter token; owner
 * and customer lookups expand it with one parameterised clause per Member relation.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ElviRa.Meta;
using ElviRa.Utility;
using ElviRa.Utility.Extensions;

namespace ElviRa.Web.Eventing
{
    public class ExpressionRetriever : IExpressionRetriever
    {
        private readonly IMetaModel _meta;
        private readonly ITimeProvider _timeProvider;

        /// <summary>
        /// Requires an Email, SendConversationEmails set to 'true', and an AssetState that is
        /// either not 'Closed' or equal to '209'. It is reused by the mentioned-member,
        /// participant, owner/customer and watcher queries.
        /// </summary>
        private const string EmailRecipientFilterToken =
            "+Email&SendConversationEmails='true'&(AssetState!='Closed'|AssetState='209')";

        /// <summary>
        /// Joined into one comma-separated selection token. ConfigureMentionedAssetsQuery resolves
        /// it against the queried asset type through VirtualNameResolver, and GetNumberValue later
        /// reads the result as "Number", returning null where it is absent.
        /// </summary>
        private static readonly string MentionedAssetSelectionToken =

            (new[]
             {
                 "Name",
                 "Workitem.Number",
                 "Issue.Number",
                 "Request.Number",
                 "Goal.Number",
                 "RegressionTest.Number",
                 "RegressionSuite.Number",
                 "RegressionPlan.Number",
                 "RegressionPlan.Number"
             }).Join(",");

        /// <summary>
        /// Member attributes that link a member to assets it owns or is customer of. Each name must
        /// be a valid Member attribute. It is used three times: as a filter clause, as a
        /// $-parameter name, and through its RelatedAssetType to choose which mentions matter.
        /// </summary>
        private static readonly string[] MemberRelationNames =
        {
            "OwnedWorkitems",
            "OwnedScopes",
            "OwnedTimeboxes",
            "OwnedIssues",
            "OwnedRequests",
            "CustomeredThemes",
            "CustomeredStories",
            "CustomeredTasks",
            "OwnedRegressionTests",
            "OwnedRegressionSuites",
            "OwnedRegressionPlans"
        };

        private static string Param(string name)
        {
            // For example, "OwnedIssues" becomes "$OwnedIssues", which matches the keys added to
            // FilterContext.
            return "$" + name;
        }

        /// <summary>
        /// Expands to the recipient filter followed by
        /// "&amp;(OwnedWorkitems=$OwnedWorkitems|OwnedScopes=$OwnedScopes|...)". Static fields
        /// initialise in textual order, so MemberRelationNames must stay declared above this field
        /// or it will still be null here.
        /// </summary>
        private static readonly string OwnerAndCustomerFilterToken =
            EmailRecipientFilterToken + "&(" +
            MemberRelationNames
                .Select(name => name + "=" + Param(name))
                .Join("|") + ")";

        public ExpressionRetriever(IMetaModel meta, ITimeProvider timeProvider)
        {
            // _meta supplies the Member asset type and name resolvers; _timeProvider converts
            // reply timestamps to local time.
            _meta = meta;
            _timeProvider = timeProvider;
        }

        /// <summary>
        /// Each helper runs its own query through services. Every collection is materialised with
        /// ToList, so the result holds no deferred queries.
        /// </summary>
        public Expression Retrieve(Oid expression, IServices services)
        {
            Asset expressionAsset = RetrieveExpressionAsset(expression, services);

            IEnumerable<Asset> mentionedAssets = RetrieveMentionedAssets(expression, services);

            IEnumerable<Asset> conversationParticipants = RetrieveConversationParticipants(expression, services);

            // Materialised once because both lookups below enumerate it, and the owners lookup
            // enumerates it several times.
            List<Oid> mentionedMomentlessOids = mentionedAssets
                .Select(mentioned => mentioned.Oid.Momentless)
                .ToList();

            IEnumerable<Asset> mentionedAssetOwnersAndCustomers =
                RetrieveOwnersAndCustomersForMentionedAssets(mentionedMomentlessOids, services);

            IEnumerable<Asset> mentionedAssetWatchers =
                RetrieveWatchersForMentionedAssets(mentionedMomentlessOids, services);

            var result = new Expression
            {
                Id = expressionAsset.Oid.Momentless.Token,
                AuthorId = ((Oid)expressionAsset.GetAttributeValue("Author#")).Momentless.Token,
                AuthorName = expressionAsset.GetAttributeValue("Author#.Name").ToString(),
                AuthorAvatar = GetAuthorAvatar(expressionAsset),
                Content = expressionAsset.GetAttributeValue("Content").ToString(),
                Images = expressionAsset.GetRelatedAssets("ExpressionImages").Select(ei => new ExpressionImage
                {
                    Name = (string)ei.GetAttributeValue("Name"),
                    Id = ei.Oid.Key.ToString()
                }).ToList(),
                IsNewlyCreated = ((Oid)expressionAsset.GetAttributeValue("Prior")).IsNull,
                MentionedMembers = expressionAsset.Children.Select(HydrateMember).ToList(),
                MentionedAssets = mentionedAssets.Select(a => new MentionedAsset
                {
                    Id = a.Oid.Momentless.Token,
                    Name = (string)a.GetAttributeValue("Name"),
                    Number = GetNumberValue(a),
                    AssetType = a.AssetType.Token
                }).ToList(),
                MentionedAssetWatchers = mentionedAssetWatchers.Select(HydrateMember).ToList(),
                MentionedAssetOwnersAndCustomers = mentionedAssetOwnersAndCustomers.Select(HydrateMember).ToList(),
                ConversationParticipants = conversationParticipants.Select(HydrateMember).ToList()
            };

            return result;
        }

        /// <summary>
        /// If any of the three retrievals throws AssetMissingException, the result has only an
        /// empty CurrentExpression and leaves Expressions and Subscribers null, so callers must
        /// allow for those.
        /// </summary>
        public Conversation RetrieveConversation(Oid expression, IServices services)
        {
            Conversation conversation;
            try
            {
                conversation = new Conversation
                {
                    CurrentExpression = Retrieve(expression, services),
                    Expressions = RetrieveConversationExpressions(expression, services),
                    Subscribers = RetrieveConversationSubscribers(expression, services),
                };
            }
            catch (AssetMissingException)
            {
                conversation = new Conversation { CurrentExpression = new Expression { IsNewlyCreated = false } };
            }

            return conversation;
        }

        /// <summary>
        /// Queries every expression in the same container, reached through
        /// BelongsTo.ContainedExpressions from the momentless Oid, ordered by AuthoredAt. A
        /// Mentions subquery, configured like RetrieveMentionedAssets, supplies each reply's
        /// mentioned assets as its Children.
        /// </summary>
        private IEnumerable<ExpressionReply> RetrieveConversationExpressions(Oid expression, IServices services)
        {
            var query = new Query2(
                expression.Momentless,
                expression.AssetType.GetAttributeDefinition("BelongsTo.ContainedExpressions"),
                false);

            query.Select("Content");
            query.Select("AssetState");
            query.Select("AuthoredAt");
            query.Select("IsTopic");
            query.Select("Author#");
            query.Select("Author#.Name");
            query.Select("Author#.Avatar");
            query.Select("Author#.Avatar.Content");
            query.Select("Author#.Avatar.ContentType");

            query.SubSelect(query.AssetType.GetAttributeDefinition("ExpressionImages")).Select("Name");

            query.OrderBy = OrderBy.FromToken("AuthoredAt", query.AssetType);

            var mentioned = query.GetSubQuery(query.AssetType.GetAttributeDefinition("Mentions"), false);
            ConfigureMentionedAssetsQuery(mentioned);

            // The Ids here come from the full Oid.Token and ToString, not the momentless tokens
            // that Retrieve uses. AuthoredAt is treated as UTC before it is converted to local
            // time.
            IEnumerable<ExpressionReply> result = services
                .Retrieve(query)
                .Assets
                .Select(asset => new ExpressionReply
                {
                    Id = asset.Oid.Token,
                    AuthorId = asset.GetAttributeValue("Author#").ToString(),
                    AuthorName = asset.GetAttributeValue("Author#.Name").ToString(),
                    AuthorAvatar = GetAuthorAvatar(asset),
                    Content = asset.GetAttributeValue("Content").ToString(),
                    AuthoredAtLocal = _timeProvider.ToLocal(((DateTime)asset.GetAttributeValue("AuthoredAt")).AsUtc()),
                    IsTopic = (bool)asset.GetAttributeValue("IsTopic"),
                    IsRedacted = (byte)asset.GetAttributeValue("AssetState") >= 128,
                    MentionedAssets = asset.Children.Select(a => new MentionedAsset
                    {
                        Id = a.Oid.Token,
                        Name = (string)a.GetAttributeValue("Name"),
                        Number = GetNumberValue(a),
                        AssetType = a.AssetType.Token
                    }).ToList(),
                    Images = asset.GetRelatedAssets("ExpressionImages").Select(ei => new ExpressionImage
                    {
                        Name = (string)ei.GetAttributeValue("Name"),
                        Id = ei.Oid.Key.ToString()
                    }).ToList()
                });

            // ToList runs the projection once, so Avatar streams and mappings are not rebuilt on
            // each enumeration.
            return result.ToList();
        }

        /// <summary>
        /// Uses the same participants relation as RetrieveConversationParticipants, but filters
        /// only on AssetState. Members without an email or with emails turned off are therefore
        /// still returned, with Email possibly null.
        /// </summary>
        private IEnumerable<Member> RetrieveConversationSubscribers(Oid expression, IServices services)
        {
            var query = new Query2(
                expression.Momentless,
                expression.AssetType.GetAttributeDefinition("BelongsTo.Participants"),
                false);

            query.Select("Name");
            query.Select("Email");
            query.Filter2.FromToken("AssetState!='Closed'|AssetState='209'", query.AssetType);

            IEnumerable<Member> result = services.Retrieve(query).Assets.Select(HydrateMember);

            return result.ToList();
        }

        private static Member HydrateMember(Asset member)
        {
            object email = member.GetAttributeValue("Email");
            return new Member
            {
                Id = member.Oid.Momentless.Token,
                Name = member.GetAttributeValue("Name").ToString(),
                Email = email == null ? null : email.ToString()
            };
        }

        private static string GetNumberValue(Asset a)
        {
            object number;
            // TryGetAttributeValue returns false when the mentioned type has no resolved Number,
            // so the result is null rather than an exception.
            if (!a.TryGetAttributeValue("Number", out number))
            {
                return null;
            }

            return number.ToString();
        }

        private static Asset RetrieveExpressionAsset(Oid expression, IServices services)
        {
            // Queries the Oid as given, including any moment, whereas the other lookups use the
            // momentless form.
            var query = new Query2(expression);

            // Prior is selected only so that Retrieve can set IsNewlyCreated.
            query.Select("Prior");
            query.Select("Content");
            query.Select("Author#");
            query.Select("Author#.Name");
            query.Select("Author#.Avatar");
            query.Select("Author#.Avatar.Content");
            query.Select("Author#.Avatar.ContentType");

            query.SubSelect(expression.AssetType.GetAttributeDefinition("ExpressionImages")).Select("Name");

            var mentioned = query.GetSubQuery(expression.AssetType.GetAttributeDefinition("Mentions#:Member"), false);
            mentioned.Select("Name");
            mentioned.Select("Email");
            // This subquery's results become the expression asset's Children, so only mentioned
            // members who pass the recipient filter are returned.
            mentioned.Filter2.FromToken(EmailRecipientFilterToken, mentioned.AssetType);

            // GetOnlyAsset expects the query to yield a single asset.
            Asset expressionAsset = services.Retrieve(query).GetOnlyAsset();

            return expressionAsset;
        }

        private IEnumerable<Asset> RetrieveMentionedAssets(Oid expression, IServices services)
        {
            var query = new Query2(
                expression.Momentless,
                expression.AssetType.GetAttributeDefinition("Mentions"),
                false);
            // The selection and order are shared with the Mentions subquery in
            // RetrieveConversationExpressions.
            ConfigureMentionedAssetsQuery(query);

            return services.Retrieve(query).Assets;
        }

        private void ConfigureMentionedAssetsQuery(IQuery2 query)
        {
            // Replaces any earlier selection with Name and the per-type Number paths, resolved
            // against this query's asset type.
            query.Selection = new AttributeSelection(
                MentionedAssetSelectionToken,
                new VirtualNameResolver(query.AssetType, _meta));
            // Sorting by AssetType keeps the mentions of the same kind together.
            query.OrderBy = new OrderBy(query.AssetType.GetAttributeDefinition("AssetType"), Order.Ascending);
        }

        private static IEnumerable<Asset> RetrieveConversationParticipants(Oid expression, IServices services)
        {
            var query = new Query2(
                expression.Momentless,
                expression.AssetType.GetAttributeDefinition("BelongsTo.Participants"),
                false);

            query.Select("Name");
            query.Select("Email");
            query.Filter2.FromToken(EmailRecipientFilterToken, query.AssetType);

            return services.Retrieve(query).Assets;
        }

        private Avatar GetAuthorAvatar(Asset expression)
        {
            // GetAuthorAvatar needs the query to have selected Author#.Avatar,
            // Author#.Avatar.Content and Author#.Avatar.ContentType; both callers do. A null
            // avatar Oid gives a null Avatar.
            if (!((Oid)expression.GetAttributeValue("Author#.Avatar")).IsNull)
            {
                return new Avatar
                {
                    Content = ((ElviRa.Data.Blob)expression.GetAttributeValue("Author#.Avatar.Content")).Data,
                    ContentType = expression.GetAttributeValue("Author#.Avatar.ContentType").ToString()
                };
            }

            return null;
        }

        private IEnumerable<Asset> RetrieveOwnersAndCustomersForMentionedAssets(IEnumerable<Oid> mentions, IServices services)
        {
            IAssetType memberType = _meta.GetAssetType("Member");

            //determine what types of assets we care about
            List<IAssetType> mentionableAssetTypesWeCareAbout = MemberRelationNames
                .Select(name => memberType.GetAttributeDefinition(name).RelatedAssetType)
                .ToList();

            //short-circuit if none of the mentions are of types we care about
            if (!mentions.Where(m => mentionableAssetTypesWeCareAbout.Any(t => m.AssetType.Is(t))).Any())
            {
                // Returns early, without querying, when no mention has a type for which Is holds
                // against any relation's type; an empty mention list also ends here.
                return new Asset[0];
            }

            var query = new Query2(memberType);
            query.Select("Name");
            query.Select("Email");
            // Resolved through VirtualNameResolver on Member, so each relation name in the token
            // becomes a Member attribute.
            query.Filter2.FromToken(OwnerAndCustomerFilterToken, new VirtualNameResolver(memberType, _meta));

            //expected filter context:
            //  $Mentions: collection of momentless oids
            //  $OwnedWorkitems: collection of Workitem oids
            //  $OwnedTimeboxes: collection of Timebox oids
            //  $OwnedScopes: collection of Scope oids
            //  $OwnedIssues: collection of Issue oids
            //  $OwnedRequests: collection of Request oids
            //  $CustomeredThemes: collection of Theme oids
            //  $CustomeredStories: collection of Story oids
            //  $CustomeredTasks: collection of Task oids
            //  $OwnedRegressionTests: collection of Regression Test oids
            query.FilterContext.Add("$Mentions", mentions);
            // Each $-parameter gets the mentions whose type Is that relation's related type. For
            // example, a single mentioned Issue gives $OwnedIssues one Oid and every other
            // parameter an empty list, so only that clause can match.
            ElviRa.Utility.Extensions.IEnumerableExtensions.ForEach(MemberRelationNames.Select(name => new {Name = Param(name), Type = memberType.GetAttributeDefinition(name).RelatedAssetType }), item => query.FilterContext.Add(item.Name, FilterByType(mentions, item.Type)));

            QueryResult result = services.Retrieve(query);
            IEnumerable<Asset> assets = result.Assets;

            return assets;
        }

        private IEnumerable<Asset> RetrieveWatchersForMentionedAssets(IEnumerable<Oid> mentions, IServices services)
        {
            // Returns an empty array without querying when nothing was mentioned.
            if (!mentions.Any())
            {
                return new Asset[0];
            }

            // Formats to the recipient filter followed by
            // "&+SubscribesTo[EventDefinition=$Events&+FilterTerms[AttributeToken='ID'&Value=$Assets]]".
            // This selects members subscribed to a change event whose ID filter term names a
            // mentioned asset.
            string filterString = string.Format("{0}&+SubscribesTo[{1}=$Events&+{2}[{3}=$Assets]]",
                                                EmailRecipientFilterToken, "EventDefinition", "FilterTerms",
                                                "AttributeToken='ID'&Value");

            IAssetType memberType = _meta.GetAssetType("Member");
            var query = new Query2(memberType);
            query.Select("Name");
            query.Select("Email");
            query.Filter2.FromToken(filterString, new VirtualNameResolver(memberType, _meta));
            // Holds one ChangedEvent token per distinct mentioned type. Two Stories and one Issue,
            // for example, give two tokens.
            var changeEvents = mentions.Select(oid => oid.AssetType.ChangedEvent.Token).Distinct().ToList();
            query.FilterContext.Add("$Events", changeEvents);
            query.FilterContext.Add("$Assets", mentions);

            QueryResult result = services.Retrieve(query);
            IEnumerable<Asset> assets = result.Assets;

            return assets;
        }

        /// <summary>
        /// Returns a new list, possibly empty, of the Oids whose type Is the given type.
        /// </summary>
        private static List<Oid> FilterByType(IEnumerable<Oid> oids, IAssetType type)
        {
            return oids.Where(oid => oid.AssetType.Is(type)).ToList();
        }
    }
}

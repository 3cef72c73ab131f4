/*
 * Decides who receives each of four notification kinds for an expression by chaining filters over
 * member lists taken from that expression. The four sources are mentioned members, watchers of
 * mentioned assets, their owners and customers, and conversation participants. The author is
 * always removed, and each list drops members covered by a higher kind, in the order mentioned,
 * watcher, owner, participant; for one expression, no member Id appears in two of the four
 * results. The filters are lazy Where calls, evaluated when the caller enumerates the result.
 */
using System.Collections.Generic;
using System.Linq;

namespace ElviRa.Web.Eventing {
    public class ExpressionMessageRecipientsCalculator : IExpressionMessageRecipientsCalculator {
        public IEnumerable<Member> GetMentionedRecipients(Expression expression) {
            var recipientCandidates = RecipientCandidateRules.WhoIsNotAuthorOf(
                RecipientCandidateRules.MentionedMembers(expression), expression);
            return recipientCandidates;
        }

        /// <summary>
        /// Participants lose the author, anyone mentioned, any owner or customer of a mentioned
        /// asset and any watcher of one, since each of those is reached by another method.
        /// </summary>
        public IEnumerable<Member> GetConversationParticipantRecipients(Expression expression) {
            var recipientCandidates = RecipientCandidateRules.WhoIsNotWatchingAssetsMentionedIn(
                RecipientCandidateRules.WhoDoesNotOwnAnyAssetsMentionedIn(
                RecipientCandidateRules.WhoIsNotMentionedIn(
                RecipientCandidateRules.WhoIsNotAuthorOf(
                    RecipientCandidateRules.Participants(expression), expression), expression), expression), expression);
            return recipientCandidates;
        }

        /// <summary>
        /// Owners and customers who also watch a mentioned asset are left to
        /// GetAssetWatcherRecipients.
        /// </summary>
        public IEnumerable<Member> GetMentionedAssetOwnerRecipients(Expression expression) {
            var recipientCandidates = RecipientCandidateRules.WhoIsNotWatchingAssetsMentionedIn(
                RecipientCandidateRules.WhoIsNotMentionedIn(
                RecipientCandidateRules.WhoIsNotAuthorOf(
                RecipientCandidateRules.OwnersAndCustomers(expression), expression), expression), expression);
            return recipientCandidates;
        }

        /// <summary>
        /// Watchers are removed only for being the author or being mentioned; owning an asset does
        /// not exclude them.
        /// </summary>
        public IEnumerable<Member> GetAssetWatcherRecipients(Expression expression) {
            var recipientCandidates = RecipientCandidateRules.WhoIsNotMentionedIn(
                RecipientCandidateRules.WhoIsNotAuthorOf(
                RecipientCandidateRules.Watchers(expression), expression), expression);
            return recipientCandidates;
        }
    }

    internal static class RecipientCandidateRules {
        /// <summary>
        /// Returned in place of any null member list, so the later Where and Any calls never
        /// enumerate null.
        /// </summary>
        private static readonly Member[] EmptyMemberSet = new Member[] {};

        public static IEnumerable<Member> WhoIsNotWatchingAssetsMentionedIn(this IEnumerable<Member> candidates, Expression expression) {
            var watchers = Watchers(expression);
            // Compares by Id and scans the whole watcher list for each candidate.
            return candidates.Where(member => !watchers.Any(watcher => watcher.Id == member.Id));
        }

        public static IEnumerable<Member> Watchers(this Expression expression) {
            return expression.MentionedAssetWatchers ?? EmptyMemberSet;
        }

        public static IEnumerable<Member> MentionedMembers(this Expression expression) {
            return expression.MentionedMembers ?? EmptyMemberSet;
        }

        public static IEnumerable<Member> Participants(this Expression expression) {
            return expression.ConversationParticipants ?? EmptyMemberSet;
        }

        public static IEnumerable<Member> OwnersAndCustomers(this Expression expression) {
            return expression.MentionedAssetOwnersAndCustomers ?? EmptyMemberSet;
        }

        public static IEnumerable<Member> WhoIsNotMentionedIn(this IEnumerable<Member> candidates, Expression expression) {
            var mentions = MentionedMembers(expression);
            return candidates.Where(member => !mentions.Any(mentioned => member.Id == mentioned.Id));
        }

        public static IEnumerable<Member> WhoIsNotAuthorOf(this IEnumerable<Member> candidates, Expression expression) {
            // Matches the member Id against the expression's AuthorId.
            return candidates.Where(member => member.Id != expression.AuthorId);
        }

        public static IEnumerable<Member> WhoDoesNotOwnAnyAssetsMentionedIn(this IEnumerable<Member> candidates, Expression expression) {
            var owners = OwnersAndCustomers(expression);
            return candidates.Where(member => !owners.Any(owner => owner.Id == member.Id));
        }
    }
}

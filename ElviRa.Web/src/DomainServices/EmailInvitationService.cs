/*
 * Manages email invitations using signed tickets. An invitation built by CreateInvitation signs
 * one ticket per recipient with the app key and emails it as a Base64 key. DeserializeInviteTicket
 * reverses that encoding for the lookup and completion methods.
 * GetPendingInvitationMemberDetailsFromKey uses it to prefill a sign-up form, and
 * CompleteInvitation uses it to finish the pending member. ClassifyEmailAddresses runs before
 * inviting and splits addresses into new, already-registered and re-invitable members.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ElviRa.Retrieval;
using ElviRa.Security;
using ElviRa.UnauthenticatedServices;
using ElviRa.Web.Models;
using ElviRa.Web.Tools;
using ElviRa.Web.Util;
namespace ElviRa.Web.DomainServices {
    /// <summary>
    /// Data entered by an invitee when accepting; InvitationToken must be the Base64 key produced
    /// by EmailInvitation.Send.
    /// </summary>
    public class CompleteInvitationCommand {
        public string InvitationToken { get; set; }
        public string Name { get; set; }
        public string Nickname { get; set; }
        public string Username { get; set; }
        public string PhoneNumber { get; set; }
        public string Password { get; set; }
    }
    public class EmailInvitationService : IInvitationService {
        private readonly ISendPredefinedSmtpMessage _sendPredefinedSmtpMessage;
        private readonly IAppSigningKey _signingKey;
        private readonly IPendingMemberService _pendingMemberService;
        private readonly IMappingBuilder _query;
        private readonly SmtpConfiguration _smtpConfiguration;
        public EmailInvitationService(
            ISendPredefinedSmtpMessage sendPredefinedSmtpMessage,
            IAppSigningKey signingKey,
            IPendingMemberService pendingMemberService,
            IMappingBuilder query,
            SmtpConfiguration smtpConfiguration) {
            _sendPredefinedSmtpMessage = sendPredefinedSmtpMessage;
            _signingKey = signingKey;
            _pendingMemberService = pendingMemberService;
            _query = query;
            _smtpConfiguration = smtpConfiguration;
        }
        /// <summary>
        /// Invitations are only offered when email delivery is enabled in the SMTP configuration.
        /// </summary>
        public bool CanSendInvitations() {
            return _smtpConfiguration.IsEmailEnabled;
        }
        /// <summary>
        /// Only builds the invitation; no mail goes out until the caller invokes Send on the
        /// result.
        /// </summary>
        public IInvitation CreateInvitation(IEnumerable<InvitedMember> members, bool collaborator) {
            return new EmailInvitation(_sendPredefinedSmtpMessage, _signingKey, members, collaborator);
        }
        /// <summary>
        /// Returns null both for a token that fails to decode or verify and for a valid token whose
        /// member the pending-member service no longer returns. The caller cannot tell these cases
        /// apart.
        /// </summary>
        public IPendingInvitationMemberDetails GetPendingInvitationMemberDetailsFromKey(string key) {
            var inviteTicket = DeserializeInviteTicket(key);
            if (inviteTicket == null) {
                return null;
            }
            var memberAsset = _pendingMemberService.Get(inviteTicket.MemberId);
            return memberAsset == null
                ? null
                : new PendingInvitationMemberDetails {
                    Name = memberAsset.GetAttributeValue("Name")?.ToString(),
                    Nickname = memberAsset.GetAttributeValue("Nickname")?.ToString(),
                    PhoneNumber = memberAsset.GetAttributeValue("Phone")?.ToString()
                };
        }
        /// <summary>
        /// Unlike the details lookup, an invalid token here throws instead of returning null, so
        /// the account is never completed without a verified ticket.
        /// </summary>
        public void CompleteInvitation(CompleteInvitationCommand command, out IInviteData inviteData) {
            var inviteTicket = DeserializeInviteTicket(command.InvitationToken);
            if (inviteTicket == null) {
                throw new SecurityException("InviteMember'Token'NotValid");
            }
            _pendingMemberService.Complete(
                inviteTicket.MemberId,
                command.Username,
                command.Password,
                command.Name,
                command.Nickname,
                command.PhoneNumber);
            // The member and project IDs come from the verified ticket, not from the command, so
            // the caller learns which project the invitation was for.
            inviteData = new InviteData {
                MemberOid = inviteTicket.MemberId,
                ProjectOid = inviteTicket.ProjectId
            };
        }
        public IClassificationResult ClassifyEmailAddresses(IEnumerable<string> mailAddresses) {
            var mailAddressList = mailAddresses.ToList();
            var unknownMailAddressHashSet = new HashSet<string>(mailAddressList, StringComparer.OrdinalIgnoreCase);

            // The search results are filtered again against the case-insensitive set, so only
            // members whose Email equals one of the given addresses (ignoring case) count as
            // existing.
            var existingMembers = _query.For<InvitedMember>()
                .Find(new[] { "Email" }, string.Join(" OR ", mailAddressList.Select(x => string.Format("\"{0}\"", x))))
                .Retrieve()
                .Where(member => unknownMailAddressHashSet.Contains(member.Email))
                .ToList();
            var existingMailAddressHashSet = new HashSet<string>(
                existingMembers.Select(x => x.Email), StringComparer.OrdinalIgnoreCase);

            return new ClassificationResult {
                MembersToCreate = mailAddressList.Where(email => !existingMailAddressHashSet.Contains(email)).ToList(),
                IgnoredMembers = existingMembers.Where(member => !string.IsNullOrEmpty(member.Username)).ToList(),
                MembersToReinvite = existingMembers.Where(member => string.IsNullOrEmpty(member.Username)).ToList(),
            };
        }

        /// <summary>
        /// Returns the ticket only if the key is non-empty, valid Base64 and passes Verify with the
        /// app signing key. Any FormatException or SecurityException raised on the way is
        /// swallowed, so callers see only null for every failure.
        /// </summary>
        private InvitedMemberTicket DeserializeInviteTicket(string key) {
            if (!string.IsNullOrEmpty(key)) {
                try {
                    var bytes = Convert.FromBase64String(key);
                    var inviteTicket = new InvitedMemberTicket(bytes);
                    if (inviteTicket.Verify(_signingKey.AppSigningKey)) {
                        return inviteTicket;
                    }
                } catch (FormatException) {
                } catch (SecurityException) {
                }
            }
            return null;
        }
        private class ClassificationResult : IClassificationResult {
            public IEnumerable<string> MembersToCreate { get; internal set; }
            public IEnumerable<InvitedMember> MembersToReinvite { get; internal set; }
            public IEnumerable<InvitedMember> IgnoredMembers { get; internal set; }
        }
        private class InviteData : IInviteData {
            public string MemberOid { get; set; }
            public string ProjectOid { get; set; }
        }
        internal class PendingInvitationMemberDetails : IPendingInvitationMemberDetails {
            public string Nickname { get; internal set; }
            public string Name { get; internal set; }
            public string PhoneNumber { get; internal set; }
        }
        /// <summary>
        /// Holds a copied list of recipients, so later changes to the sequence passed to the
        /// constructor do not affect who is mailed.
        /// </summary>
        public class EmailInvitation : IInvitation {
            private readonly ISendPredefinedSmtpMessage _sendPredefinedSmtpMessage;
            private readonly IAppSigningKey _appSigningKey;
            private readonly bool _collaborator;
            private readonly List<InvitedMember> _recipients = new List<InvitedMember>();
            public EmailInvitation(
                ISendPredefinedSmtpMessage sendPredefinedSmtpMessage,
                IAppSigningKey appSigningKey,
                IEnumerable<InvitedMember> members,
                bool collaborator) {
                _sendPredefinedSmtpMessage = sendPredefinedSmtpMessage;
                _appSigningKey = appSigningKey;
                _recipients.AddRange(members);
                _collaborator = collaborator;
            }
            public void Send() {
                _recipients.ForEach(member => {
                    // A member with no projects gets Oid.Null.Token as the project, and
                    // CompleteInvitation later reports that as ProjectOid. Signing with the app
                    // key lets DeserializeInviteTicket verify the ticket with that same key.
                    var ticket = new InvitedMemberTicket(member.OidToken, member.Projects.FirstOrDefault() ?? Oid.Null.Token, _appSigningKey.AppSigningKey);
                    // The ticket bytes are Base64-encoded so the key can be emailed as text, which
                    // matches the Convert.FromBase64String call in DeserializeInviteTicket.
                    string key = Convert.ToBase64String(ticket.GetBytes());
                    _sendPredefinedSmtpMessage.SendInviteEmail(member.Email, key, _collaborator);
                });
            }
        }
    }
}

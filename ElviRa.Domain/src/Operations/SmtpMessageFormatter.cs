/*
 * Builds HTML email messages from Message and Member assets. The constructor resolves each needed
 * asset type and attribute definition once from metadata through the Lingo names.
 * RecipientNeededAttributes and MessageNeededAttributes list what to select when retrieving the
 * assets that Format later reads. Format takes the subject from the title and the body from the
 * reformatter, keeps only recipients with valid addresses, and lets EmailAddressService decide
 * which author address to use. The configuration can be replaced through Config, which affects
 * later Format calls.
 */
using System.Collections.Generic;
using System.Linq;
using ElviRa.Meta;
using static ElviRa.Services;

namespace ElviRa.Domain.Operations
{
    public class SmtpMessageFormatter : ISmtpMessageFormatter
    {
        /// <summary>
        /// These are the reformatter keys; GetBody picks between them depending on whether the
        /// message is related to an asset.
        /// </summary>
        private const string MessageFormattingKey = "SmtpMessageFormatter'Message";
        private const string MessageFormattingNoRelationKey = "SmtpMessageFormatter'Message'NoRelation";

        private readonly EmailAddressService _emailAddressService = new EmailAddressService();

        private readonly IMessageReformatter _messageReformatter;
        /// <summary>
        /// This field is not readonly because the Config setter replaces it, and Format reads the
        /// current value on each call.
        /// </summary>
        private SmtpConfiguration _config;
        private readonly IAssetType _messageAssetType;
        private readonly IAttributeDefinition _messageTitleAttdef,
                                              _messageAuthorNameAttdef,
                                              _messageAuthorEmailAttdef,
                                              _messageDescriptionAttdef,
                                              _messageAssetAttdef,
                                              _memberNameAttdef,
                                              _memberEmailAttdef;

        public SmtpConfiguration Config
        {
            set { _config = value; }
        }

        public SmtpMessageFormatter(IMetadata metadata, IMessageReformatter messageReformatter, SmtpConfiguration config)
        {
            _messageReformatter = messageReformatter;
            _config = config;

            _messageAssetType = metadata.GetAssetTypeDefinitionFor(Lingo.Message);
            _messageTitleAttdef = metadata.GetAttributeDefinitionFor(Lingo.Message.Name);
            _messageAuthorNameAttdef = metadata.GetAttributeDefinitionFor(Lingo.Message.AuthorName);
            _messageAuthorEmailAttdef = metadata.GetAttributeDefinitionFor(Lingo.Message.AuthorEmail);
            _messageDescriptionAttdef = metadata.GetAttributeDefinitionFor(Lingo.Message.Description);
            _messageAssetAttdef = metadata.GetAttributeDefinitionFor(Lingo.Message.Asset);
            _memberNameAttdef = metadata.GetAttributeDefinitionFor(Lingo.Member.Name);
            _memberEmailAttdef = metadata.GetAttributeDefinitionFor(Lingo.Member.Email);
        }

        public AttributeSelection RecipientNeededAttributes()
        {
            // GetRecipent reads both of these values for every recipient.
            return new AttributeSelection {_memberNameAttdef, _memberEmailAttdef};
        }

        public AttributeSelection MessageNeededAttributes()
        {
            return new AttributeSelection
            {
                _messageAssetAttdef,
                _messageTitleAttdef,
                _messageDescriptionAttdef,
                _messageAuthorNameAttdef,
                _messageAuthorEmailAttdef,
                _messageReformatter.GetNeeds(_messageAssetType, MessageFormattingKey)
            };
        }

        public EmailMessage Format(Asset messageAsset, AssetList recipientAssets)
        {
            var body = GetBody(messageAsset);
            var subject = GetSubject(messageAsset);
            var recipients = GetValidRecipients(recipientAssets);
            var author = GetAuthor(messageAsset);
            // The agent address is passed first to EmailMessage and also feeds the author
            // decision.
            var agent = _config.AgentEmail();  
            author = _emailAddressService.DetermineAuthorAddress(agent, author, _config);

            // IsHtml is set, so the reformatted body is sent as HTML.
            var mail = new EmailMessage(agent, author, recipients, subject, body) {IsHtml = true};

            return mail;
        }

        private EmailAddress[] GetValidRecipients(IEnumerable<Asset> recipients)
        {
            // Recipients whose address fails IsValid are dropped without any error, so the array
            // can be empty.
            return recipients.Select(GetRecipent).Where(address => address.IsValid()).ToArray();
        }

        private EmailAddress GetRecipent(Asset recipient)
        {
            // A missing name or email becomes the type's default rather than an error; checking
            // validity is left to GetValidRecipients.
            var name = recipient.GetAttributeValueOrDefault<string>(_memberNameAttdef);
            var email = recipient.GetAttributeValueOrDefault<string>(_memberEmailAttdef);
            return new EmailAddress(email, name);
        }

        private string GetSubject(Asset message)
        {
            return message.GetAttribute(_messageTitleAttdef).Value.ToString();
            
        }

        private string GetBody(Asset message)
        {
            // A null Asset relation selects the no-relation key; a message attached to an asset
            // uses the plain Message key.
            string formatterKey = ((Oid)message.GetAttribute(_messageAssetAttdef).Value).IsNull
                                          ? MessageFormattingNoRelationKey
                                          : MessageFormattingKey;
            return _messageReformatter.GetMessage(message, formatterKey, null);
        }
        
        private EmailAddress GetAuthor(Asset message)
        {
            // These are the same default-on-missing reads used for recipients; an invalid author
            // address is handled afterwards by DetermineAuthorAddress.
            var name = message.GetAttributeValueOrDefault<string>(_messageAuthorNameAttdef);
            var email = message.GetAttributeValueOrDefault<string>(_messageAuthorEmailAttdef);
            return new EmailAddress(email, name);
        }
    }
}

/*
 * An in-memory e-mail model: a message carries agent, author, recipients, subject, body and an
 * HTML flag. Alternate views, each with linked resources, are added through chaining methods.
 * Addresses compare by value and can be checked with System.Net.Mail address parsing.
 */
using System.Collections.Generic;

namespace ElviRa {

    public class EmailMessage {

        /// <summary>
        /// Exposed only as an IEnumerable and grown only through WithAlternateView, so views keep
        /// the order in which they were added.
        /// </summary>
        private readonly List<EmailAlternateView> _alternateViews;

        public EmailMessage(EmailAddress agent, EmailAddress author, EmailAddress[] recipients, string subject, string body) {
            Agent = agent;
            Author = author;
            Recipients = recipients;
            Subject = subject;
            Body = body;
            _alternateViews = new List<EmailAlternateView>();
        }

        public string Subject { get; private set; }
        public string Body { get; private set; }
        public EmailAddress Agent { get; private set; }
        public EmailAddress Author { get; private set; }
        public EmailAddress[] Recipients { get; private set; }

        public bool IsHtml {
            get;
            set;
        }

        public IEnumerable<EmailAlternateView> AlternateViews {
            get { return _alternateViews; }
        }

        /// <summary>
        /// Returns the new view rather than the message, so a caller can chain ContainingResource
        /// calls onto that view.
        /// </summary>
        public EmailAlternateView WithAlternateView(string content, string contentType) {
            var alternateView = new EmailAlternateView(content, contentType);
            _alternateViews.Add(alternateView);
            return alternateView;
        }
    }

    public class EmailAlternateView {
        private readonly List<EmailLinkedResource> _linkedResources;

        public EmailAlternateView(string content, string contentType) {
            Content = content;
            ContentType = contentType;
            _linkedResources = new List<EmailLinkedResource>();
        }

        public string Content { get; private set; }
        public string ContentType { get; private set; }

        public IEnumerable<EmailLinkedResource> LinkedResources {
            get { return _linkedResources; }
        }

        /// <summary>
        /// Returns this view, so several resources can be chained; the stream is stored as passed
        /// and is not read here.
        /// </summary>
        public EmailAlternateView ContainingResource(string contentId, System.IO.Stream content, string contentType) {
            var resource = new EmailLinkedResource(contentId, content, contentType);
            _linkedResources.Add(resource);
            return this;
        }
    } 

    public class EmailLinkedResource {
        public EmailLinkedResource(string contentId, System.IO.Stream content, string contentType) {
            ContentId = contentId;
            Content = content;
            ContentType = contentType;
        }

        public System.IO.Stream Content { get; private set; }

        public string ContentType { get; private set; }

        public string ContentId { get; private set; }
    }
   
    public class EmailAddress {
        public string Email { get; private set; }
        public string DisplayName { get; private set; }

        public EmailAddress(string email, string displayName) {
            Email = email;
            DisplayName = displayName;
        }

        /// <summary>
        /// DisplayName stays null with this overload, so IsValid checks the e-mail string alone.
        /// </summary>
        public EmailAddress(string email) {
            Email = email;
        }

        /// <summary>
        /// An address counts as valid exactly when the MailAddress constructor accepts it; any
        /// exception, including one for a null Email, yields false.
        /// </summary>
        public bool IsValid() {
            var isValid = true;
            try {
                if (string.IsNullOrEmpty(DisplayName)) {
                    new System.Net.Mail.MailAddress(Email);
                }
                else {
                    new System.Net.Mail.MailAddress(Email, DisplayName);
                }
            }
                // ReSharper disable EmptyGeneralCatchClause
            catch {
                isValid = false;
            }
            // ReSharper restore EmptyGeneralCatchClause
            return isValid;
        }

        /// <summary>
        /// Both fields take part, compared with ordinal string equality, so a null DisplayName and
        /// an empty one make two addresses unequal.
        /// </summary>
        public bool Equals(EmailAddress other) {
            if (ReferenceEquals(null, other)) return false;
            if (ReferenceEquals(this, other)) return true;
            return Equals(other.Email, Email) && Equals(other.DisplayName, DisplayName);
        }

        public override bool Equals(object obj) {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            // The exact-type test means an instance of a subclass never equals an EmailAddress.
            return obj.GetType() == typeof (EmailAddress) && Equals((EmailAddress) obj);
        }

        public override int GetHashCode() {
            unchecked {
                // Null fields contribute 0, matching Equals where two nulls are equal; unchecked
                // lets the multiply by 397 wrap on overflow instead of throwing.
                return ((Email != null ? Email.GetHashCode() : 0)*397) ^ (DisplayName != null ? DisplayName.GetHashCode() : 0);
            }
        }

        public static bool operator ==(EmailAddress left, EmailAddress right) {
            // Static object.Equals handles null on either side before reaching the overrides, so a
            // == null works without recursion.
            return Equals(left, right);
        }

        public static bool operator !=(EmailAddress left, EmailAddress right) {
            return !Equals(left, right);
        }
    }
}

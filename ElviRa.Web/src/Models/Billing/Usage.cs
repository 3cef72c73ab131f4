/*
 * Plain data for license usage and renewals, a contact whose fields fall back to localized text,
 * and a file attachment. Usage carries an optional user limit, an active count, renewal records
 * and an error list. UsageViewModelBuilder turns a Usage into a UsageViewModel.
 */
using System;
using System.Collections.Generic;
using ElviRa.Utility.Extensions;

namespace ElviRa.Web.Models.Billing
{
    public class Usage
    {
        public int? MaxUsers { get; set; }
        public int ActiveUsers { get; set; }
        public RenewalInfo[] RenewalInfos { get; set; }

        /// <summary>
        /// Created once per instance and exposed only by reference, so callers add errors to this
        /// list rather than replacing it.
        /// </summary>
        private readonly List<string> _errorList = new List<string>();

        public List<string> ErrorList
        {
            get { return _errorList; }
        }
    }

    public class RenewalInfo
    {
        public string OpportunityId { get; set; }
        public int MaxUsers { get; set; }

        /// <summary>
        /// The getter is private, so outside code can only set the date. It is read back as text
        /// through RenewalDateIso8601.
        /// </summary>
        public DateTime RenewalDate { private get; set; }
        public string RenewalDateIso8601 { get { return RenewalDate.ToIso8601(); }}
        public bool HasAttachment { get; set; }
        public string AttachmentType { get; set; }
    }

    public class ElviRaContact
    {
        /// <summary>
        /// Resolved once, when the type is first used, and shared by every instance.
        /// </summary>
        private readonly static Web.Util.ILocalizer Localizer = ServiceLocator.Locator.Resolve<Web.Util.ILocalizer>();

        private string _name;
        public string Name
        {
            // While no name has been set, or after it is set back to null, the getter returns the
            // localized default instead. Phone and Email below follow the same rule.
            get { return _name ??  Localizer.Resolve("Account'CompanyContact'Name"); }
            set { _name = value; }
        }

        private string _phone;
        public string Phone
        {
            get { return _phone ?? Localizer.Resolve("Account'CompanyContact'Phone"); }
            set { _phone = value; }
        }

        private string _email;
        public string Email
        {
            get { return _email ?? Localizer.Resolve("Account'CompanyContact'Email"); }
            set { _email = value; }
        }
    }

    public class Attachment
    {
        public string Name { get; set; }
        public string ContentType { get; set; }
        public System.IO.Stream Stream { get; set; }
    }
}

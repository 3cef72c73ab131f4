/*
 * Exposes a billing summary for one license to a view. Each property reads through live to the
 * environment, the billing service or a LicenseViewModel built in the constructor. The usage
 * percentage is derived from the license's active-account count and its user limit.
 */
using System;
using ElviRa.Web.Config;
using ElviRa.Web.DomainServices;
using ElviRa.Web.Util;

namespace ElviRa.Web.Models.Billing {
    public class BillingViewModel   {
        private readonly IBillingService _billing;
        private readonly IEnvironment _environment;

        public readonly LicenseViewModel License;

        public BillingViewModel(IBillingService billing, IEnvironment environment)
        {
            License = new LicenseViewModel();
            _billing = billing;
            _environment = environment;
        }

        public string edition { get { return _environment.Edition; } }
        public string editionId { get { return License.EditionId; } }
        public string compareEditionsUrl { get { return _billing.CompareEditionsUrl; } }
        public string supportUrl { get { return _billing.SupportUrl; } }

		public int currentUsers { get { return License.ActiveAccounts; } }
		public int maxUsers { get { return License.ActiveUserLimit; } }
		public bool isLimited { get { return License.IsLimitedActiveUsers; } }
		/// <summary>
		/// Rounds up to a whole percent. For example, 3 of 8 users gives 37.5, which becomes 38. 9
		/// of 8 gives 112.5, which becomes 113.
		/// </summary>
		public int usedPercentage { get { return (int) Math.Ceiling(((currentUsers * 1f) / maxUsers) * 100); } }
        /// <summary>
        /// The threshold is inclusive, so exactly reaching the limit (100) already counts as a
        /// violation here.
        /// </summary>
        public bool usageViolation { get { return usedPercentage >= 100; } }
    }
}

/*
 * Exposes read-only facts about the running instance, each captured once at construction from
 * configuration settings, the current licensing settings, a version helper and the application's
 * virtual path.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using ElviRa.Licensing;
using ElviRa.Utility;
using ElviRa.Utility.Extensions;

namespace ElviRa.Web.Config.Impl
{
    public class Environment : IEnvironment
    {
        public bool IsHosted { get; } = Utility.Configuration.GetBool("Hosted", false);
        public bool IsTrial { get; } = LicensingSettings.Current.IsTrial;
        public string Version { get; } = Helper.VersionString;
        public string InstanceName { get; } = System.Web.HttpRuntime.AppDomainAppVirtualPath.WithoutLeading('/');
        public string Edition { get; } = LicensingSettings.Edition.ToString();
        public string Methodology { get; } = Utility.Configuration.GetString("Meta");
        public string LicensedTo { get; } = LicensingSettings.Current.LicensedTo;
        /// <summary>
        /// The null-conditional keeps a missing purpose as null instead of throwing, and any other
        /// purpose is lowercased.
        /// </summary>
        public string LicensedPurpose { get; } = LicensingSettings.Current.Purpose?.ToLowerInvariant();
        public string CustomerId { get; } = LicensingSettings.Current.CustomerId;

        private static string SecretInstanceId
        {
            get { return Utility.Configuration.GetString("ElviRa.Web.InstanceId"); }
        }

        private static readonly Guid PublicInstanceIdNamespace = new Guid("3cb9ede2-c42b-4af3-ac19-fc5a4a9f14c4");
        /// <summary>
        /// With no configured secret id this is empty; otherwise StableGuid derives it from the
        /// fixed namespace and the secret id, so the secret itself is not exposed.
        /// </summary>
        public string PublicInstanceId { get; } = SecretInstanceId == null ? "" : StableGuid.Create(PublicInstanceIdNamespace, SecretInstanceId, 5).ToString();
    }
}

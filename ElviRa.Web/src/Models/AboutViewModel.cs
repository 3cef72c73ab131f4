using ElviRa.Licensing;
using ElviRa.Licensing.Managers;
using ElviRa.Web.Config;
using ElviRa.Web.Util;

namespace ElviRa.Web.Models
{
    public class AboutViewModel
    {
        public readonly LicenseViewModel License;

        public string Methodology { get; private set; }
        public string Product { get; private set; }
        public string Edition { get; private set; }
        public string Trademark { get; private set; }
        public string Version { get; private set; }
        public string Copyright { get; private set; }
        public string Commit { get; private set; }

        public bool IsLoggedIn { get; private set; }

        public AboutViewModel(bool isLoggedIn, IApplicationSettings appSettings)
        {
            var methodologyLicenseQuery = new LicenseQuery(LicenseDimension.Named, "MethodologyName");
            IsLoggedIn = isLoggedIn;
            License = new LicenseViewModel();
            // The methodology name is filled only when the named license dimension
            // "MethodologyName" is licensed; otherwise the property holds an empty string, never
            // null.
            Methodology = LicensingSettings.IsLicensed(methodologyLicenseQuery)
                ? appSettings.Methodology()
                : "";
            Product = Helper.GetAssemblyAttributeValue<System.Reflection.AssemblyProductAttribute>("Product");
            Edition = LicensingSettings.Current.EditionId;
            Trademark = Helper.GetAssemblyAttributeValue<System.Reflection.AssemblyTrademarkAttribute>("Trademark");
            Version = Helper.VersionString;
            Copyright = Helper.GetAssemblyAttributeValue<System.Reflection.AssemblyCopyrightAttribute>("Copyright");
            Commit = Helper.GetAssemblyMetadataValue("Commit");
        }
    }
}

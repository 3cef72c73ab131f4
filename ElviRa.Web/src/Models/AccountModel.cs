using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using static ElviRa.Extensions;
using ElviRa.Web.Config;

namespace ElviRa.Web.Models {
    public class AccountModel {
        public AccountModel(ElviRa.Web.Config.SystemConfiguration systemConfig) {
            this.Errors = new List<string>();
            this.License = new LicenseViewModel();
            this.ShowAdditionalResources = true;
            // The configuration holds a hide flag, so it is inverted here to give a show flag.
            this.ShowSystemInfo = !systemConfig.HideSystemInfo;
        }

        public bool HasErrors => this.Errors.Any();

        public List<string> Errors { get; private set; }

        public string VersionNumber => Helper.VersionString;

        public string Copyright => Helper.GetAssemblyAttributeValue<AssemblyCopyrightAttribute>("Copyright");

        public bool ShowAdditionalResources { get; set; }

        public readonly LicenseViewModel License;

        public bool ShowSystemInfo { get; private set; }
    }
}

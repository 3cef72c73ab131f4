using System;
using ElviRa.Profile;

namespace ElviRa.Web.ControlManager {
    /// <summary>
    /// A control builder type fixed for one attribute definition token, with the config node it
    /// was set up from (null when it was not mapped by configuration).
    /// </summary>
    public class StaticMapping {
        public readonly Type ControlBuilderType;
        public readonly IProfile Config;

        public StaticMapping(Type controlBuilderType, IProfile config) {
            ControlBuilderType = controlBuilderType;
            Config = config;
        }
    }
}

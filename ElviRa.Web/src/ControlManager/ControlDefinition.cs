/*
 * Reads attribute-to-control assignments from the ControlManager section of the system profile and
 * yields them lazily as ControlDefinition pairs of raw token and per-control sub-profile, whose
 * Value names the control type for ControlManager to load.
 */
using System;
using System.Collections.Generic;
using ElviRa.Profile;
using ElviRa.Utility;
using ElviRa.Web.Config.Profile;

namespace ElviRa.Web.ControlManager {
    public class ControlDefinition {
        public string TypeName => Config.Value;
        public readonly string Token;
        public readonly IProfile Config;

        public ControlDefinition(string token, IProfile config) {
            Token = token;
            Config = config;
        }
    }
    internal class ControlManagerProfile : DelegatingProfile {
        public ControlManagerProfile(SystemProfile system) : base(system["ControlManager"]) {}
    }

    internal class ControlManagerProfileReader : ControlDefinitions {
        private readonly IProfile BaseProfile;

        public ControlManagerProfileReader(ControlManagerProfile controlManagerProfile) {
            BaseProfile = controlManagerProfile;
        }

        public IEnumerable<ControlDefinition> Value {
            get {
                // Lists holds comma-separated list names and each Lists/<name> holds
                // comma-separated tokens; pieces aren't trimmed, so spaces after commas stay in
                // names and tokens.
                string[] lists = BaseProfile["Lists"].Value.Split(',');
                foreach (string list in lists) {
                    string[] controltokens = BaseProfile["Lists/" + list].Value.Split(',');
                    foreach (string controltoken in controltokens) {
                        // Only the profile key uses the cleaned token; the definition keeps the
                        // raw token, which ControlManager validates against the meta model.
                        string profilename = "Controls/" + Helper.CleanStringToAsciiAlphNum(controltoken);
                        yield return new ControlDefinition(controltoken, BaseProfile[profilename]);
                    }
                }
            }
        }
    }
}

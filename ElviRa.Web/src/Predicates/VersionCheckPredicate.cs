/*
 * Evaluates true when the application's "Version" app setting is at least the configured
 * WantedVersion. Both values are compared as System.Version.
 */
using System;
using System.Configuration;

namespace ElviRa.Web.Predicates
{
    public class VersionCheckPredicate : Predicate
    {
        private string WantedVersion
        {
            get
            {
                return Config["WantedVersion"].Value;
            }
        }

        private string CurrentVersion
        {
            get
            {
                return ConfigurationManager.AppSettings["Version"];
            }
        }

        public override bool Evaluate()
        {           
            string wanted = WantedVersion;
            string current = CurrentVersion;
            // A missing wanted version throws instead of returning false.
            if (wanted == null || wanted == String.Empty)
            {
                throw new Exception("Null or Empty Wanted Version");
            }
                
            // Version compares part by part as numbers, so "1.10" ranks above "1.9". A missing app
            // setting makes the second constructor throw.
            Version wver = new Version(wanted);
            Version cver = new Version(current);
            if(cver >= wver)
            {
                return true;
            }
            return false;
        }

        public override bool Evaluate(PredicateArguments args)
        {
            return Evaluate();
        }
    }
}

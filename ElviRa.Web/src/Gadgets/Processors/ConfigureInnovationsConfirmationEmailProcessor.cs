/*
 * Five processors, each requiring ManageConfig, configure the Innovations integration through an
 * InnovationsConnector built from the configured URL and given the configured secret on every
 * call. The confirmation-email, forgot-password-email and SMTP processors share one shape: an
 * Update dictionary sends new values, otherwise a Reset entry triggers the matching reset call.
 * The site-design processor applies header, footer, logo and privacy-policy changes in a fixed
 * order. ConfigureInnovationsProcessor reads the posted settings over the stored ones, activates
 * when enabled, then writes the config and resets visibility.
 */
using System;
using System.Collections;
using ElviRa.ServiceLocator;
using ElviRa.Web.Util;
using ElviRa.Domain.Ideas;

namespace ElviRa.Web.Gadgets.Processors
{
    public class ConfigureInnovationsConfirmationEmailProcessor : ParameterConsumerProcessor
    {
        protected override string PropertyName
        {
            get { return "ConfigureInnovationsConfirmationEmail"; }
        }

        public override string RequiredPrivilege => "ManageConfig";

        protected override void InternalProcess(IDictionary parms, object obj)
        {
            var data = (IDictionary)obj;
            // The URL and secret come from the IdeasConfig resolved from the service locator, not
            // from the request.
            var innovationsConfig = Locator.Resolve<IdeasConfig>();
            var connector = new InnovationsConnector(innovationsConfig.Url);
            // Update wins when both Update and Reset are present; with neither, no call is made.
            if (data["Update"] != null)
            {
                // Update should hold Subject, Top and Bottom strings; a missing key yields null
                // for that argument.
                var entries = (IDictionary)data["Update"];
                var subject = (string)entries["Subject"];
                var top = (string)entries["Top"];
                var bottom = (string)entries["Bottom"];
                connector.SetConfirmationEmail(innovationsConfig.Secret, subject, top, bottom);
            }
            else if (data["Reset"] != null)
            {
                connector.ResetConfirmationEmail(innovationsConfig.Secret);
            }
        }
    }

    public class ConfigureInnovationsForgotPasswordEmailProcessor : ParameterConsumerProcessor
    {
        protected override string PropertyName
        {
            get { return "ConfigureInnovationsForgotPasswordEmail"; }
        }

        public override string RequiredPrivilege => "ManageConfig";

        protected override void InternalProcess(IDictionary parms, object obj)
        {
            var data = (IDictionary)obj;
            var innovationsConfig = Locator.Resolve<IdeasConfig>();
            var connector = new InnovationsConnector(innovationsConfig.Url);
            // The same Update-before-Reset rule as the confirmation email, sent to the
            // forgot-password calls.
            if (data["Update"] != null)
            {
                var entries = (IDictionary)data["Update"];
                var subject = (string)entries["Subject"];
                var top = (string)entries["Top"];
                var bottom = (string)entries["Bottom"];
                connector.SetForgotPasswordEmail(innovationsConfig.Secret, subject, top, bottom);
            }
            else if (data["Reset"] != null)
            {
                connector.ResetForgotPasswordEmail(innovationsConfig.Secret);
            }
        }
    }

    public class ConfigureInnovationsProcessor : ParameterConsumerProcessor
    {
        protected override string PropertyName
        {
            get { return "ConfigureInnovations"; }
        }

        public override string RequiredPrivilege => "ManageConfig";

        protected override void InternalProcess(IDictionary parms, object obj)
        {
            // Stored values are read first and the posted dictionary is read over them, yielding
            // one merged config.
            var ideasConfig = new IdeasConfig().ReadFrom(Locator.Resolve<SystemConfig.IConfigReader>())
                .ReadFrom(new DictionaryConfigReader((IDictionary)obj));

            // Activation is attempted only when the merged config is enabled. Any result other
            // than Success throws with a localized message keyed by the result name, and in that
            // case nothing is written.
            if(ideasConfig.IsEnabled)
            {
                var result = new InnovationsConnector(ideasConfig.Url).Activate(ideasConfig.Secret);

                if(result != InnovationsConnector.ActivationResult.Success)
                {
                    throw new ApplicationException(Global.Loc.Resolve("ConfigureInnovations'Failed'" + result));
                }                
            }

            // The config is written only after activation succeeded or was skipped; the visibility
            // manager is reset afterwards.
            ideasConfig.WriteTo(Locator.Resolve<SystemConfig.IConfigWriter>());
            Locator.Resolve<Visibility.IVisibilityManager>().Reset();
        }
    }

    public class ConfigureInnovationsSiteDesignProcessor : ParameterConsumerProcessor
    {
        protected override string PropertyName
        {
            get { return "ConfigureInnovationsSiteDesign"; }
        }

        public override string RequiredPrivilege => "ManageConfig";

        protected override void InternalProcess(IDictionary parms, object obj)
        {
            var data = (IDictionary)obj;
            var innovationsConfig = Locator.Resolve<IdeasConfig>();
            var connector = new InnovationsConnector(innovationsConfig.Url);
            // The steps run in a fixed order: save header, reset header, remove header logo, save
            // footer, reset footer, remove footer logo, remove privacy policy. A request carrying
            // both a template and its reset flag therefore saves first and resets after.
            if (data["HeaderTemplate"] != null)
            {
                connector.SaveHeader(innovationsConfig.Secret, (string)data["HeaderTemplate"]);
            }

            bool resetHeader = false;
            if (data["ResetHeader"] != null)
            {
                // A flag is set when its ToString parses as a boolean, e.g. true or "True"; any
                // other value leaves it false without error.
                Boolean.TryParse((data["ResetHeader"]).ToString(), out resetHeader);
            }
            if (resetHeader)
            {
                connector.ResetHeader(innovationsConfig.Secret);
            }

            bool removeHeaderImage = false;
            if (data["RemoveHeaderImage"] != null)
            {
                Boolean.TryParse((data["RemoveHeaderImage"]).ToString(), out removeHeaderImage);
            }
            if (removeHeaderImage)
            {
                connector.ResetHeaderLogo(innovationsConfig.Secret);
            }

            if (data["FooterTemplate"] != null)
            {
                connector.SaveFooter(innovationsConfig.Secret, (string)data["FooterTemplate"]);
            }

            bool resetFooter = false;
            if (data["ResetFooter"] != null)
            {
                Boolean.TryParse((data["ResetFooter"]).ToString(), out resetFooter);
            }
            if (resetFooter)
            {
                connector.ResetFooter(innovationsConfig.Secret);
            }

            bool removeFooterImage = false;
            if (data["RemoveFooterImage"] != null)
            {
                Boolean.TryParse((data["RemoveFooterImage"]).ToString(), out removeFooterImage);
            }
            if (removeFooterImage)
            {
                connector.ResetFooterLogo(innovationsConfig.Secret);
            }

            bool removePrivacyPolicy = false;
            if (data["RemovePrivacyPolicy"] != null)
            {
                Boolean.TryParse((data["RemovePrivacyPolicy"]).ToString(), out removePrivacyPolicy);
            }
            if (removePrivacyPolicy)
            {
                connector.RemovePrivacyPolicy(innovationsConfig.Secret);
            }
        }
    }

    public class ConfigureInnovationsSmtpConfigProcessor : ParameterConsumerProcessor
    {
        protected override string PropertyName
        {
            get { return "ConfigureInnovationsSmtpConfig"; }
        }

        public override string RequiredPrivilege => "ManageConfig";

        protected override void InternalProcess(IDictionary parms, object obj)
        {
            var data = (IDictionary)obj;
            var innovationsConfig = Locator.Resolve<IdeasConfig>();
            var connector = new InnovationsConnector(innovationsConfig.Url);
            // The same Update-before-Reset rule applies to SMTP settings.
            if (data["Update"] != null)
            {
                var entries = (IDictionary)data["Update"];
                var FromName = (string)entries["FromName"];
                // Enabled is unboxed directly, so a missing or non-bool value throws before the
                // connector is called.
                var Enabled = (bool)entries["Enabled"];
                connector.SetSmtpConfig(innovationsConfig.Secret, FromName, Enabled);
            }
            else if (data["Reset"] != null)
            {
                connector.ResetSmtpConfig(innovationsConfig.Secret);
            }
        }
    }
}

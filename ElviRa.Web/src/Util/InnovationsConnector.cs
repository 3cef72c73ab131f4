/*
 * A client for a remote ideas service at a fixed base URL, where each public method maps to one
 * endpoint path and sends the secret as the "activationCode" field. Text calls go through
 * SendMessage as a URL-encoded POST, and the reply is parsed as JSON or returned as the raw
 * string. File calls go through UploadFile as a multipart post whose reply is not read. Callers
 * cast the returned object to bool, string or IDictionary, so a reply of another shape throws an
 * InvalidCastException. The Preview and Url methods only build links without contacting the
 * service, and the proxy variants return app-relative ideaproxy paths.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Net;
using System.Text;
using System.Web;
using ElviRa.Domain.Ideas;
using ElviRa.Utility;
using static ElviRa.Web.Global;

namespace ElviRa.Web.Util {
    public class InnovationsConnector {

        /// <summary>
        /// Member names must match the status text the Test endpoint replies with. Enum.Parse is
        /// case-sensitive here, and any other text throws an ArgumentException.
        /// </summary>
        public enum ActivationStatus {
            Active,
            Inactive,
            InvalidActivationCode,
            CannotActivate
        }
        public enum ActivationResult {
            Success,
            InvalidActivationCode,
            CannotActivate
        }
        public enum SaveHeaderResult {
            Success
        }

        private readonly string _url;

        /// <summary>
        /// Endpoint paths are appended after a "/" separator, so the base URL is expected without a
        /// trailing slash.
        /// </summary>
        public InnovationsConnector(string url) {
            if(string.IsNullOrEmpty(url)) {
                throw new ArgumentNullException("Url is required");
            }

            _url = url;
        }

        /// <summary>
        /// The reply must come back as a string, either as a JSON string value or as raw text,
        /// before it is parsed into an ActivationStatus. For example, "Inactive" maps to
        /// ActivationStatus.Inactive.
        /// </summary>
        public ActivationStatus Test(string secret) {
            var result = (string) SendMessage("v1/Activation/Test", "activationCode", secret);
            return (ActivationStatus)Enum.Parse(typeof(ActivationStatus), result);
        }

        /// <summary>
        /// A disabled config throws before any request is sent. Active and Inactive both pass, and
        /// only CannotActivate and InvalidActivationCode become localized ApplicationExceptions.
        /// </summary>
        public static void AssertTest(IdeasConfig config) {
            if(!config.IsEnabled) {
                throw new ApplicationException(Loc.Resolve("InnovationsTest'NotEnabled"));
            }
        
            var innovationsConnector = new InnovationsConnector(config.Url);
            var result = innovationsConnector.Test(config.Secret);
            if(result == ActivationStatus.CannotActivate) {
                throw new ApplicationException(Loc.Resolve("InnovationsTest'CannotActivate"));
            }
            if(result == ActivationStatus.InvalidActivationCode) {
                throw new ApplicationException(Loc.Resolve("InnovationsTest'InvalidSecretWord"));
            }
        }

        public ActivationResult Activate(string secret) {
            // The status returned by Test is discarded. Its exceptions still propagate, so a
            // communication failure or an unparsable status stops the call before the activation
            // request is sent.
            Test(secret);

            var result = (string) SendMessage("v1/Activation/Activate", "activationCode", secret);
            return (ActivationResult) Enum.Parse(typeof (ActivationResult), result);
        }

        public bool IsHeaderLogoCustom(string secret) {
            return (bool) SendMessage("api/Customization/IsHeaderLogoCustom", "activationCode", secret);
        }

        /// <summary>
        /// The result is always true. Failures surface only as exceptions from SendMessage, and the
        /// same holds for the other methods that return true.
        /// </summary>
        public bool SaveHeader(string secret, string template) {
            SendMessage("api/Customization/SaveHeader", "activationCode", secret, "template", template);
            return true;
        }

        public bool ResetHeader(string secret) {
            SendMessage("api/Customization/ResetHeader", "activationCode", secret);
            return true;
        }


        /// <summary>
        /// This posts to the same SaveHeader endpoint as SaveHeader, but as a multipart form with
        /// the image in a part named "logo".
        /// </summary>
        public void UploadHeaderLogo(string secret, HttpPostedFile file) {
            UploadImage("api/Customization/SaveHeader", file, "activationCode", secret);
        }

        public bool ResetHeaderLogo(string secret) {
            SendMessage("api/Customization/ResetHeaderLogo", "activationCode", secret);
            return true;
        }

        /// <summary>
        /// The URL is built locally with no request. With a base of "B", the result is
        /// "B/v1/Customization/Logo".
        /// </summary>
        public string PreviewHeaderLogoUrl() {
            return _url + "/v1/Customization/Logo";
        }

        public string HeaderTemplate(string secret) {
            return (string) SendMessage("api/Customization/HeaderTemplate", "activationCode", secret);
        }

        public bool IsHeaderTemplateCustom(string secret) {
            return (bool) SendMessage("api/Customization/IsHeaderTemplateCustom", "activationCode", secret);
        }

        public string PreviewHeaderUrl() {
            return _url + "/api/Customization/PreviewHeader";
        }

        /// <summary>
        /// The path goes through the application's ideaproxy.v1 handler, and the action query value
        /// selects the preview.
        /// </summary>
        public string PreviewProxyHeaderUrl() {
            return new V1Url("~/ideaproxy.v1?action=previewheader").ToString();
        }


        public bool IsFooterLogoCustom(string secret) {
            return (bool) SendMessage("api/Customization/IsFooterLogoCustom", "activationCode", secret);
        }

        public bool SaveFooter(string secret, string template) {
            SendMessage("api/Customization/SaveFooter", "activationCode", secret, "template", template);
            return true;
        }

        public bool ResetFooter(string secret) {
            SendMessage("api/Customization/ResetFooter", "activationCode", secret);
            return true;
        }

        public void UploadFooterLogo(string secret, HttpPostedFile file) {
            UploadImage("api/Customization/SaveFooter", file, "activationCode", secret);
        }

        public bool ResetFooterLogo(string secret) {
            SendMessage("api/Customization/ResetFooterLogo", "activationCode", secret);
            return true;
        }

        public string PreviewFooterLogoUrl() {
            return _url + "/v1/Customization/FooterLogo";
        }

        public string FooterTemplate(string secret) {
            return (string) SendMessage("api/Customization/FooterTemplate","activationCode",secret);
        }

        public bool IsFooterTemplateCustom(string secret) {
            return (bool) SendMessage("api/Customization/IsFooterTemplateCustom", "activationCode", secret);
        }

        public string PreviewFooterUrl() {
            return _url + "/api/Customization/PreviewFooter";
        }

        public string PreviewProxyFooterUrl() {
            return new V1Url("~/ideaproxy.v1?action=previewfooter").ToString();
        }

        /// <summary>
        /// The configuration reply must be a dictionary whose "Required" entry is a boolean. True
        /// maps to Required and false maps to NotRequired.
        /// </summary>
        public TermsOfUseStatus GetTermsOfUseStatus(string secret) {
            var response = (IDictionary) SendMessage("api/Customization/GetTermsOfUseConfiguration", "activationCode", secret);

            var isRequired = (bool) response["Required"];

            return !isRequired
                ? TermsOfUseStatus.NotRequired
                : TermsOfUseStatus.Required;
        }

        /// <summary>
        /// NotRequired sends a plain form with Required set to "False" and no file. Any other
        /// status uploads the file as a multipart part named "file" with Required set to "True", so
        /// file must be non-null in that case because UploadFile reads its name and stream.
        /// </summary>
        public void SetTermsOfUseStatus(string secret, TermsOfUseStatus status, HttpPostedFile file) {
            var api = "api/Customization/SaveTermsOfUse";
            if(status == TermsOfUseStatus.NotRequired) {
                SendMessage(api, "Required",
                            bool.FalseString,
                            "activationCode", secret); // Result is ignored
                return;
            }
            UploadFile(api, "file", file, "Required", bool.TrueString, "activationCode", secret);
        }

        /// <summary>
        /// The service's relative "Uri" value is joined to the base URL. For example, base "B" and
        /// Uri "u/t.pdf" give "B/u/t.pdf".
        /// </summary>
        public string TermsOfUseUrl(string secret) {
            var response = (IDictionary) SendMessage("api/Customization/GetTermsOfUseConfiguration", "activationCode", secret);

            var uri = (string)response["Uri"];

            return _url + "/" + uri;
        }

        public string TermsOfUseProxyUrl() {
            return new V1Url("~/ideaproxy.v1?action=termsofuse").ToString();
        }

        public bool IsPrivacyPolicyEnabled(string secret) {
            return (bool) SendMessage("api/Customization/IsPrivacyPolicySet", "activationCode", secret);
        }

        public void UploadPrivacyPolicy(string secret, HttpPostedFile file) {
            UploadFile("api/Customization/SavePrivacyPolicy", "file", file, "activationCode", secret);
        }

        public void RemovePrivacyPolicy(string secret) {
            SendMessage("api/Customization/RemovePrivacyPolicy", "activationCode", secret);
        }

        public string PrivacyPolicyUrl() {
            return _url + "/v1/Customization/PrivacyPolicy";
        }

        public string PrivacyPolicyProxyUrl() {
            return new V1Url("~/ideaproxy.v1?action=privacypolicy").ToString();
        }

        public IDictionary GetConfirmationEmail(string secret)
        {
            return (IDictionary)SendMessage("api/Customization/ConfirmationEmail", "activationCode", secret);
        }

        public void SetConfirmationEmail(string secret, string subject, string top, string bottom)
        {
            // Field names are sent exactly as written here. The service side decides how it
            // matches them.
            SendMessage("api/Customization/SaveConfirmationEmail", "activationCode", secret, "Subject", subject, "Top", top, "Bottom", bottom);
        }

        public void ResetConfirmationEmail(string secret)
        {
            SendMessage("api/Customization/ResetConfirmationEmail", "activationCode", secret);
        }

        public IDictionary GetForgotPasswordEmail(string secret)
        {
            return (IDictionary) SendMessage("api/Customization/ForgotPasswordEmail", "activationCode", secret);
        }

        public void SetForgotPasswordEmail(string secret, string subject, string top, string bottom)
        {
            SendMessage("api/Customization/SaveForgotPasswordEmail", "activationCode", secret, "Subject", subject, "Top", top, "Bottom", bottom);
        }

        public void ResetForgotPasswordEmail(string secret)
        {
            SendMessage("api/Customization/ResetForgotPasswordEmail", "activationCode", secret);
        }

        public IDictionary GetStatusChangeNotificationEmail(string secret) {
            return (IDictionary)SendMessage("api/Customization/StatusChangeNotificationEmail", 
                "activationCode", secret);
        }

        public void SetStatusChangeNotificationEmail(string secret, string subjectText, string followLabelText, 
            string statusChangeLabelText, string optOutLabelText) {
            SendMessage("api/Customization/SaveStatusChangeNotificationEmail",
                "activationCode", secret, "subjectText", subjectText, "followLabelText", followLabelText,
                "statusChangeLabelText", statusChangeLabelText, "optOutLabelText", optOutLabelText);
        }

        public void ResetStatusChangeNotificationEmail(string secret) {
            SendMessage("api/Customization/ResetStatusChangeNotificationEmail", "activationCode", secret);
        }

        public IDictionary GetCommentNotificationEmail(string secret) {
            return (IDictionary)SendMessage("api/Customization/CommentNotificationEmail",
                "activationCode", secret);
        }

        public void SetCommentNotificationEmail(string secret, string subjectText, string followLabelText, 
            string commentLabelText, string optOutLabelText) {
            SendMessage("api/Customization/SaveCommentNotificationEmail",
                "activationCode", secret, "subjectText", subjectText, "followLabelText", followLabelText,
                "commentLabelText", commentLabelText, "optOutLabelText", optOutLabelText);
        }

        public void ResetCommentNotificationEmail(string secret) {
            SendMessage("api/Customization/ResetCommentNotificationEmail", "activationCode", secret);
        }

        public IDictionary GetSmtpConfig(string secret) {
            return (IDictionary)SendMessage("api/Customization/GetSmtpConfig", 
                "activationCode", secret);
        }

        /// <summary>
        /// bool.ToString sends "True" or "False" as the flag's text.
        /// </summary>
        public void SetSmtpConfig(string secret, string fromName, bool enabled) {
            SendMessage("api/Customization/SaveSmtpConfig",
                "activationCode", secret, "FromName", fromName, "EnableEmailNotifications", enabled.ToString());
        }

        public void ResetSmtpConfig(string secret) {
            SendMessage("api/Customization/ResetSmtpConfig", "activationCode", secret);
        }

        public bool GetInitialStatusPending(string secret)
        {
            return (bool) SendMessage("api/Customization/NewIdeasArePending", 
                "activationCode", secret);
        }

        public void SetInitialStatusPending(string secret, bool isPending)
        {
            SendMessage("api/Customization/SaveNewIdeasArePending",
                "activationCode", secret, "arePending", isPending.ToString());
        }

        public IDictionary GetStorageConfig(string secret) {
            var serverResponse = SendMessage("api/Customization/GetStorageConfig", "activationCode", secret);
            // The reply's text form is deserialized with Newtonsoft.Json into a string-keyed
            // dictionary. A blank or whitespace-only reply gives an empty dictionary rather than
            // an error.
            return string.IsNullOrWhiteSpace(serverResponse.ToString()) ? new Dictionary<string,object>() :
                Newtonsoft.Json.JsonConvert.DeserializeObject<Dictionary<string, object>>(serverResponse.ToString());
        }

        /// <summary>
        /// storageConfig is sent as one form field, so the caller passes it already serialized.
        /// </summary>
        public void SaveStorageConfig(string secret, string storageConfig) {
            SendMessage("api/Customization/SaveStorageConfig", "activationCode", secret, "storageConfig", storageConfig);
        }

        /// <summary>
        /// Args are name/value pairs, sent as a URL-encoded POST body. For example
        /// ("activationCode", "x", "template", "y") gives two fields.
        /// </summary>
        private object SendMessage(string api, params string[] args) {
            var url = _url + "/" + api;
            // Field names are compared without case, so two names that differ only in case end up
            // under one key.
            var formFields = new NameValueCollection(StringComparer.OrdinalIgnoreCase);

            // The args alternate name, value, name, value. An odd count throws here before any
            // network call is made.
            if(args.Length % 2 != 0) {
                throw new ArgumentException("Arguments count is invalid");
            }
            for(var i = 0; i < args.Length; i += 2) {
                formFields.Add(args[i], args[i + 1]);
            }

            // UTF-8 is used both to encode the form values and to decode the reply bytes.
            using(var client = new WebClient {Encoding = Encoding.UTF8}) {
                byte[] response;
                string rawResponse;
                try {
                    // Only WebException, which covers network failures and non-success HTTP
                    // replies, is wrapped in IdeasCommunicationException. Any other exception
                    // propagates unchanged.
                    response = client.UploadValues(url, "POST", formFields);
                } catch(WebException we) {
                    throw new IdeasCommunicationException(we);
                }
                // The reply bytes are decoded with the client's UTF-8 encoding before parsing.
                rawResponse = client.Encoding.GetString(response);

                // A reply that is not valid JSON comes back as the raw text, so string-returning
                // callers work either way. Callers that cast to bool or IDictionary need a JSON
                // reply.
                try { 
                    return Json.Default.Parse(rawResponse); 
                } catch(Exception) { 
                    return rawResponse; 
                }
            }
        }

        /// <summary>
        /// Every image upload uses the multipart part name "logo", which the service must expect.
        /// </summary>
        private void UploadImage(string api, HttpPostedFile file, params string[] args) {
            UploadFile(api, "logo", file, args);
        }

        /// <summary>
        /// The name/value fields are added first and the file part last, then the form is posted.
        /// The reply is not read, and exceptions from Post are not wrapped in
        /// IdeasCommunicationException here.
        /// </summary>
        private void UploadFile(string api, string name, HttpPostedFile file, params string[] args) {
            var post = new HttpMultipartPost(_url + "/" + api);

            if(args.Length % 2 != 0) {
                throw new ArgumentException("Arguments count is invalid");
            }
            for(var i = 0; i < args.Length; i += 2) {
                post.AddField(args[i], args[i + 1]);
            }

            // The file is streamed from the uploaded request with its own name and content type.
            post.AddStream(name, file.FileName, file.InputStream, file.ContentType);

            post.Post();
        }
    }
}

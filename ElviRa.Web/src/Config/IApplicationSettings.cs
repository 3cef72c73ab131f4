/*
 * Returns application settings from methods as strings, from the doctype, connection string and
 * edition to several URLs and a secret instance id.
 */
namespace ElviRa.Web.Config;

public interface IApplicationSettings
{
    string  Doctype();
    string ConnectionString();
    string Edition();
    string Methodology();
    string RegistrationUrl();
    string RenewalInfoUrl();
    string ElviRaContactUrl();
    string AttachmentUrl();
    string SecretInstanceId();
}

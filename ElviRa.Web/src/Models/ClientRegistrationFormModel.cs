/*
 * Binds a client registration form with snake_case fields: name, public application token, client
 * type, API key, redirect URI, description and a public flag.
 */
namespace ElviRa.Web.Models
{
    public class ClientRegistrationFormModel
    {
        public string client_name { get; set; }
        public string public_application_oidtoken { get; set; }
        public string client_type { get; set; }
        public string client_apikey { get; set; }
        public string redirect_uri { get; set; }
        public string description { get; set; }
        public bool ispublic { get; set; }
    }
}

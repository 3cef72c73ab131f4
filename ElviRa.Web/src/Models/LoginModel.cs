/*
 * Holds the login form's fields and options, and separately an identity with its raw form for
 * single sign-on errors.
 */
namespace ElviRa.Web.Models {
    public class LoginModel {
        public string Username { get; set; }

        public string Password { get; set; }

        public bool RememberMe { get; set; }

        public string Destination { get; set; }

        public bool ShowResetLink { get; set; }
    }

    public class SSOErrorModel {
        public string Identity { get; set; }
        public string RawIdentity { get; set; }
    }
}

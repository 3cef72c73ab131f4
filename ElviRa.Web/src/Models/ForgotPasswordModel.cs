/*
 * Holds a forgot-password form's email and a show-message flag.
 */
namespace ElviRa.Web.Models {
    public class ForgotPasswordModel {

        public string Email { get; set; }

        public bool ShowMessage { get; set; }
    }
}

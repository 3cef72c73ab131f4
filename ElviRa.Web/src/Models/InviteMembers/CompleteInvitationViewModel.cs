/*
 * Form models for completing an invitation, checked through data-annotation attributes whose
 * messages are localization keys. The abstract base holds the shared fields and avatar rules. Each
 * subclass turns the posted form into a CompleteInvitationCommand.
 */
using System.ComponentModel.DataAnnotations;
using System.Web;
using ElviRa.Web.DomainServices;
using ElviRa.Web.Framework;

namespace ElviRa.Web.Models.InviteMembers 
{
    public abstract class CompleteInvitationViewModel {

        [Required]
        public string InvitationToken { get; set; }
        [Required(ErrorMessage = "InviteMember'Name'Required")]
        public string Name { get; set; }
        [Required(ErrorMessage = "InviteMember'Nickname'Required")]
        public string Nickname { get; set; }
        [Required(ErrorMessage = "InviteMember'Username'Required")]
        public string Username { get; set; }
        public string PhoneNumber { get; set; }

        /// <summary>
        /// Only PNG and JPEG content types are accepted, and the file must be under 2097152 bytes
        /// (2 MiB). Avatar is not copied by either ToCommand, so it is handled apart from the
        /// command.
        /// </summary>
        [FileMustBeOfType("image/png", "image/x-png", "image/jpeg", "image/pjpeg", ErrorMessage = "Violation'Avatar'InvalidFileType")]
        [FileMustBeLessThan(2097152, ErrorMessage = "Violation'Avatar'FileTooBig")]
        public HttpPostedFileBase Avatar { get; set; }
        public abstract CompleteInvitationCommand ToCommand();
    }

    public class CompleteDelegatedInvitiationViewModel : CompleteInvitationViewModel
    {
        /// <summary>
        /// Maps the shared fields only. This variant collects no password.
        /// </summary>
        public override CompleteInvitationCommand ToCommand()
        {
            return new CompleteInvitationCommand
            {
                InvitationToken = InvitationToken,
                Username = Username,
                Name = Name,
                Nickname = Nickname,
                PhoneNumber = PhoneNumber
            };
        }
    }

    /// <summary>
    /// The class-level rule compares Password and ConfirmPassword. ConfirmPassword itself has no
    /// Required attribute and is not passed to the command.
    /// </summary>
    [PropertiesMustMatch("Password", "ConfirmPassword", ErrorMessage = "Violation'PasswordReset'PasswordMatch")]
    public class CompleteBasicInvitiationViewModel : CompleteInvitationViewModel
    {
        [Required(ErrorMessage = "InviteMember'Password'Required")]
        public string Password { get; set; }

        public string ConfirmPassword { get; set; }

        /// <summary>
        /// Same mapping as the delegated variant, plus Password.
        /// </summary>
        public override CompleteInvitationCommand ToCommand()
        {
            return new CompleteInvitationCommand
            {
                InvitationToken = InvitationToken,
                Username = Username,
                Password = Password,
                Name = Name,
                Nickname = Nickname,
                PhoneNumber = PhoneNumber
            };
        }
    }
}

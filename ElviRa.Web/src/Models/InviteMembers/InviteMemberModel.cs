namespace ElviRa.Web.Models.InviteMembers
{
    /// <summary>
    /// Model for invite member ViewModel
    /// </summary>
    public class InviteMemberModel
    {
        /// <summary>
        /// Raw address input as typed.
        /// </summary>
        public string Addresses { get; set; }
        /// <summary>
        /// Project OID token
        /// </summary>
        public string Project { get; set; }
        /// <summary>
        /// Role OID token
        /// </summary>
        public string Role { get; set; }
    }
}

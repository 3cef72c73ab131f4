/*
 * Carries the landing page's member details and initial project and sprint setup between the form
 * and the domain. ToMemberAsset writes the member fields onto a Member asset. The project,
 * schedule and sprint values are only carried here.
 */
using ElviRa.Utility.Extensions;

namespace ElviRa.Web.Models.LandingPage
{
    public class LandingPageViewModel
    {
        public Oid MemberOid { get; set; }
        public string MemberUsername { get; set; }
        public string MemberPassword { get; set; }
        public string MemberPasswordConfirmation { get; set; }
        public string MemberDisplayName { get; set; }
        public string MemberNickName { get; set; }
        public string MemberEmail { get; set; }
        public string MemberPhoneNumber { get; set; }
        public string MemberAvatarOid { get; set; }
        public string RootProjectOid { get; set; }
        public string ScheduleOid { get; set; }
        public bool EffortTrackingEnabled { get; set; }
        public bool SafeAgile { get; set; }
        public string ProjectName { get; set; }
        public string ProjectStartDate { get; set; }
        public Duration SprintLength { get; set; }
        public Duration SprintGap { get; set; }
        public string SprintName { get; set; }
        public string SprintStartDate { get; set; }
        public bool SimpleSetup { get; set; }
        public bool MustFullyCompleteLandingPage { get; set; }
        public bool DisableFirstStep { get; set; }

        /// <summary>
        /// Name, Nickname, Password, Username and Avatar are written only when non-blank, so blank
        /// input keeps the asset's existing value. MemberPasswordConfirmation is never written.
        /// </summary>
        public void ToMemberAsset(Asset member)
        {
            if (!string.IsNullOrWhiteSpace(MemberDisplayName))
            {
                member.SetAttributeValue("Name", MemberDisplayName);
            }

            if (!string.IsNullOrWhiteSpace(MemberNickName))
            {
                member.SetAttributeValue("Nickname", MemberNickName);
            }

            // Email and Phone are written unconditionally, so a null or blank value overwrites
            // whatever the asset held.
            member.SetAttributeValue("Email", MemberEmail);
            member.SetAttributeValue("Phone", MemberPhoneNumber);

            if (!string.IsNullOrWhiteSpace(MemberPassword))
            {
                member.SetAttributeValue("Password", MemberPassword);
            }

            if (!string.IsNullOrWhiteSpace(MemberUsername))
            {
                member.SetAttributeValue("Username", MemberUsername);
            }

            if (!string.IsNullOrWhiteSpace(MemberAvatarOid))
            {
                member.SetAttributeValue("Avatar", MemberAvatarOid);
            }
        }
    }
}

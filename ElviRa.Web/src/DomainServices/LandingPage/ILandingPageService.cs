/*
 * Backs the landing page. It reads the view model for project or team pages, creates or updates a
 * project from it and returns the project's oid, and records the contact and completion state.
 */
namespace ElviRa.Web.DomainServices.LandingPage {
    using ElviRa.Web.Models.LandingPage;
    
    public interface ILandingPageService {

        LandingPageViewModel GetDataForLandingPage();

        Oid CreateOrUpdateProject(LandingPageViewModel model);

        void MarkLandingPageProcessorAsSuccessful();

        void SaveAdministrativeContactEmail(string displayName, string email);

        LandingPageViewModel GetDataForTeamLandingPage();

        void ApplySafeTerminology();
    }
}

/*
 * Reads the banner message as a DTO, creates or updates it, and returns its details as a view
 * model.
 */
using ElviRa.Web.Models;

namespace ElviRa.Web.DomainServices;

public interface IBannerMessageService
{
    BannerMessageDto GetBannerMessage();
    void CreateOrUpdateBannerMessage(BannerMessageDto bannerMessage);
    BannerMessageViewModel GetBannerMessageDetails();
}

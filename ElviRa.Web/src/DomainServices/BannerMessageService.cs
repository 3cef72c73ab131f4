/*
 * Keeps a single global banner message in the config repository, using ConfigKey for both key
 * arguments on read and write. It also builds the model the banner editor needs: the current
 * message, its resolved labels and the URL that saves changes.
 */
using System;
using System.Linq;
using ElviRa.DocumentStorage;
using ElviRa.Web.Helpers;
using ElviRa.Web.Models;
using ElviRa.Web.Util;

namespace ElviRa.Web.DomainServices {
    public class BannerMessageService : IBannerMessageService {
        private const string ConfigKey = "BannerMessage";
        private readonly IConfigRepository _configRepository;
        private readonly ILocalizer _localizer;
        private readonly IUrlHelper _urlHelper;

        public BannerMessageService(IConfigRepository configRepository, ILocalizer localizer, IUrlHelper urlHelper) {
            _configRepository = configRepository;
            _localizer = localizer;
            _urlHelper = urlHelper;
        }

        public BannerMessageDto GetBannerMessage() {
            // When nothing is stored yet, an empty BannerMessageDto is returned instead of null.
            return _configRepository.RetrieveGlobal<BannerMessageDto>(ConfigKey, ConfigKey) ?? new BannerMessageDto();
        }

        public void CreateOrUpdateBannerMessage(BannerMessageDto bannerMessage) {
            // The null-conditional makes a null DTO fail here with ArgumentException, just like an
            // empty or whitespace-only message.
            if(string.IsNullOrWhiteSpace(bannerMessage?.Message)) {
                throw new ArgumentException(_localizer.Resolve("Exception'BannerMessage'Empty"), nameof(bannerMessage));
            }

            // Every save assigns a fresh Guid and replaces any previous Id, so an edited message
            // never keeps its old one.
            bannerMessage.Id = Guid.NewGuid();

            _configRepository.StoreGlobal(ConfigKey, ConfigKey, bannerMessage);
        }

        public BannerMessageViewModel GetBannerMessageDetails() {
            // Each label key maps to its resolved text and stays keyed by the key itself; the save
            // URL names this method as the action and ConfigKey as the controller.
            return new BannerMessageViewModel() {
                BannerMessage = GetBannerMessage(),
                LocalizedValues = new LocalizationModel() {
                    name = "bannerMessage",
                    localizations = new[] {
                        LabelKeys.BannerEnableField,
                        LabelKeys.BannerMessageField,
                        LabelKeys.BannerMessageLimitedTextLength,
                        ExceptionKeys.BannerMessageEmpty,
                        LabelKeys.BannerMessageMarkdownSupport,
                        ButtonKeys.Preview,
                        ButtonKeys.Save,
                        CommonKeys.SaveChanges,
                        LabelKeys.BannerDescription
                    }.ToDictionary(k => k, k => _localizer.Resolve(k))
                },
                Urls = new System.Collections.Generic.Dictionary<string, string> { { "createOrUpdateBannerMessageUrl", _urlHelper.Action(nameof(CreateOrUpdateBannerMessage), ConfigKey) } }
            };
        }
    }
}

/*
 * Carries a banner message with its id, text and enabled flag, together with localized values and
 * a map of URLs for the view.
 */
using System;
using System.Collections.Generic;

namespace ElviRa.Web.Models
{
    public class BannerMessageDto
    {
        public Guid Id { get; set; }

        /// <summary>
        /// Defaults to an empty string, so a new DTO has no null Message until one is assigned.
        /// </summary>
        public string Message { get; set; } = string.Empty;

        public bool IsEnabled { get; set; }
    }

    public class BannerMessageViewModel
    {
        public BannerMessageDto BannerMessage { get; set; }
        public LocalizationModel LocalizedValues { get; set; }

        public Dictionary<string, string> Urls { get; set; }
    }
}

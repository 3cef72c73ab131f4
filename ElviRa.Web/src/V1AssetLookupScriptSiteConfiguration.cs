/*
 * Sets up the client asset lookup. It depends on the Backbone wrapper and injects localized lookup
 * text. It also registers one call to V1.AssetLookup.Configure, with a dictionary describing the
 * logged-in member and the image and avatar URLs. The configuration dictionary is passed as a
 * method group, so it is built through a delegate rather than at registration.
 */
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using ElviRa.Web.Controllers;
using ElviRa.Web.DomainServices;
using ElviRa.Web.Helpers;
using ElviRa.Web.Models;
using ElviRa.Web.Util;

namespace ElviRa.Web
{
    public class V1AssetLookupScriptSiteConfiguration : IScriptSiteConfiguration
    {
        private readonly ILocalizer _localizer;
        private readonly IUrlResolver _urlResolver;
        private readonly IUrlHelper _urlHelper;
        private readonly IMemberService _memberService;
        private readonly IAssetIconService _iconService;

        public V1AssetLookupScriptSiteConfiguration(ILocalizer localizer, IUrlResolver urlResolver, IUrlHelper urlHelper, IMemberService memberService, IAssetIconService iconService)
        {
            _localizer = localizer;
            _memberService = memberService;
            _iconService = iconService;
            _urlResolver = urlResolver;
            _urlHelper = urlHelper;
        }

        /// <summary>
        /// Tokens for the lookup's headers, option texts and unassigned/any descriptions, resolved
        /// through the injected localizer.
        /// </summary>
        private static readonly IEnumerable<string> ApplicableLocalizations = new[]
        {
            "Owner'Options'Unassigned'Description",
            "Owner'Headers'Teammates",
            "Owner'Teammates'Tooltip",
            "AssetLookup'Headers'Quicklist",
            "AssetLookup'Headers'Results",
            "AssetLookup'Headers'Selected",
            "AssetLookup'Options'NoResults",
            "AssetLookup'Options'Quicklist'Instructions",
            "AssetLookup'Options'Searching",
            "AssetLookup'Unassigned'Details'Member",
            "AssetLookup'Unassigned'Details'Epic",
            "AssetLookup'Any'Details'Member",
            "AssetLookup'Any'Details",
            "AssetLookup'Options'Context'DefaultName'Member",
            "AssetLookup'Options'Context'DefaultDetails'Member",
            "Unassigned"
        };

        public void Configure(IScriptSite scriptSite)
        {
            scriptSite.Uses("V1.Backbone");
            this.ApplyLocalizations(scriptSite, _localizer, ApplicableLocalizations);
            // Keyed "V1.AssetLookup.Configure", so the call is registered once however many
            // lookups share the site.
            scriptSite.RegisterOneTimeScript("V1.AssetLookup.Configure", "V1.AssetLookup.Configure(#)", BuildAssetLookupConfiguration);
        }


        private IDictionary BuildAssetLookupConfiguration()
        {
            // The member's oid, display name and avatar token fill the "my" entries below.
            var member = _memberService.CurrentlyLoggedIn();
            // ListDictionary keeps insertion order and suits a handful of entries.
            var configuration = new ListDictionary();
            configuration["imageBaseUrl"] = _urlResolver.MvcAction("Show", "Image");
            // The default avatar URL is the avatar URL for the null Oid's token.
            configuration["defaultAvatarUrl"] = _urlHelper.Avatar(Oid.Null.Token);
            configuration["myOid"] = member.Oid.Token;
            configuration["myName"] = member.DisplayName;
            configuration["myAvatarOid"] = member.Avatar.Token;
            return configuration;
        }
    }
}

/*
 * Describes a linkable asset for views and JSON, built from an asset, an identifier or a raw
 * token. Detail and hover links come from Resolver using the stored token, while image URLs and
 * icon markup are resolved through the service locator on every read. The search-result properties
 * use an assigned SearchHelper to trim, encode and highlight the text, and ClassName assembles CSS
 * classes from the type and the closed and deleted flags.
 */
namespace ElviRa.Web.Models.UI
{
	using System;
	using System.Web;
	using Controllers;
	using DomainServices;
	using Helpers;
	using Newtonsoft.Json;
	using ElviRa.ServiceLocator;
	using ElviRa.Web.Util;

	public class AssetLink : SmartViewModel
	{
		private readonly string _oidToken;

		public AssetLink(IAsset asset) : this(asset.Oid) { }

		public AssetLink(Oid oid)
		{
			_oidToken = oid.Token;
			// AssetType is set only from a non-null identifier; the string constructor leaves it
			// null.
			if(!oid.IsNull)
			{
				AssetType = oid.AssetType.Token;
			}
		}

		public AssetLink(string oidToken)
		{
			_oidToken = oidToken;
		}

		public string Description { get; set; }

		[JsonProperty("token")]
		public string OidToken
		{
			get { return _oidToken; }
		}

		[JsonProperty("title")]
		public string Value { get; set; }

		public string Number { get; set; }

		[JsonIgnore]
		public string Text
		{
			// Example: Number "S-01" and Value "Login" give "S-01 Login"; a null Number gives "
			// Login" with a leading space.
			get { return Number + " " + Value; }
		}

		[JsonProperty("href")]
		public virtual string Link
		{
			get { return Resolver.DetailPath(_oidToken); }
		}

		public string HoverRef
		{
			get { return Resolver.HoverPath(_oidToken); }
		}

		public string AssetType { get; set; }

		public bool IsClosed { get; set; }
		public bool IsDeleted { get; set; }

		public string ImageOid { get; set; }
		public string IconColorName { get; set; }

		public Byte AssetState { get; set; }

		public AssetState AssetStateCategory { get; set; }

		[JsonIgnore]
		public string ImgSrc
		{
			get
			{
				var urlHelper = Locator.Resolve<IUrlHelper>();

				// Members get an avatar URL; every other type gets a mascot URL.
				return AssetType == "Member" ? urlHelper.Avatar(ImageOid) : urlHelper.Mascot(ImageOid);
			}
		}

		public bool IsTemplate
		{
			get { return AssetState == (byte)ElviRa.AssetState.Template; }
		}

		[JsonIgnore]
		public string AssetIconMarkup
		{
			get
			{
				var assetIconService = Locator.Resolve<IAssetIconService>();
				return assetIconService.GetAssetIconMarkup(AssetType, AssetStateCategory, IconColorName, Text);
			}
		}

		[JsonIgnore]
		public string CleanDescription
		{
			get
			{
				bool hasDescription = !string.IsNullOrEmpty(Description);
				// Null or empty descriptions are returned unchanged.
				if (!hasDescription)	return Description;

				var strippedHtml = RichTextCleaner.StripHtml(Description);
				// HTML is stripped first, then the remaining text is HTML-encoded so it renders as
				// plain text.
				return HttpUtility.HtmlEncode(strippedHtml);
			}
		}

		public SearchHelper SearchHelper { get; set; }

		[JsonIgnore]
		public string ResultName
		{
			get
			{
				// Encodes before highlighting, so markup added by HighlightSearchTerms is not
				// itself encoded; SearchHelper must be set before this is read.
				string result = HttpUtility.HtmlEncode(SearchHelper.GetFirstTenWords(Text));
				return SearchHelper.HighlightSearchTerms(result);
			}
		}

		[JsonIgnore]
		public string ResultDescription
		{
			get
			{
				if (!String.IsNullOrEmpty(CleanDescription))
				{
					return SearchHelper.HighlightSearchTerms(SearchHelper.SummarizeDescription(CleanDescription));
				}
				return null;
			}
		}

		[JsonIgnore]
		private bool RequiresOpeningInNewTab
		{
			get { return AssetType == "TeamRoom" || AssetType == "PlanningRoom" || AssetType == "Conversation"; }
		}

		[JsonIgnore]
		private string OpenClassname { get { return RequiresOpeningInNewTab ? "advanced-search-link" : "open-by-name"; } }

		[JsonIgnore]
		public string ClassName
		{
			get
			{
				// Example: a closed Defect gives "quick-search-result flex relative p-2 pl-8
				// Defect open-by-name closed " with a trailing space, because the deleted slot is
				// empty.
				return "quick-search-result flex relative p-2 pl-8 " + AssetType + " " + OpenClassname + " " + (IsClosed ? "closed" : "") + " " + (IsDeleted ? "deleted" : "");
			}
		}
	}
}

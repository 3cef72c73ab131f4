/*
 * Base models for asset summary pages. SummaryViewModel holds the fields the pages share plus
 * virtual flags whose getters return false and whose setters discard values, so a subclass turns a
 * flag on by overriding it, often with an AttributeDefinition so the value is fetched.
 * BaseIdeaSummaryViewModel, BasicSummaryViewModel and BaseAssetSummaryViewModel supply the
 * subheading, page title and icon, differing mainly in whether they pass the asset state and
 * colour to IAssetIconService. Derived values such as IsEditable and HasSidePanel read these
 * flags, so an override changes them too.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Newtonsoft.Json;
using ElviRa.Retrieval;
using ElviRa.ServiceLocator;
using ElviRa.Web.DomainServices;
using ElviRa.Web.Models.UI;
using ElviRa.Web.Models.Visibility;
using ElviRa.Web.Persistence;
using ElviRa.Web.Persistence.ColumnMapping;
using ColumnAttribute = ElviRa.Web.Persistence.ColumnMapping.ColumnAttribute;
using ElviRa.Web.Visibility;

namespace ElviRa.Web.Models.Details {

	public abstract class SummaryViewModel : SmartViewModel {
		
		/// <summary>
		/// "Logo" section on the top of summary page
		/// </summary>
		public abstract string Subheading { get; }

		/// <summary>
		/// Displayed in the browser window tab
		/// </summary>
		public abstract string PageTitle { get; }

		/// <summary>
		/// This is used to build the Icon for the respective asset. (Used in the Logo section)
		/// </summary>
		public abstract string GetIconMarkup();

        public virtual string ColorName { get; set; }

		/// <summary>
		/// Should we rebuild model's data upon it's initializition
		/// </summary>
		public virtual bool AutoLoadRelations {
			// The getter is fixed at false and the setter ignores its value, so assigning true has
			// no effect unless a subclass overrides the property; IsClosed, IsDeleted and
			// IsUndeletable work the same way.
			get { return false; }
			set { }
		}

        public virtual bool IsClosed {
			get { return false; }
            set { }
		}

	    public virtual bool IsDeleted {
			get { return false; }
			set { }
		}

		public virtual AssetState AssetState { get; set; }

		/// <summary>
		/// Getter-only and never set here, so it stays false unless overridden, as
		/// BaseAssetSummaryViewModel does from AssetState.
		/// </summary>
		public virtual bool IsTemplate { get; }

		public virtual bool IsUndeletable { get { return false; } set { } }

        /// <summary>
        /// textarea editable
        /// </summary>
        public IEnumerable NonRichCustomFields { get; set; }

        /// <summary>
        /// wswyg editor
        /// </summary>
        public IEnumerable<RichTextFieldViewModel> RichCustomFields { get; set; }

		public IEnumerable<FieldOrderGroup> CustomFields { get; set; }

		[MappedBy(typeof(AmbitMappingDataSource))]
		public Ambit Ambit { get; set; }

		/// <summary>
		/// Decoded value of OidToken
		/// </summary>
		[JsonIgnore]
		[Oid]
		public Oid Oid { get; set; }
		
        /// <summary>
        /// Derived from Oid rather than from Moment, so the null Moment of idea pages does not
        /// change it.
        /// </summary>
        public bool IsHistorical { get { return Oid.HasMoment; } }

		[AssetTypeToken]
		public string AssetName { get; set; }

		[Oid]
		public string OidToken { get; set; }

		[AttributeDefinition()]
		public virtual string Moment { get; set; }

		[AttributeDefinition()]
        public bool IsReadOnly { get; set; }

		[Column]
		public TextAssetLinkFieldViewModel Title { get; set; }

		[Column]
		public TextFieldViewModel CreateDate { get; set; }

	    /// <summary>
	    /// Turns the asset type token in AssetName into the name used in routes, which
	    /// SaveOpenTabUri and ActionMenuKey build on.
	    /// </summary>
	    public string AssetTypeForRouting {
			get { return AssetNamingService.AssetNameFrom(AssetName); }
		}

	    /// <summary>
        /// Friendly asset's name like "Defect", "Iteration" etc.
        /// </summary>
		public virtual string AssetTypeFriendlyName { get { return AssetName; } }

	    public virtual string ActionMenuKey { get { return AssetTypeForRouting; } }

		public virtual bool IsAssetTypeMentionable { get { return true; } }

        public virtual bool IsLinkCapable { get { return true; } }

		public virtual bool DisplayActivityStreamTab { get { return false; } }

	    /// <summary>
        /// This is to determine whether Activity Stream Tab should be opened by default or not (overriding user's setting)
		/// </summary>
	    public bool ActivityStreamHasActivity { get; set; }

	    /// <summary>
	    /// True if either mentions or the activity stream tab are shown; with the base defaults
	    /// (true, false) it is true.
	    /// </summary>
	    public bool HasSidePanel {
			get { return IsAssetTypeMentionable || DisplayActivityStreamTab; }
		}

		public string OpenTab { get; set; }

		public bool IsRichTextFirst { get; set; }

		public bool IsColumns { get; set; }

        public bool IsDescriptionExpanded { get; set; }

	    public int LeftColumnWidth { get; set; }

	    /// <summary>
	    /// Builds the URL of the SaveOpenTab action under the controller named by
	    /// AssetTypeForRouting.
	    /// </summary>
	    public string SaveOpenTabUri {
            get { return UrlHelper.Action("SaveOpenTab", AssetTypeForRouting); }
		}

	    /// <summary>
	    /// Deleted assets are not editable by default; BaseAssetSummaryViewModel also blocks
	    /// templates.
	    /// </summary>
	    public virtual bool IsEditable {
			get { return !IsDeleted; }
		}

		public  IEnumerable<string> GlobalAssetTypes {
			get { return AssetTypeCatalog.GlobalAssetTypeTokens; }
		}

		public IEnumerable<string> GlobalAssetTypesForRouting {
			// Same tokens as GlobalAssetTypes, each passed through
			// AssetNamingService.AssetNameFrom, in the same order.
			get { return AssetTypeCatalog.GlobalAssetTypeTokens.Select(AssetNamingService.AssetNameFrom); }
		}

		public List<string> PinnedFields { get; set; }
	}

	public abstract class BaseIdeaSummaryViewModel : SummaryViewModel {

		public override string Subheading {
			// Idea pages show the title as the subheading, so Title must be loaded before this is
			// read.
			get { return Title.Text; }
		}

		public override string PageTitle {
			// Title text followed by the localized PageTitleSuffix, joined by one space; the other
			// two bases build it the same way.
			get { return string.Format("{0} {1}", Title.Text, Localize("PageTitleSuffix")); }
		}

		/// <summary>
		/// Always null and ignores any value set, so idea pages never report a moment of their own.
		/// </summary>
		public override string Moment {
			get { return null; }
			set { }
		}

	    /// <summary>
	    /// Passes null for both state and colour, so the idea icon varies by neither.
	    /// </summary>
	    public override string GetIconMarkup() {
	        var assetIconService = Locator.Resolve<IAssetIconService>();
            return assetIconService.GetAssetIconMarkup(AssetName, null, null, AssetTypeFriendlyName);
	    }
	}

	public abstract class BasicSummaryViewModel : SummaryViewModel {
	    public override string Subheading {
            get { return String.Empty; }
	    }

		public override string PageTitle {
			get { return string.Format("{0} {1}", Title.Text, Localize("PageTitleSuffix")); }
		}

		/// <summary>
		/// Unlike the base auto-property, this one carries an AttributeDefinition for AssetState,
		/// so the state is fetched and passed to the icon.
		/// </summary>
		[AttributeDefinition("AssetState")]
		public override AssetState AssetState { get; set; }

	    /// <summary>
	    /// Passes the asset state but no colour.
	    /// </summary>
	    public override string GetIconMarkup() {
	        var assetIconService = Locator.Resolve<IAssetIconService>();
            return assetIconService.GetAssetIconMarkup(AssetName, this.AssetState, null, AssetTypeFriendlyName);
	    }
	}

	public abstract class BaseAssetSummaryViewModel : SummaryViewModel {

		[Column]
		public AssetLinkFieldViewModel CreatedBy { get; set; }

		[Column]
		public TextFieldViewModel ChangeDate { get; set; }

		[Column]
		public AssetLinkFieldViewModel ChangedBy { get; set; }

		[Column]
		public TextFieldViewModel ClosedDate { get; set; }

		[Column]
		public AssetLinkFieldViewModel ClosedBy { get; set; }

		[Column]
		public virtual RichTextFieldViewModel Description { get; set; }

		/// <summary>
		/// IsClosed is read from the IsInactive attribute; the base version always returned false.
		/// </summary>
		[AttributeDefinition("IsInactive")]
		public override bool IsClosed { get; set; }

		[AttributeDefinition()]
		public override bool IsUndeletable { get; set; }

		[AttributeDefinition()]
		public override bool IsDeleted { get; set; }

	    public override string Subheading {
            get { return String.Empty; }
	    }

		public override string PageTitle {
			get { return string.Format("{0} {1}", Title.Text, Localize("PageTitleSuffix")); }
		}

		[AttributeDefinition("AssetState")]
		public override AssetState AssetState { get; set; }

		public override bool IsTemplate {
			get { return AssetState == AssetState.Template; }
		}

		/// <summary>
		/// Editable only when neither a template nor deleted, e.g. a deleted asset that is not a
		/// template is still not editable.
		/// </summary>
		public override bool IsEditable {
			get { return !IsTemplate && base.IsEditable; }
		}

	    /// <summary>
	    /// The only one of the three icon calls that also passes ColorName.
	    /// </summary>
	    public override string GetIconMarkup() {
	        var assetIconService = Locator.Resolve<IAssetIconService>();
            return assetIconService.GetAssetIconMarkup(AssetName, this.AssetState, ColorName, AssetTypeFriendlyName);
	    }
    }

}

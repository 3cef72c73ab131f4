/*
 * Renders an attachment column in an asset grid. In add mode the cell mounts a client-side
 * single-file upload component through a one-time script. In any other mode it shows a download
 * link labelled with the attachment's filename. The filename comes from a separate retrieval
 * against the services front end for the asset's oid, not from the row's loaded attributes, and
 * the string value, the export value and the download cell each fetch it this way. The constructor
 * takes the title from the profile's "Title" entry.
 */
using System;
using System.Collections.Generic;
using System.Web;
using ElviRa.Model;
using ElviRa.Profile;
using ElviRa.ServiceLocator;
using ElviRa.Web.Controls;
using ElviRa.Web.Infrastructure;
using ElviRa.Web.Services;
using ElviRa.Web.Tools;
using ElviRa.Web.Util;

namespace ElviRa.Web {
	public class AttachmentColumn : CustomColumnTerm {

		private IScriptSite _scriptSite;

		public override bool IsEditable => false;

		public override bool IsExportable => true;

		public override string GetStringValue(CellArguments args) {
			return GetFilename(args.Asset);
		}

		public override object GetExportValue(CellArguments args) {
			return GetFilename(args.Asset);
		}

		public override Justification Justification => Justification.Center;

		public AttachmentColumn(IProfile config)
			: base(config, "TargetType") 
		{
			Title = Config["Title"].Value;
			_scriptSite = ServiceLocator.Locator.Resolve<IScriptSite>();
		}

		/// <summary>
		/// Read once from the "UnsafeAttachmentContentTypes" setting by splitting on commas, and
		/// matched case-insensitively; the set is passed to the upload script unchanged.
		/// </summary>
		private static readonly ISet<string> UnsafeTypes = new HashSet<string>(
			Utility.Configuration.GetString("UnsafeAttachmentContentTypes", "").Split(','),
			StringComparer.OrdinalIgnoreCase);

		public override V1ControlRenderer GetCellContents(CellArguments args) {
			var container = new V1Container();

			if (args.ControlMode == ControlMode.Add){
				// The key combines the column's config name and the asset's oid token (for example
				// "%Attach%" followed by the token), so each column/asset pair registers its
				// uploader script under its own key.
				var guid = "%" + Config.Name + "%" + args.Asset.Oid.Token;

				var uploaderDiv = new V1Div();
				container.AddControl(uploaderDiv);

				
				// The # placeholders are filled in order: the byte limit divided by 1048576 to
				// give megabytes (10485760 bytes gives 10), the id of the div the uploader mounts
				// into, and the unsafe content types.
				args.ScriptSite.RegisterOneTimeScript(guid, "V1Next.Components.FileUpload({" +
					"maxFiles: 1, " +
					"maxSize:#, " +
					"mountElement: document.getElementById(#), " +
					"onChangeHandler: function(files){ V1Next.Gadgets.AttachmentHandler.OnChange(files, #) }});",
					Global.MaxUploadBytes / 1048576, uploaderDiv.ID, UnsafeTypes);
			}
			else {	//Downloader
				var download = new V1Image(Global.Skin.ResolveImage("svg/download.svg"));
				var filename = GetFilename(args.Asset);
				// The link URL is built from the asset oid plus the filename, and the link opens
				// in a new browser tab.
				var downloadLink = new V1Link {
					Title = "Download",
					Href = new V1Url(AttachmentHandler.GetURLForAsset(args.Asset.Oid, filename)).ToString(),
					Target = "_blank"
				};
				downloadLink.AddControl(filename, new V1Container(), download);
				container.AddControl(downloadLink);
			}
			return container;
		}

		/// <summary>
		/// Each call performs its own retrieval of "Attachment.Filename" for the asset, so a grid
		/// with many rows makes one request per row for each value it needs.
		/// </summary>
		private string GetFilename(Asset a) {
			var attribute = Meta.GetAttributeDefinition("Attachment.Filename");
			var selection = new AttributeSelection();
			selection.Add(attribute);
			var fresh = Global.ServicesFrontEnd.Retrieve(a.Oid, selection);
			return (string) fresh.GetAttribute(attribute).Value;
		}
	}
}

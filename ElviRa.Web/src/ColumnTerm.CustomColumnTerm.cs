/*
 * Serves as the base for column terms built from a profile node: the name and token are the node's
 * name prefixed with "%", export is off, Evaluate accepts every asset by default, and no attribute
 * is returned.
 */
namespace ElviRa.Web {
	using System;
	using System.Collections;
	using System.Collections.Specialized;

	public abstract class CustomColumnTerm : ColumnTerm {
		protected readonly ElviRa.Profile.IProfile Config;

		public override Boolean IsExportable {
			get { return false; }
		}

		public CustomColumnTerm(ElviRa.Profile.IProfile config) {
			this.Config = config;
			this.Name = "%" + this.Config.Name;
			Token = "%" + this.Config.Name;
		}

		/// <summary>
		/// Runs the single-argument constructor first, so Config is already set when the asset-type
		/// key is read from it.
		/// </summary>
		protected CustomColumnTerm(ElviRa.Profile.IProfile config, String assetTypesKey) : this(config) {
			String assetTypeKey = this.Config[assetTypesKey].Value;
			AssetTypes = new AssetTypeSelection(assetTypeKey, Meta);
		}

		public virtual Boolean Evaluate(Asset a, NameValueCollection Fake, NameValueCollection Real, ArrayList used) {
			return true;
		}

		public override IAttribute GetAttribute(CellArguments args, Asset a) {
			return null;
		}
	}
}

using System;
using System.Collections.Generic;
using System.Linq;

namespace ElviRa.Web.Gadgets
{
	/// <summary>
	/// Base implementation of detail control with support for oid resolver. For this gadget we can resolve oid from
	/// two sources. User can defind custom resolver or sourceOid property. Also common resolver that uses the Oid 
	/// from parameter is used.
	/// </summary>
	public abstract class BaseAssetDetailGadget : BaseDetailGadget
	{
		/// <summary>
		/// Custom oid resolver. Can be used in configuration setting oidResolver in gadget.
		/// </summary>
		public abstract class OidResolver
		{
			/// <summary>
			/// Method to implement you custom oid resolution
			/// </summary>
			/// <param name="s">parameter that can be used to resolve oid</param>
			/// <returns>Resolved Oid.</returns>
			public abstract Oid Transform(string s);
		}

		// Oid proced value property
		private Oid _oid;

		// current asset
		private Asset _asset;

		// Oid of control asset
		private Oid Oid
		{
			get
			{
				// Resolution runs once per gadget instance and is cached; later changes to
				// parameters or settings are not seen after the first read.
				return _oid ?? (_oid = ResolveOid());
			}
		}

		// Resolves Oid acording to configuration
		private Oid ResolveOid()
		{
			/** OidResolver resolution */
			if (Settings.OidResolver != null && Settings.OidResolver.Value != null)
			{
				// The setting's Value names the resolver type and its Key is the string handed to
				// Transform, so one setting carries both.
				Type customResolverType = Type.GetType(Settings.OidResolver.Value);
				// The resolver type must have a public parameterless constructor and derive from
				// OidResolver, or this line throws.
				var customResolver = (OidResolver)Activator.CreateInstance(customResolverType);

				return customResolver.Transform(Settings.OidResolver.Key);
			}

			/** Parameters resolution */
			Oid result = Helper.ToOid(Parameters["Oid"]);
			// SourceOid is consulted only when the "Oid" parameter yields a null oid, so an
			// explicit parameter always wins over configuration.
			if (result.IsNull && !string.IsNullOrEmpty(Settings.SourceOid)) 
			{
				result = Helper.ResolveContextOid(Settings.SourceOid);
				// The resolved token is written back into Parameters so later readers of "Oid" see
				// the same asset this gadget shows.
				Parameters["Oid"] = result.Token;
			}
			return result;
		}
		/// <summary>
		/// Method overriding gets asset type of the gadget context asset
		/// </summary>
		protected override IAssetType AssetType
		{
			get
			{
				return Oid.AssetType;
			}
		}
		/// <summary>
		/// Method overriding gets stub asset of the gadget context asset
		/// </summary>
		protected override Asset AssetStub
		{
			get
			{
				return new StandardAsset(Oid);
			}
		}

		protected override string RowKey
		{
			// Reads the queried asset, not the resolved oid, so this throws when no asset was
			// found.
			get { return Asset.Oid.Token; }
		}

		protected override void InitializeTable(Controls.GridTable table)
		{
			table.Attributes.Add("_v1_asset", Oid.Token);
		}

		/// <summary>
		/// Gets AttributeSelection of the custom visible attributes
		/// </summary>
		private AttributeSelection CustomVisibleAttributeSelection
		{
			get
			{
				if (ShowCustomAttributes)
				{
					// Costs a separate retrieve just to learn the scope, because custom attribute
					// visibility depends on it; skipped entirely when custom attributes are
					// hidden.
					var asset = Global.ServicesFrontEnd.Retrieve(Oid, Oid.AssetType.ScopeRelation);
					return Helper.GetVisibleCustomAttributes(asset);
				}
				return new AttributeSelection();
			}
		}

		/// <summary>
		/// Get asset for the gadget
		/// Queries the asset only once for the gadget.
		/// Query takes into account all the columns for the displayed panes, including common columns.
		/// </summary>
		protected override Asset Asset
		{
			get
			{
				// A null result is not cached, so a missing asset is queried again on every
				// access.
				if (_asset == null)
				{
					if (Oid.IsNull) return null;
					IQuery2 query = new Query2(Oid);
					// initialize query selection with all attributes defined in the columns
					foreach (Settings.IDetailPaneSettings pane in Panes)
					{
						IEnumerable<IColumnManagerColumn> columns = Global.ColumnManager.GetColumnList(pane.ColumnList);
						foreach (IColumnManagerColumn column in columns)
						{
							ColumnTerm columnTerm = column[Oid.AssetType];
							if (columnTerm != null)
							{
								// Selections from every column of every pane are merged into one
								// query, so the asset is fetched once with all displayed fields.
								query.Selection = AttributeSelection.Merge(query.Selection, columnTerm.Selection, columnTerm.GetNeededAttributes(Global.ControlManager));
								IAttributeDefinition anything = columnTerm.Selection.FirstOrDefault();
								// Adds the important-fields attribute for the asset type of the
								// column's first selected attribute; columns with an empty
								// selection add nothing.
								if(anything != null) query.Selection.Add(Helper.ImportantFieldsAttribute(anything.AssetType));
							}
						}
					}

					//add the custom attributes (if any) to the selection
					query.Selection = AttributeSelection.Merge(query.Selection,CustomVisibleAttributeSelection);
					//apply all filters to the query (filters should be applied after the selection is initialized for columns, 
					//that's why we are using explicit initialization at the begining vs implicit AddAttributeDefinition)
					foreach (string name in Settings.FilterApplicators)
					{
						var applicator = Global.FilterMeta.GetFilterApplicator(name);
						if (applicator.IsValid)
							applicator.ModifyQuery(query);
					}
					//need asset InActive and IsRead Flags
					if (!query.Selection.Contains(query.AssetType.ReadOnlyAttribute))
						query.Selection.Add(query.AssetType.ReadOnlyAttribute);
					// Name, AssetState and IsInactive are optional per asset type; a MetaException
					// means the type lacks the attribute and it is simply left out.
					try
					{
						IAttributeDefinition nameDefinition = query.AssetType.GetAttributeDefinition("Name");
						if (!query.Selection.Contains(nameDefinition))
							query.Selection.Add(nameDefinition);
					}
					catch (MetaException)
					{
						// some asset types do not have a Name attribute, so we catch this exception to handle the asset type not having a "Name".
					}
					try
					{
						IAttributeDefinition stateDefinition = query.AssetType.GetAttributeDefinition("AssetState");
						if (!query.Selection.Contains(stateDefinition))
							query.Selection.Add(stateDefinition);
					}
					catch (MetaException)
					{
						// some asset types do not have an AssetState attribute, so we catch this exception to handle the type not having a "AssetState".
					}
					try
					{
						IAttributeDefinition inActiveDefinition = query.AssetType.GetAttributeDefinition("IsInactive");
						if (!query.Selection.Contains(inActiveDefinition))
							query.Selection.Add(inActiveDefinition);
					}
					catch (MetaException)
					{
						// some asset types do not have an IsInactive attribute, so we catch this exception to handle the asset type not having a "IsInactive".
					}
					// The scope relation is always selected, whatever the panes ask for.
					query.Selection.Add(query.AssetType.ScopeRelation);

					// query the frontend
					var result = Global.ServicesFrontEnd.Retrieve(query, ServicesFrontEnd.RetrieveOptions.FlattenDefinitions | ServicesFrontEnd.RetrieveOptions.RetrieveDisplayBys);
					// Only the first returned asset is used; an empty result leaves the gadget
					// with no asset.
					_asset = (result.Assets.Count == 0) ? null : result.Assets[0];
				}
				return _asset;
			}
		}

		/// <summary>
		/// Common constructor for all detail implementations.
		/// </summary>
		/// <param name="owner"></param>
		protected BaseAssetDetailGadget(Gadget owner) : base(owner) { }

		/// <summary>
		/// Configuration of the control. Common configuration should be performed in this method. 
		/// </summary>
		protected override void InternalConfigure()
		{
			base.InternalConfigure();
			/** Perform on load operations for asset. For chaining multiple operations use comma.*/
			if (Settings.OnLoadOperations != null)
			{

				// Each valid operation's returned oid, without its moment, becomes the input of
				// the next operation in the comma-separated chain.
				Oid oid = Oid;
				// Names are not trimmed, so "A, B" looks up " B" with a leading space.
				foreach (string operationName in Settings.OnLoadOperations.Split(','))
				{
					IOperation operation = Global.MetaModel.GetOperation(operationName);

					// validate operation before execute and if success use it's return oid as base oid
					if (IsOperationValid(operation, oid)) {
						// Invalid operations are skipped and leave the oid unchanged for the next
						// one in the chain.
						oid = ((Oid)Global.Services.Execute(operation, oid, null)).Momentless;
					}
				}
			}
		}

		/// <summary>
		/// Without a validator attribute the operation runs even on a null oid; with one, a null
		/// oid makes it invalid without querying.
		/// </summary>
		private static bool IsOperationValid(IOperation operation, Oid oid)
		{
			// validator is not defined for this operation -> always valid
			// oid is null -> invalid anyway
			// or validator attribute is true :-)
			return operation.ValidatorAttribute == null ||
			       (!oid.IsNull &&
			        (bool)Global.ServicesFrontEnd.RetrieveValue(oid, operation.ValidatorAttribute));
		}

		#region Filter resolver combined with common resolvers like FilterResolverOidResolver

		/// <summary>
		/// Transforms filter resolver token to Oid
		/// </summary>
		public class FilterResolverOidResolver : OidResolver
		{
			/// <summary>
			/// Resolves filter resolver token to Oid
			/// </summary>
			public override Oid Transform(string s)
			{
				// Loads the named filter resolver's current value and converts it to an oid.
				return Helper.ToOid(Helper.Convert(Global.FilterMeta.GetResolver(s).LoadValue()));
			}
		}
		#endregion
	}
}

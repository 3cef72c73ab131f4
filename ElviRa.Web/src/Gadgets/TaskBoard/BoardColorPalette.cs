/*
 * Builds color palettes for boards whose cards are colored by a related list value.
 * BoardColorService queries the related type's non-closed values in the current scope, ordered by
 * Order. It fills a RealBoardColorPalette keyed by oid token, with a leading None entry, and a
 * null relation yields the shared empty palette. A palette then maps an asset's relation value to
 * its ColorByInfo. GetColorByInfo answers for a single asset with its own query instead of a
 * palette.
 */
using System.Collections.Generic;
using System.Linq;
using ElviRa.Domain.Enumerations;
using ElviRa.Utility.Extensions;
using ElviRa.Web.Config;
using ElviRa.Web.DomainServices.Coloring;
using ElviRa.Web.Gadgets.Boards;
using ElviRa.Web.Util;

namespace ElviRa.Web.Gadgets.TaskBoard 
{
	public abstract class BoardColorService : IBoardColorService {
		
		private readonly IBasicBoardService _boardService;
		private readonly ServicesFrontEnd _services;
		private readonly IContextManager _contextManager;
		private readonly ILocalizer _localizer;
		
		protected BoardColorService(IBasicBoardService boardService, ServicesFrontEnd services, IContextManager contextManager, ILocalizer localizer) {
			_boardService = boardService;
			_services = services;
			_contextManager = contextManager;
			_localizer = localizer;
		}

		public BoardColorPalette GetPaletteFor(IAttributeDefinition colorByRelation) {
			// Without a color-by relation there is no coloring: the null palette has no entries
			// and returns ColorByInfo.Null for every asset.
			if (colorByRelation == null) {
				return BoardColorPalette.Null;
			}

			var colorByInfoDictionary = new RealBoardColorPalette(colorByRelation);

			var attributeType = colorByRelation.RelatedAssetType;

			var list = RetrieveColorByRelationValues(attributeType, _contextManager.ScopeContext);
			string noneText = _localizer.Resolve("None");

            // This entry is keyed by the null oid token with an empty CSS class. Because it is
            // added first, it heads ColorList.
            colorByInfoDictionary.Add(Oid.Null.Token, new ColorByInfo {
                CssClass = "",
                Name = noneText,
                ToolTip = string.Format("{0} - {1}", colorByRelation.Name, noneText)
            });

            // Each value adds an entry keyed by its oid token, using its prefixed ColorName as the
            // CSS class and "relation name - value name" as the tooltip.
            list.ForEach((value, index) => {
                var key = value.Oid.Token;
                var name = value.GetAttributeValue(attributeType.NameAttribute).ToString();
                var valueOfAttributeDefinition = attributeType.GetAttributeDefinition("ColorName");
                var colorName = ListTypeColorPalette.PrefixedColorName(value.GetAttributeValue(valueOfAttributeDefinition).ToString());
                var colorInfo = new ColorByInfo {
                    CssClass = string.Format("{0}", colorName),
                    ToolTip = string.Format("{0} - {1}", colorByRelation.Name, name),
                    Name = name
                };
                colorByInfoDictionary.Add(key, colorInfo);
            });

			return colorByInfoDictionary;
		}

		private IEnumerable<Asset> RetrieveColorByRelationValues(IAssetType relatedAssetType, IEnumerable<Oid> scopeContext) {
			var query = new Query2(relatedAssetType);
			query.Select(relatedAssetType.NameAttribute);
			query.Select(relatedAssetType.GetAttributeDefinition("ColorName"));

			// Closed values are dropped, and the remaining ones are filtered on
			// SelectedInSchemes.Scopes.ChildrenMeAndDown against the scope context.
			query.Filter.Exclude(relatedAssetType.GetAttributeDefinition("AssetState"), AssetState.Closed);

			query.Filter.Include(relatedAssetType.GetAttributeDefinition("SelectedInSchemes.Scopes.ChildrenMeAndDown"), scopeContext);
			query.OrderBy = new OrderBy(relatedAssetType.GetAttributeDefinition("Order"), Order.Ascending);

			QueryResult result = _services.Retrieve(query, ServicesFrontEnd.RetrieveOptions.FlattenDefinitions | ServicesFrontEnd.RetrieveOptions.RetrieveDisplayBys);
			return result.Assets;
		}

		/// <summary>
		/// Adds the board's color-by relation to a card query, so the relation value is present
		/// when ColorByInfoFor looks it up.
		/// </summary>
		public void AddColorByFieldTo(IQuery2 storyQuery) {
			storyQuery.Select(_boardService.ColorByRelation);
		}

		/// <remarks>
		/// Modified to pull ColorName attribute thru since it is needed to construct the color name
		/// </remarks>
		public ColorByInfo GetColorByInfo(Asset asset, IAttributeDefinition relation) {

			// Unlike GetPaletteFor, this query keeps closed values and sets no order. The asset's
			// value is matched against the returned oid tokens, and no match yields
			// ColorByInfo.Null. The CSS class uses the raw ColorName as "bg color-<name>", and the
			// tooltip uses the localized column name of the board's relation.
			var relatedAssetType = relation.RelatedAssetType;

			var query = new Query2(relatedAssetType);
			query.Select(relatedAssetType.NameAttribute);
			query.Select(relatedAssetType.GetAttributeDefinition("ColorName"));
			query.Filter.Include(relatedAssetType.GetAttributeDefinition("SelectedInSchemes.Scopes.ChildrenMeAndDown"), _contextManager.ScopeContext);

			QueryResult result = _services.Retrieve(query, ServicesFrontEnd.RetrieveOptions.FlattenDefinitions | ServicesFrontEnd.RetrieveOptions.RetrieveDisplayBys);

			string listTypeValue = ColorByValue(asset, relation);
			Asset listType = result.Assets.Where(a => a.Oid.Token == listTypeValue).FirstOrDefault();

			if(listType == null) {
				return ColorByInfo.Null;
			}

			string name = listType.GetAttributeValue(relatedAssetType.NameAttribute).ToString();
			string columnName = Helper.ColumnName(_boardService.ColorByRelation);
			return new ColorByInfo() {
				CssClass = $"bg color-{listType.GetAttributeValue("ColorName").ToString()}",
				ToolTip = $"{_localizer.Resolve(columnName)} - {name}"
			};
		}

		/// <summary>
		/// Returns the relation value as text, or an empty string when the asset does not carry the
		/// attribute.
		/// </summary>
		private string ColorByValue(Asset asset, IAttributeDefinition listType) {
			object value;
			if(!asset.TryGetAttributeValue(listType, out value)) {
				return string.Empty;
			}

			return value.ToString();
		}
	}

	/// <summary>
	/// Base for palettes: ColorList gives the entries for display and ColorByInfoFor maps one asset
	/// to its entry.
	/// </summary>
	public abstract class BoardColorPalette {
		public static readonly BoardColorPalette Null = new NullBoardColorPalette();
		
		public abstract IEnumerable<ColorByInfo> ColorList { get; }
		public abstract ColorByInfo ColorByInfoFor(Asset asset);

		private class NullBoardColorPalette : BoardColorPalette {
			public override IEnumerable<ColorByInfo> ColorList {
				get { yield break; }
			}

			public override ColorByInfo ColorByInfoFor(Asset asset) {
				return ColorByInfo.Null;
			}
		}
	}

	public class RealBoardColorPalette : BoardColorPalette  {
		private readonly IAttributeDefinition _relation;
		private readonly IDictionary<string, ColorByInfo> _colorByInfoDictionary = new Dictionary<string, ColorByInfo>();
		private readonly IList<ColorByInfo> _colorList = new List<ColorByInfo>();

		public RealBoardColorPalette(IAttributeDefinition relation) {
			_relation = relation;
		}

		/// <summary>
		/// Returns ColorByInfo.Null when the asset lacks the relation value or the value's text
		/// matches no added token. A value whose text is the null oid token gets the None entry.
		/// </summary>
		public override ColorByInfo ColorByInfoFor(Asset asset) {
			object value;
			ColorByInfo drawable;

            if (!asset.TryGetAttributeValue(_relation, out value) || !_colorByInfoDictionary.TryGetValue(value.ToString(), out drawable)) {
                return ColorByInfo.Null;
            }


				return drawable;
		}

		/// <summary>
		/// Keeps the lookup dictionary and the ordered list in step. Dictionary.Add throws on a
		/// duplicate token before the list is touched.
		/// </summary>
		public void Add(string oidToken, ColorByInfo colorInfo) {
			_colorByInfoDictionary.Add(oidToken, colorInfo);
			_colorList.Add(colorInfo);
		}

		public override IEnumerable<ColorByInfo> ColorList {
			get { return _colorList; }
		}
	}
}

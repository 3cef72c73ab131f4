/*
 * Draws a multibar image that summarizes how the context asset's group selection falls into the
 * list values of a related asset type. Groups retrieves those list values once, counts matching
 * group oids per value and folds closed values into a leading "None" entry seeded from the
 * null-selection number. GenerateSettings turns the open entries into bar values and colors plus a
 * tooltip title, and Render wraps the resulting URL in a div and image. The field is visible only
 * when there are group values or a non-zero null selection.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Web.UI;
using ElviRa.Retrieval;
using ElviRa.Utility.Extensions;
using ElviRa.Web.MetaRender;
using ElviRa.Web.Controls;
using ElviRa.Web.Predicates;
using ElviRa.Web.Util;


namespace ElviRa.Web {
    public class SummaryStatusField : Widget, IRenderer {
        private IList<ListValue> _groups;
        private ListValue _nullListValue;
        private Asset _asset;

        private IList<ListValue> Groups {
            get {
                if(_groups == null) {
                    var mapping = ServiceLocator.Locator.Resolve<IMappingBuilder>();
                    _groups = mapping.For<ListValue>(TargetType.Token).Retrieve();
                    // Reading Groups inside its own getter does not recurse, because _groups is
                    // already assigned and the cached list is returned.
                    foreach(var listValue in Groups) {
                        // Example: group values A, A, B with A open, B closed and a null selection
                        // of 4 give A Count 2 and GraphicCount 2, B Count 1 and GraphicCount 0,
                        // and None Count 4 with GraphicCount 4 + 1 = 5.
                        listValue.Count = GroupValues.Count(groupValue => groupValue.Token == listValue.OidToken);

                        if(listValue.IsClosed)
                            NullListValue.GraphicCount += listValue.Count;
                        else
                            listValue.GraphicCount = listValue.Count;
                    }
                    // None is inserted after counting so it is never matched against group oids;
                    // at index 0 it becomes the first bar and the first title entry.
                    _groups.Insert(0, NullListValue);
                }
                return _groups;
            }
        }

        /// <summary>
        /// Created once per field; its counts start at the null-selection number, and it is drawn
        /// in the handler's background color.
        /// </summary>
        private ListValue NullListValue {
            get {
                return _nullListValue ?? (_nullListValue = new ListValue(){Name = Global.Loc.Resolve("None"), Count = NullSelectionValue,
                    GraphicCount = NullSelectionValue, ColorName = MultiBarHandler.BackGroundKey});
            }
        }

        private int NullSelectionValue {
            get {
                // The attribute value must be a boxed double; it is truncated to int, so 2.7
                // becomes 2.
                return (int) (double) Asset.GetAttribute(Services.Meta.GetAttributeDefinition(Config["NullSelection"].Value)).Value;
            }
        }

        private IAssetType TargetType {
            get {
                var attribute = Global.MetaModel.GetAttributeDefinition(Config["ColumnByAttributeDefinition"].Value);
                return attribute.RelatedAssetType;
            }
        }

        /// <summary>
        /// Each read replaces _asset with ContextAsset and throws when there is none, so the null
        /// check in Render never sees null.
        /// </summary>
        protected Asset Asset {
            get {
                if(ContextAsset != null) 
                    _asset = ContextAsset;
                else
                    throw new System.Exception("MinibarField created without a ContextAsset.");
                return _asset;
            }
            set {
                _asset = value;
            }
        }

        /// <summary>
        /// Each read evaluates both attribute lookups again; nothing is cached here.
        /// </summary>
        public override bool Visible {
            get { return GroupValues.Any() || NullSelectionValue != 0; }
        }

        private IEnumerable<Oid> GroupValues {
            get { return Asset.GetAttribute(Services.Meta.GetAttributeDefinition(Config["GroupSelection"].Value)).Values.Cast<Oid>(); }
        }

        protected override void Render(HtmlTextWriter writer) {
            if(Asset != null && Visible) {
                var summaryStatusDiv = CreateControl();
                summaryStatusDiv.Render(writer);
            }
        }

        private IRenderable CreateControl()
        {
            var settings = GenerateSettings();

            var div = new V1Div("multibar");
            var img = new V1Image(settings.Url, "middle") {Title = settings.Title};
            div.Add(img);
            return div;
        }

        /// <summary>
        /// Groups is cached after the first read, so repeated calls reuse the same counts. Closed
        /// values get no bar of their own; their counts show only inside None's bar.
        /// </summary>
        public Settings GenerateSettings() {
            // Open values plus "None" give the bar values, and colors are taken from the same
            // values, so the two lists line up.
            var lists = Groups.Where(listValue => !listValue.IsClosed).Select(listValue => listValue.GraphicCount).ToList();
            var colors = Groups.Where(listValue => !listValue.IsClosed).Select(listValue => listValue.ColorName).ToList();
            var title = GetTitle(Groups);
            // The bar width is fixed at 80.
            var url = MultiBarHandler.GetUrl(new MultiBarHandler.Parameters {
                      Values	= lists,
                      Width	= 80,
                      Type	= TargetType.Token,
                      ColorName = colors
            });
            return new Settings {Title = title, Url = url};
        }

        /// <summary>
        /// Open values appear even with a zero count, while closed values appear only when counted.
        /// None is never closed and shows its Count, not its GraphicCount; the earlier example
        /// gives the parts "None: 4", "A: 2" and "B: 1".
        /// </summary>
        private string GetTitle(IList<ListValue> listValues) {
            var descriptions =
                listValues.Where(listValue => !listValue.IsClosed || listValue.Count > 0).
                Select(listValue => listValue.Name + ": " + listValue.Count);
            return descriptions.Join(", \n");
        }

        public bool WillRenderContent {
            get { return Visible; }
        }

        /// <summary>
        /// Only the attributed properties are filled by retrieval; Count and GraphicCount are
        /// computed in Groups.
        /// </summary>
        private class ListValue {
            [Oid]
            public string OidToken { get; set; }

            [AttributeDefinition("Inactive")]
            public bool IsClosed { get; set; }

            [AttributeDefinition("Name")]
            public string Name { get; set; }

            [AttributeDefinition("ColorName")]
            public string ColorName { get; set; }

            /// <summary>
            /// Count is the real number of matches, while GraphicCount is the bar height: for None
            /// it is the null selection plus closed counts, and for closed values it stays 0.
            /// </summary>
            public int Count;
            public int GraphicCount;
        }

        public class Settings {
            public string Url { get; set; }
            public string Title { get; set; }
        }
    }
}

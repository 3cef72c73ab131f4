/*
 * Serves a generated PNG bar whose width is split into segments proportional to a list of values,
 * each segment filled with a colour texture. GetUrl serializes Parameters into a query string. On
 * each request ProcessParameters parses it back, GenerateImage draws the bar and ChooseFormat
 * selects PNG. The textures are loaded once from embedded resources in the static constructor and
 * shared by all requests through a static map.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Globalization;
using System.Collections.Specialized;
using System.IO;
using System.Resources;
using ElviRa.Domain.Enumerations;
using ElviRa.Graphics;
using ElviRa.Utility.Extensions;

namespace ElviRa.Web.Util
{
    public class MultiBarHandler : DynamicImageHandler
    {
        public const string ImageName = "multibar.img";
        public static string DefaultTypeKey = "default";
        /// <summary>
        /// Keyed by palette colour name plus BackGroundKey, and filled in the static constructor.
        /// </summary>
        private static readonly Map<string, Image> ColorPickerMap = new Map<string, Image>();
        /// <summary>
        /// Per-request state set by ProcessParameters and read by GenerateImage, so
        /// ProcessParameters has to run first.
        /// </summary>
        private Parameters _parameters;
        public static readonly string BackGroundKey = "background";

        static MultiBarHandler()
        {
            var listTypeColorPalette = new ListTypeColorPalette();

            foreach (var colorName in listTypeColorPalette.AllColorNames())
            {
                // Each palette colour needs an embedded resource named resources.<colour>.png,
                // following the pattern built in GetColorPickerImageFromAssembly.
                ColorPickerMap.Add(colorName, GetColorPickerImageFromAssembly(colorName));
            }
            ColorPickerMap.Add(BackGroundKey, GetColorPickerImageFromAssembly(BackGroundKey));
        }

        public class Parameters
        {
            /// <summary>
            /// ColorName and Values are parallel lists, so the value at position i is drawn with
            /// the colour at position i.
            /// </summary>
            public IList<string> ColorName = new string[0];
            public IEnumerable<int> Values = new int[0];
            public int Width = 100;
            public string Type = "";

            public string Serialize()
            {
                // For Values {3,1} and ColorName {red,blue} this gives
                // values=3,1&width=100&type=...&rev=...&colorName=red,blue. The values are written
                // with the invariant culture so that Deserialize can parse them back.
                return 
                    "values=" + string.Join(",", Values.Select(value => value.ToString(CultureInfo.InvariantCulture)).ToArray()) +
                    "&width=" + Width +
                    "&type=" + Type +
                    "&rev=" + Web.Helper.VersionString +
                    "&colorName=" + string.Join(",", ColorName);
            }

            public void Deserialize(NameValueCollection queryString)
            {
                try
                {
                    // A parse failure for either the values or the colour names is reported as an
                    // invalid 'values' parameter.
                    var valuesString = queryString["values"];
                    if (valuesString.Trim().HasValue())
                    {
                        Values = valuesString.
                            Split(',').
                            Select(valueString => int.Parse(valueString, CultureInfo.InvariantCulture)).
                            ToArray();
                    }
                    var colorNameString = queryString["colorName"];
                    if (colorNameString.Trim().HasValue())
                    {
                        ColorName = colorNameString.Split(',');
                    }
                }
                catch (Exception ex)
                {
                    throw new ClientHttpException("Invalid parameter 'values'", ex);
                }

                // Width is replaced only when present, so it stays at 100 otherwise, and an
                // unparsable width becomes a ClientHttpException.
                var widthString = queryString["width"];
                if(!String.IsNullOrEmpty(widthString))
                {
                    try
                    {
                        Width = Int32.Parse(widthString, CultureInfo.InvariantCulture);
                    }
                    catch(Exception ex)
                    {
                        throw new ClientHttpException("Invalid parameter 'width'", ex);
                    }
                }

                var typeString = queryString["type"];
                // An absent or empty type falls back to DefaultTypeKey.
                Type = !string.IsNullOrEmpty(typeString) ? typeString : DefaultTypeKey;
            }
        }

        public static Image GetColorPickerImageFromAssembly(string colorPickerColorName)
        {
            var filename = $"resources.{colorPickerColorName}.png";
            var stream = ResourceLoader.LoadClassStream(filename, typeof(MultiBarHandler));
            return Image.FromStream(stream);
        }

        public Image GetColorPickerImage(string colorName)
        {
            return ColorPickerMap[colorName];
        }


        public static string GetUrl(Parameters parameters)
        {
            // The URL is relative to the application root, with the query string produced by
            // Parameters.Serialize.
            return new V1Url("~/" + ImageName + "?" + parameters.Serialize()).ToString();
        }

        protected override void ProcessParameters()
        {
            _parameters = new Parameters();
            _parameters.Deserialize(Context.Request.QueryString);
        }

        protected override Image GenerateImage()
        {
            // The lock on the shared map lets only one request at a time draw with the shared
            // texture images.
            lock (ColorPickerMap)
            {
                // The bar height comes from the background texture's height, and the width comes
                // from the request.
                int height = ColorPickerMap[BackGroundKey].Height;
                int width = _parameters.Width;
                var canvas = new Canvas(width, height, BorderColor);

                //Build collection of pairs withvalue + color as one entry
                var items = _parameters.Values.Zip(_parameters.ColorName, Tuple.Create).Where(tuple => tuple.Item1 > 0).ToList();

                // Zip stops at the shorter of the two lists, and values of zero or below are
                // dropped. For example, values {3,0,1} with colours {red,blue} keep only (3,red).
                if (items.Any())
                {
                    double total = items.Sum(tuple => tuple.Item1);
                    float x = 0;
                    const float y = 0;
                    //adjusts for size
                    float modfraction = width / (float)total;
                    foreach (var tuple in items)
                    {
                        // Each segment gets its share of the total, scaled to the bar width, and x
                        // advances by that width. With width 100 and values {3,1}, modfraction is
                        // 25, so the segments are 75 and 25 wide and start at 0 and 75.
                        float themodwidth = modfraction * tuple.Item1; 

                        var rect = new Rect();
                        var image = ColorPickerMap[tuple.Item2];
                        rect.FillTexture = image;
                        rect.Position = new RectangleF(x, y, themodwidth, height);
                        canvas.AddElement(rect);
                        x += themodwidth;
                    }
                }
                else // total == 0
                {
                    // With no drawable segment, the whole bar shows the background texture.
                    canvas.AddElement(new Rect
                    {
                        Position = new Rectangle(0, 0, width, height),
                        BorderSize = 0,
                        BorderColor = BorderColor,
                        FillTexture = ColorPickerMap[BackGroundKey]
                    });
                }
                return canvas.ToBitmap();
            }
        }

        protected override Format ChooseFormat()
        {
            return Format.Png;
        }

        private Color BorderColor
        {
            // Used both as the canvas colour and as the border colour of the background rectangle.
            get { return Color.Transparent; }
        }
    }
}

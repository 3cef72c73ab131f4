/*
 * Describes an SVG icon for views. ClassName combines the fixed "svg-icon" class with the id, the
 * prefixed color and any extra classes. Style turns an optional size and rotation into inline CSS.
 */
using System.Collections.Generic;
using ElviRa.Domain.Enumerations;

namespace ElviRa.Web.Models
{
    public class IconModel
    {
        private string _color;
        private string _classNames;

        public IconModel(string id, string title, string className)
        {
            _classNames = className;
            Id = id;
            Title = title;
        }

        public IconModel(string id, string title) : this(id, title, null)
        {
        }

        public IconModel(string id) : this(id, null)
        {
        }

        public string ClassName
        {
            get
            {
                // string.Join writes null entries as empty text. With Id "check" and no color or
                // extra classes, the result is "svg-icon check" followed by two spaces.
                var allClasses = new List<string>
                {
                    "svg-icon",
                    Id,
                    Color,
                    _classNames
                };
                return string.Join(" ", allClasses);
            }
            // Setting replaces only the extra classes, while reading returns the whole combined
            // list.
            set => _classNames = value;
        }

        public string Id { get; set; }
        public string Title { get; set; }
        public int? Size { get; set; }
        public string Rotate { get; set; }

        public string Color
        {
            // A null color stays null and adds nothing to ClassName; any other value is passed
            // through ListTypeColorPalette.PrefixedColorName on each read.
            get => _color == null
                ? null
                : ListTypeColorPalette.PrefixedColorName(_color);
            set => _color = value;
        }

        /// <summary>
        /// Size 16 and Rotate "90" give "width: 16px;min-width: 16px;height: 16px;min-height:
        /// 16px;transform: rotate(90deg);". With both null the style is an empty string.
        /// </summary>
        public string Style => (Size != null
            ? $"width: {Size}px;" +
              $"min-width: {Size}px;" +
              $"height: {Size}px;" +
              $"min-height: {Size}px;"
            : string.Empty
        ) + (Rotate != null ? $"transform: rotate({Rotate}deg);" : "");
    }
}

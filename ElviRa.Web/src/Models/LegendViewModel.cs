/*
 * Legend data for coloring, with localized strings looked up for a fixed set of tags plus each
 * color list type.
 */
using System.Collections.Generic;
using System.Linq;
using ElviRa.ServiceLocator;
using ElviRa.Utility.Extensions;
using ElviRa.Web.DomainServices.Coloring;
using ElviRa.Web.Util;

namespace ElviRa.Web.Models
{
    public class LegendViewModel
    {
        public string CustomizerLink { get; set; }

        public bool UserCanCustomize { get; set; }

        public IEnumerable<LegendColor> LegendColors { get; set; }

        private readonly string[] _tags = {
            "Legend",
            "Customize'Storyboard",
            "Legend'NoColorBy"
        };

        /// <summary>
        /// The localizer is resolved on every read. Keys are the three fixed tags followed by each
        /// ListType that passes HasValue. ToDictionary throws if two list types repeat, or if one
        /// equals a fixed tag. LegendColors must be set before reading.
        /// </summary>
        public IDictionary<string, string> Localizations {
            get {
                var localizer = Locator.Resolve<ILocalizer>();
                var types = _tags.Concat(LegendColors
                    .Select(c => c.ListType)
                    .Where(type => type.HasValue()));
                return types.ToDictionary(tag => tag, localizer.Resolve);
            }
        }
    }

    public class LegendColor
    {
        public string ListType { get; set; }

        public IEnumerable<ColorByInfo> Colors { get; set; }
    }
}

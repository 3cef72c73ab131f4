/*
 * Holds two named color palettes that map color names to hex color strings. Tag colors are one
 * static lookup shared by all callers, with each hue name carrying a numeric shade suffix. List
 * type colors are built fresh for each ListTypeColorPalette instance. Both palettes hand out their
 * dictionary directly, and PrefixedColorName turns a color name into the "color-" plus name form.
 */
using System.Collections.Generic;

namespace ElviRa.Domain.Enumerations {
    public static class TagColorPalette {
        /// <summary>
        /// Built with the default string comparer, so lookups are case-sensitive: "red500" is found
        /// but "Red500" is not.
        /// </summary>
        private static readonly IDictionary<string, string> _colorPalette = new Dictionary<string, string> {
            { "violet900", "#38256a" },
            { "purple900", "#6b0942" },
            { "yellow900", "#e2a305" },
            { "red900", "#bc0a0b" },
            { "orange900", "#f05e1d" },
            { "green900", "#215500" },
            { "grey900", "#232e40" },
            { "blue900", "#1a3d70" },
            { "violet500", "#5b52a3" },
            { "purple500", "#991c71" },
            { "yellow500", "#eec511" },
            { "red500", "#d61f21" },
            { "orange500", "#ff9e49" },
            { "green500", "#498500" },
            { "grey500", "#4B5a6f" },
            { "blue500", "#3d6c9e" },
            { "violet200", "#a9a9d2" },
            { "purple200", "#cc8eb8" },
            { "yellow200", "#f7e288" },
            { "red200", "#eb8f90" },
            { "orange200", "#ffCfa4" },
            { "green200", "#a4c280" },
            { "grey200", "#c1c6cd" },
            { "blue200", "#9eb6cf" },
            { "violet50", "#eaeaf4" },
            { "purple50", "#f3e4ee" },
            { "yellow50", "#fdf8e2" },
            { "red50", "#fae4e4" },
            { "orange50", "#fff3e9" },
            { "green50", "#e9f0e0" },
            { "grey50", "#f3f5f6" },
            { "blue50", "#e8edf3" },
        };

        /// <summary>
        /// A null colorName throws ArgumentNullException, as Dictionary.ContainsKey does.
        /// </summary>
        public static bool HasColorName(string colorName) {
            return _colorPalette.ContainsKey(colorName);
        }

        /// <summary>
        /// Returns the shared static dictionary itself, so a change made through it is seen by
        /// every later caller.
        /// </summary>
        public static IDictionary<string, string> AllValues() {
            return _colorPalette;
        }
    }

    public sealed class ListTypeColorPalette {
        private readonly IDictionary<string, string> _colorPalette;

        public ListTypeColorPalette() {
            // Each constructor call builds its own dictionary, so instances never share changes.
            _colorPalette = new Dictionary<string, string> {
                { "watermelon", "#e5174e" },
                { "fuschia", "#cc32af" },
                { "wisteria", "#9f12b7" },
                { "denim", "#005293" },
                { "marine", "#00d8dd" },
                { "seafoam", "#30c6be" },
                { "tumbleweed", "#ba9c61" },
                { "paper", "#ffffff" },
                { "strawberry", "#e21a8c" },
                { "plum", "#a00385" },
                { "eggplant", "#6d09a8" },
                { "indigo", "#1009a8" },
                { "cerulean", "#00a9e0" },
                { "jungle", "#00b092" },
                { "beaver", "#755954" },
                { "obsidian", "#000000" },
                { "lime", "#69be28" },
                { "spring", "#dad648" },
                { "dandelion", "#fed648" },
                { "mango", "#ea6c02" },
                { "tangerine", "#e8490a" },
                { "mahogany", "#b50200" },
                { "dove", "#cdc4ca" },
                { "shadow", "#7e767b" },
                { "fern", "#09a84c" },
                { "shamrock", "#a0bc2a" },
                { "sunglow", "#eaab00" },
                { "copper", "#ca7700" },
                { "sunset", "#d52101" },
                { "mulberry", "#7c2348" },
                { "pewter", "#a49ca1" },
                { "iron", "#564c51" },
            };
        }

        public List<string> AllColorNames() {
            // Copies the keys into a new list, so altering the result leaves the palette
            // unchanged; the order follows the dictionary's enumeration.
            return new List<string>(_colorPalette.Keys);
        }

        public IDictionary<string, string> AllValues() {
            return _colorPalette;
        }

        /// <summary>
        /// Null or empty names give an empty string rather than a bare "color-"; "denim" gives
        /// "color-denim". The name is not checked against the palette.
        /// </summary>
        public static string PrefixedColorName(string colorName) {
            if (string.IsNullOrEmpty(colorName))
                return string.Empty;
            return $"color-{colorName}";

        }
    }
}

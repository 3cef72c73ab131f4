/*
 * Turns a static-content base path into URLs for images, stylesheets and SVG icons, and appends
 * Helper.VersionString as a query string to the CSS and SVG file URLs. When an SVG bundle name is
 * given, icons become fragment references into that bundle instead of separate files.
 */
using System;
using System.Web;
using ElviRa.Web.Util;

namespace ElviRa.Web {
    public class Skin : ISkin {
        private readonly string _imageFolder;
        private readonly string _svgFolder;
        private readonly string _svgbundle;
        private readonly string _cssFolder;

        /// <summary>
        /// The base path is joined by plain concatenation, so it needs its trailing slash: "/s/"
        /// gives "/s/css/images".
        /// </summary>
        public Skin(string staticpath, string svgbundle) {
            _imageFolder = staticpath + "css/images";
            _cssFolder = staticpath + "css";
            _svgFolder = staticpath + "css/images/svg";
            _svgbundle = svgbundle;
        }
        public string ResolveImage(string filename) {
            // A null or empty filename yields the image folder itself, with no trailing slash.
            if (!String.IsNullOrEmpty(filename)) {
                return _imageFolder + "/" + filename;
            }
            return _imageFolder;
        }
        public string ResolveSvgImage(string name) {
            if (String.IsNullOrEmpty(_svgbundle)) {
                // E.g. "nav/home" gives .../svg/nav/home.svg?version#home, where the fragment is
                // the name after its last slash.
                return _svgFolder + "/" + name + ".svg?" + Helper.VersionString + "#" + GetSvgNameFromPath(name);
            } else {
                // In the bundle case, "nav/home" becomes "#nav-home".
                return "#" + name.Replace("/", "-");
            }
        }
        private string GetSvgNameFromPath(string name) {
            int lastindex = name.LastIndexOf('/');
            if (lastindex != -1) {
                return name.Remove(0, lastindex + 1);
            } else {
                return name;
            }
        }
        public string ResolveSvgBundle() {
            return _svgFolder + "/" + _svgbundle + ".svg?" + Helper.VersionString;
        }

        public string ResolveStyleSheet(string file) {
            return _cssFolder + "/" + file + ".css?" + Helper.VersionString;
        }
    }

}

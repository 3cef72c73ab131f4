/*
 * Builds CSS selector strings without mutation. The static Css factories create ID (#), class (.)
 * and upper-cased tag selectors. Each CssSelector method returns a new instance with text
 * appended, so a base selector can be reused.
 */
namespace ElviRa.Web {
    public class CssSelector {
        private readonly string _selector;

        public CssSelector(string selector) {
            _selector = selector;
        }

        public CssSelector WithClass(string cls) {
            // Concatenating the CssSelector from Css.Class goes through its ToString, so a tag
            // selector "DIV" with class "x" gives "DIV.x".
            return new CssSelector(_selector + Css.Class(cls));
        }

        public CssSelector Children(CssSelector child) {
            // The joining space makes this a descendant selector: "#a" with ".b" gives "#a .b".
            return new CssSelector(_selector + " " + child._selector);
        }

        public override string ToString() {
            return _selector;
        }
    }

    public static class Css {
        public static CssSelector ID(string id) {
            return new CssSelector("#" + id);
        }

        public static CssSelector Class(string cls) {
            return new CssSelector("." + cls);
        }

        public static CssSelector Tag(string tag) {
            // Tag names are upper-cased, so "span" becomes "SPAN".
            return new CssSelector(tag.ToUpperInvariant());
        }
    }
}

/*
 * Pairs an encoded string with its HTML replacement and gives the pair value equality on
 * EncodedString alone. Two links with the same encoded text but different replacements therefore
 * compare equal and hash alike.
 */
namespace ElviRa.Web.Models {
    public class ExpressionEncodedLink {
        public string EncodedString { get; set; }
        public string HtmlReplacement { get; set; }
        public bool Equals(ExpressionEncodedLink other) {
            if(ReferenceEquals(null, other)) return false;
            if(ReferenceEquals(this, other)) return true;
            return Equals(other.EncodedString, EncodedString);
        }

        public override bool Equals(object obj) {
            if(ReferenceEquals(null, obj)) return false;
            if(ReferenceEquals(this, obj)) return true;
            // The exact-type check means an instance of a derived class never equals a base
            // instance, even with the same EncodedString.
            if(obj.GetType() != typeof(ExpressionEncodedLink)) return false;
            return Equals((ExpressionEncodedLink) obj);
        }

        public override int GetHashCode() {
            // A null EncodedString hashes to 0. This stays consistent with Equals, where two null
            // EncodedStrings compare equal through static object.Equals.
            return (EncodedString != null ? EncodedString.GetHashCode() : 0);
        }

        public static bool operator ==(ExpressionEncodedLink left, ExpressionEncodedLink right) {
            return Equals(left, right);
        }

        public static bool operator !=(ExpressionEncodedLink left, ExpressionEncodedLink right) {
            return !Equals(left, right);
        }
    }
}

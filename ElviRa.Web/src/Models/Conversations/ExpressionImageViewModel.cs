/*
 * Copies an image's name and oid token, and builds its link once at construction. The link comes
 * from the URL that ExpressionImageHandler gives for the parsed oid, wrapped in V1Url and turned
 * into a string.
 */
using ElviRa.Web.Tools;

namespace ElviRa.Web.Models.Conversations {
    public class ExpressionImageViewModel : SmartViewModel {
        public string Name { get; private set; }
        public string Href { get; private set; }
        public string OidToken { get; private set; }

        public ExpressionImageViewModel(ExpressionImage expressionImage) {
            Name = expressionImage.Name;
            Href = new V1Url(ExpressionImageHandler.GetURLForAsset(false, Helper.ToOid(expressionImage.OidToken))).ToString();
            OidToken = expressionImage.OidToken;
        }
    }
}

namespace ElviRa.Web.DomainServices.PrintCard {
    using System.Collections.Generic;
    using ElviRa.Web.Models;
    
    /// <summary>
    /// This interface is a Service layer provider for print cards. It manages how
    /// print cards are rendered for general assets like portfolio items and stories.
    /// It also names how a print card is to be displayed as.
    /// </summary>
    public interface IPrintCardGetService {

        /// <summary>
        /// Both queries are keyed by a profile path, which appears to hold the print card settings.
        /// </summary>
        AssetSummary QueryForSummary(string profilePath);
        /// <summary>
        /// cardsPerPage and cardsPerRow set the layout of the cards returned for the chosen columns
        /// and asset types.
        /// </summary>
        IList<PrintCard> QueryForCertainColumns(string profilePath, IEnumerable<string> columns, IEnumerable<string> assetTypes, int cardsPerPage, int cardsPerRow);
    }
}

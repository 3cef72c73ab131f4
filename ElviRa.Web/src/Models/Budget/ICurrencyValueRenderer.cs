/*
 * Formats a double as currency text using a given symbol.
 */
namespace ElviRa.Web.Models.Budget {
    public interface ICurrencyValueRenderer {
        string RenderAsCurrency(double value, string currencySymbol);
    }
}

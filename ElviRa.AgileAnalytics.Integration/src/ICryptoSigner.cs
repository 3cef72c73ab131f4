/*
 * Signs a text and checks a signature against it; CryptoSigner implements it.
 */
namespace ElviRa.AgileAnalytics.Integration {
    public interface ICryptoSigner {
        string Sign(string document);
        bool IsValid(string document, string signature);
    }
}

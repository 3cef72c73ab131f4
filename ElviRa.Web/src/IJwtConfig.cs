/*
 * JWT settings: JwkUri, the issuer, and the valid audience, as strings.
 */
namespace ElviRa.Web;

public interface IJwtConfig
{
    string JwkUri { get; }
    string JwtIss { get; }
    string JwtValidAud { get; }
}

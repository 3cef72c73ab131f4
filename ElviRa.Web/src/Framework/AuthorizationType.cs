/*
 * Three authorization requirements; NotRequired comes first, so it is the default value.
 */
using System.Security.Principal;
using ElviRa.Web.UIMeta;

namespace ElviRa.Web.Framework {
    public enum AuthorizationType {
        NotRequired,
        MustBeAuthorized,
        MustNotBeAuthorized
    }
}

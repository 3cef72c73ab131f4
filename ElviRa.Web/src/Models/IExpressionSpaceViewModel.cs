/*
 * Describes an expression space: its name, token and follow state, and the links for the space,
 * its followers and unfollowing.
 */
namespace ElviRa.Web.Models {
    public interface IExpressionSpaceViewModel {
        string Name {get;}
        string OidToken { get; }
        bool IsFollowed { get; }
        string AjaxHref { get; }
        string Href { get; }
        string FollowersHref { get; }
        string UnfollowHref { get; }
    }
}

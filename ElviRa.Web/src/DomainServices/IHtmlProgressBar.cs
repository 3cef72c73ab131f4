/*
 * Minimal progress bar that exposes a caption and a percent, both as strings.
 */
namespace ElviRa.Web.DomainServices {
	public interface IHtmlProgressBar {
		string Caption { get; }
		string Percent { get; }
	}
}

/*
 * Renders a string as PNG bytes, optionally with height, width and a margin that defaults to 4.
 */
namespace ElviRa.Web.DomainServices {
	public interface IQRCodeGenerator {
		byte[] GeneratePng(string data);
		byte[] GeneratePng(string data, int height, int width, int margin = 4);
	}
}

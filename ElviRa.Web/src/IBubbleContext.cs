/*
 * Exposes the bubble selection as a string.
 */
namespace ElviRa.Web;

public interface IBubbleContext
{
    string Bubble { get; }
}

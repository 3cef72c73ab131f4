/*
 * Horizontal alignment: left, center, or right.
 */
namespace ElviRa.Web;

public enum Justification
{
    Left,
    Center,
    Right
}

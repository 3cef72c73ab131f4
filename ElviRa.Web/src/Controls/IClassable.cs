/*
 * Lets a control take an extra CSS class name.
 */
namespace ElviRa.Web.Controls;

public interface IClassable
{
    void AddClass(string cssclass);
}

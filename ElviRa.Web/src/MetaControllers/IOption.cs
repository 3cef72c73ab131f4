/*
 * A pair of strings: a key and a value.
 */
namespace ElviRa.Web.MetaControllers
{
    public interface IOption
    {
        string Key { get; }
        string Value { get; }
    }
}

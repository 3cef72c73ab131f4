/*
 * Sort direction; Ascending is the default value, 0.
 */
namespace ElviRa
{
    public enum Order
    {
        Ascending,
        Descending
    }
}

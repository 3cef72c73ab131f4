/*
 * Date and time units, from year down to millisecond.
 */
namespace ElviRa.Relational
{
    public enum DatePart
    {
        Year,
        Quarter,
        Month,
        Day,
        Week,
        Hour,
        Minute,
        Second,
        Millisecond
    }
}

/*
 * Returns isNull for null or DB.Null, otherwise casts subject to T.
 */
namespace ElviRa
{
	public static class NullExtensions
	{
		public static T IfNull<T>(this object subject, T isNull)
		{
			if (subject == null || subject == DB.Null)
			{
				return isNull;
			}
			else
			{
				return (T)subject;
			}
		}
	}
}

/*
 * Captures the highest Audit ID at construction time, to serve as a reference point.
 */
using ElviRa.Morpheus.Sql;

namespace ElviRa.Morpheus
{
	public class Moment
	{
		public int Id { get; private set; }

		public Moment(EnterpriseConnection connection)
		{
			Id = connection.GetValue<int>(@"select MAX(ID) as ID from Audit");
		}
	}
}

/*
 * Plain data holder pairing an object identifier with the name shown for it.
 */
namespace ElviRa.Web.Gadgets
{
	public class TaskAndTestBoardColorListValue
	{
        public Oid Oid { get; set; }
        public string DisplayName { get; set; }
    }
}

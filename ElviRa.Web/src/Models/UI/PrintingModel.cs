/*
 * Holds one flag that decides whether print buttons are shown.
 */
namespace ElviRa.Web.Models.UI
{
	public class PrintingModel
	{
		public bool ShowPrintButtons { get; set; }
	}
}

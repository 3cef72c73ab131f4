/*
 * The modes a control can be in: view, edit, add or close.
 */
namespace ElviRa.Web;

public enum ControlMode
{
	View,
	Edit,
	Add,
	Close
}

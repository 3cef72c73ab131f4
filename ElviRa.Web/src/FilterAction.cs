/*
 * Filter actions: include, exclude, remove, set, and the existence tests.
 */
namespace ElviRa.Web;

public enum FilterAction
{
	Include,
	Exclude,
	Remove,
	Set,
	NotExist,
	Exist
}

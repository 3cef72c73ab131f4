/*
 * Exposes the scope context rollup as a string.
 */
namespace ElviRa.Web;

public interface IScopeContext
{
	string ScopeContextRollup { get; }
}

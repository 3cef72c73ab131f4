/*
 * Handles one API request: the target is read from the dispatch context and the output goes to the
 * writer.
 */
namespace ElviRa.Web.Api;

public interface IApiProcessor
{
	void Process(IDispatchContext ctx, IApiWriter writer);
}

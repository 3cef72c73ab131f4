/*
 * Resolves the story board service from the service locator on every call instead of holding an
 * instance.
 */
using System.Web;
using ElviRa.Models;
using ElviRa.ServiceLocator;

namespace ElviRa.Web.Gadgets.StoryBoard
{
	public class RetrieveStoryBoardService : IRetrieveStoryBoardService
	{
		public IStoryBoardService GetService()
		{
			return Locator.Resolve<IStoryBoardService>();
		}
	}
}

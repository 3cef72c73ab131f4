/*
 * Board color service for task boards; it gets its color-by relation from the task board service
 * and inherits all palette logic from BoardColorService.
 */
using ElviRa.ServiceLocator;
using ElviRa.Web.Config;
using ElviRa.Web.DomainServices.Coloring;
using ElviRa.Web.Gadgets.Boards;
using ElviRa.Web.Models;
using ElviRa.Web.Util;

namespace ElviRa.Web.Gadgets.TaskBoard 
{
	public class TaskBoardColorService : BoardColorService {
		public TaskBoardColorService(ITaskBoardService boardService, ServicesFrontEnd services, IContextManager contextManager, ILocalizer localizer) : base(boardService, services, contextManager, localizer) {
		}
	}
}

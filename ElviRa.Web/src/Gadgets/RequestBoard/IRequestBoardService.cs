/*
 * Request board service: card column names, group-by relation with ordering and the placement of
 * ungrouped items, the current project, pivot lists, scope context, localized labels, policy text
 * and config saving.
 */
using System.Collections.Generic;
using ElviRa.Web.Config;
using ElviRa.Web.Gadgets.Boards;
using ElviRa.Web.Models;

namespace ElviRa.Web.Gadgets.RequestBoard
{
    public interface IRequestBoardService : IBasicBoardService, ICustomColumnConfiguration
    {
        IEnumerable<RequestBoardCustomizerViewModel.Column> GetColumnNamesForCardCustomization();
        IAttributeDefinition GroupByRelation { get; }
        bool ReverseOrder { get; }
        bool IsNoneGroupedOnBottom { get; }
        Oid CurrentProjectOid { get; }
        RequestBoardPivotList GetAllListsAndValues();
        RequestBoardPivotList GetListTypesAndValues();
        /// <summary>
        /// Takes a panel id and returns another IRequestBoardService, as
        /// IEpicBoardService.ForInstance does.
        /// </summary>
        IRequestBoardService ForInstance(string panelId);
        void SaveConfig(RequestBoardConfig config);
        OidCollection GetScopeContext();
        IDictionary<string, string> LocalizedStaticValues { get; }
        string PolicyDescription();
    }
}

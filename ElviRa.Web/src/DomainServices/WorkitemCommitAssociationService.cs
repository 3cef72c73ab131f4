/*
 * Moves change sets onto a workitem and reports the move to an external delivery service.
 * Associate looks up the workitem number and the commit references of the chosen change sets, then
 * posts them with the current member's details to the configured service on a background thread.
 * It then appends the workitem to each change set's PrimaryWorkitems in one batch save. The HTTP
 * call is queued rather than awaited, so the local save runs whatever its outcome.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Formatting;
using Newtonsoft.Json;
using ElviRa.Integrations.DeliveryInsights;
using ElviRa.Retrieval;
using ElviRa.Utility;
using ElviRa.Web.Config;
using ElviRa.Web.Models;
using ElviRa.Web.Persistence;
using ElviRa.Web.Util;
using ElviRa.Utility.Threadsafe;
using System.Web.Mvc;
using ElviRa.Utility.Extensions;

namespace ElviRa.Web.DomainServices {

    public class WorkitemCommitAssociationService : IWorkitemCommitAssociationService {
        private readonly IAssetSaver _assetSaver;
        private readonly IMappingBuilder _query;
        private readonly ILocalizer _loc;
        private readonly IDataRetriever _dataRetriever;
        private readonly IDeliveryInsightsConfigStorage _configStorage;
        private IMemberService _memberService;
        private readonly BackgroundThread _backgroundThread;

        public WorkitemCommitAssociationService(IAssetSaver assetSaver, IMappingBuilder query, ILocalizer loc,
            IDataRetriever dataRetriever, IDeliveryInsightsConfigStorage configStorage,
            IMemberService memberService, BackgroundThread backgroundThread)
        {
            _assetSaver = assetSaver;
            _query = query;
            _loc = loc;
            _dataRetriever = dataRetriever;
            _configStorage = configStorage;
            _memberService = memberService;
            _backgroundThread = backgroundThread;
        }

        public ActionResult Associate(Oid oidOfTarget, OidCollection oidsToMove) {
            // When the RunSilent setting is on, nothing is sent and no change set is moved.
            if (Config.AppSettings.RunSilent) {
                return new EmptyResult();
            }

            var workitemNumber = GetWorkitemNumberFromOid(oidOfTarget);
            List<string> commitShas = GetCommitShasFromOids(oidsToMove);

            AssociateCtm(workitemNumber, commitShas);

            return AssociateLifeCycle(oidsToMove, oidOfTarget);
        }

        private List<string> GetCommitShasFromOids(OidCollection commitOids) {
            var commitShas = new List<string>();
            // Only writable change sets among the given oids are kept. Oids of other types and
            // read-only ones are dropped, so the list can be shorter than the input, or empty.
            IList<ChangeSet> results = _query.For<ChangeSet>().Where(s => s.Oid, commitOids)
                .Where(s => s.AssetType, "ChangeSet")
                .Where(s => s.IsReadOnly, false)
                .Retrieve();
            results.ForEach(c => commitShas.Add(c.Reference));
            return commitShas;
        }

        private string GetWorkitemNumberFromOid(Oid workitemOid) {
            var query = new Query2(workitemOid);
            query.Select("Number");
            var workitem = _dataRetriever.Retrieve(query).Assets.FirstOrDefault();

            // A missing workitem stops the whole association before any request or save happens.
            if (workitem == null) {
                throw new Exception("No Workitem found with oid of " + workitemOid.Token);
            }
            return workitem.GetAttributeValue("Number").ToString();
        }

        private void AssociateCtm(string workitemNumber, List<string> commitShas) {
            var deliveryConfig = _configStorage.GetGlobalConfig();
            var ctmToken = deliveryConfig.ContinuumInstanceToken;
            var userDetails = GetUserDetails();
            var instanceUrl = new V1Url("~/");
            var ctmUrl = deliveryConfig.ContinuumInstanceUrl.AddPath("api/associate_commits_to_v1_workitem");

            Dictionary<string, object> data = new Dictionary<string, object>
            {
                {"token", ctmToken},
                {"commit_shas", commitShas},
                {"workitem_associated_by", userDetails},
                {"workitem_number", workitemNumber},
                {"instance_url", instanceUrl.FullUri.AbsoluteUri}
            };

            ObjectContent content = new ObjectContent(data.GetType(), data, new JsonMediaTypeFormatter());

            // The request runs on the background thread and blocks only that thread; its response
            // is not inspected.
            _backgroundThread.Post(() => {
                using (var client = new System.Net.Http.HttpClient()) {
                    client.PostAsync((string)ctmUrl, content).GetAwaiter().GetResult();
                }
            });
        }

        private Dictionary<string, string> GetUserDetails() {
            Member currentUser = _memberService.CurrentlyLoggedIn();
            var userDetails = new Dictionary<string, string>();
            userDetails["name"] = currentUser.DisplayName;
            userDetails["email"] = currentUser.Email;
            userDetails["oid"] = currentUser.Oid.Token;

            return userDetails;
        }

        private EmptyResult AssociateLifeCycle(OidCollection oidsToMove, Oid oidOfTarget) {
            // The change comment comes from a localized resource. The change sets are picked by
            // the same filter used for the commit references, so both steps act on the same set
            // unless the data changed between the queries.
            ElviRa.Services.IBatchSave builder = _assetSaver.SaveBatch(ElviRa.Services.SaveReason.SaveAsset, _loc.Resolve("ChangeComment'MoveTo'Workitem"));
            _query.For<ChangeSet>()
                .Where(s => s.Oid, oidsToMove).Where(s => s.AssetType, "ChangeSet").Where(s => s.IsReadOnly, false)
                .Retrieve()
                .Do(dto => {
                    // Adds the target's token to the change set's existing primary workitems
                    // rather than replacing them.
                    dto.PrimaryWorkitems = dto.PrimaryWorkitems.Append(oidOfTarget.Token);
                })
                .BatchSave(builder);

            builder.Execute();
            return new EmptyResult();
        }
    }
}

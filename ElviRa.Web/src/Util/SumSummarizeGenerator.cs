using System;
using System.Collections;
using System.Data;
using ElviRa.Profile;

namespace ElviRa.Web.Util {
    /// <summary>
    /// build a dataset which is a sum of other datasets
    /// </summary>
	public class SumSummarizeGenerator : SummarizeGenerator {
        /// <summary>
        /// generate the data
        /// </summary>
        /// <param name="ds">input data</param>
		public override void Execute(DataSet ds) {
			// Each key must name a summary already placed in BubbleList by an earlier generator,
			// e.g. "Summary_Open_Simple"; a missing key fails here.
			string Summaries = Config["Summaries"].Value;
			string[] summaryKeys = Summaries.Split(',');
			ArrayList summariesList = new ArrayList();
            foreach (string key in summaryKeys) {
				Summary summary = (Summary)BubbleList[key][0];
				summariesList.Add(summary);
			}
			Summary[] summaries = (Summary[])summariesList.ToArray(typeof(Summary));
			// The combined summary is stored under a "_Sum" key, so it does not clash with the
			// "_Simple" key of a single summary.
			Summary s = new SummedSummary(summaries);

			BubbleList.Add("Summary_" + Title + "_Sum", s);

			if (BuildTable) {
				DataTable t = ConvertSummaryToDataTable(ds, s, Config);

				ds.Tables.Add(t);
			}
		}
	}
}

using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using ElviRa.Utility;
using ElviRa.Utility.Extensions;

namespace ElviRa {
    public static class CubeQuery {

        /// <summary>
        /// Converts a Duration Unit into a corresponding time interval for use in timeline creation.
        /// Hours and minutes are not supported because a timeline calculated at hour or minute level of
        /// detail would contain thousands if not millions of values per interval when only danger
        /// of several dozen or several hundred.
        /// </summary>
        /// <param name="unit">The unit field from a Duration value.</param>
        /// <returns>The corresponding TimeInterval for Days, Months, or Weeks; TimeInterval.Day otherwise. </returns>
        public static TimeInterval FromDurationUnit(Duration.Unit unit) {
            // Any unit other than Days, Weeks or Months falls back to days.
            switch(unit) {
                case Duration.Unit.Days: return TimeInterval.Day;
                case Duration.Unit.Months: return TimeInterval.Month;
                case Duration.Unit.Weeks: return TimeInterval.Week;
                default: return TimeInterval.Day;
            }
        }

        /// <summary>
        /// Given a start and end date, create a timeline using the specified interval and multiplier to manipulate
        /// the spacing of each date.
        /// </summary>
        public static DataTable CreateTimeDimension(string title, DateTime startDate, DateTime endDate, TimeInterval interval, int multiplier, bool skipWeekends, bool includeStart = false) {
            //If not day by 1, then don't skip weekends to avoid uneven data points along the timeline
            if(interval != TimeInterval.Day || multiplier != 1)
                skipWeekends = false;

            DataTable timeline = new DataTable(title);
            timeline.Columns.Add("Number", typeof(int));
            timeline.Columns.Add("Begin", typeof(DateTime));
            timeline.Columns.Add("End", typeof(DateTime));
            timeline.Columns.Add("Display", typeof(string));

            // A multiplier below 1 would never move periodStart forward, so the loop could not
            // end; an empty table is returned instead.
            if(multiplier < 1) //check if there was some date calculation error so avoid locking up
                return timeline;

            // With includeStart the first period starts one interval before startDate plus a day,
            // so startDate falls inside that first period.
            DateTime periodStart = (includeStart) ? DateIncrement(interval, startDate, -multiplier).AddDays(1) : startDate;
            int timeNumber = 0;

            // Each period's End becomes the next period's Begin, so periods touch without gaps.
            // The last period is clipped to endDate.
            while(periodStart < endDate) {
                DateTime periodEnd = DateIncrement(interval, periodStart, multiplier);

                //If the periodEnd is past the endDate, cap it to the end date
                if(periodEnd >= endDate)
                    periodEnd = endDate;

                //If weekends are skipped, skip ahead until periodEnd is not a Sunday or Monday
                while(skipWeekends && (periodEnd.DayOfWeek == DayOfWeek.Sunday || periodEnd.DayOfWeek == DayOfWeek.Monday))
                    periodEnd = DateIncrement(TimeInterval.Day, periodEnd, 1);

                string display = new DB.DateTime(periodEnd).ToString(-1);
                timeline.Rows.Add(timeNumber, periodStart, periodEnd, display);

                //Next period start should be the end of the last period
                periodStart = periodEnd;
                timeNumber++;
            }

            return timeline;
        }

        public static DataTable CreateTimeDimension(string title, TimeInterval interval, DateTime start, int periods, bool skipWeekends, bool includeStart = false) {
            return CreateTimeDimension(title, interval, start, periods, 1, skipWeekends, includeStart);
        }

        public static DataTable CreateTimeDimension(string title, TimeInterval interval, DateTime start, int periods, int multiplier, bool skipWeekends, bool includeStart = false) {
            //If not day by 1, then don't skip weekends to avoid uneven data points along the timeline
            if(interval != TimeInterval.Day || multiplier != 1)
                skipWeekends = false;

            //Create the columns for the timeline datatable
            DataTable timeline = new DataTable(title);
            timeline.Columns.Add("Number", typeof(int));
            timeline.Columns.Add("Begin", typeof(DateTime));
            timeline.Columns.Add("End", typeof(DateTime));
            timeline.Columns.Add("Display", typeof(string));

            // Periods below 1 yield an empty table for the same reason, and so does a multiplier
            // below 1.
            if(multiplier < 1 || periods < 1) //check if there was some date calculation error so avoid locking up the system
                return timeline;

            //When including start, add another end date to include the range that includes the start date
            //We will skip adding this to the table, but we want to simulate the existing beginning of the
            //timeline for the 2-date starting point.
            if(includeStart) {
                ++periods;
                start = DateIncrement(interval, start, -multiplier).AddDays(1);
            }

            //Start adding the end dates for each specified period
            DateTime periodStart = start;
            for(int i = 0; i < periods; ++i) {
                // Each End is computed from the fixed start, not chained from the previous End.
                // This keeps month steps from drifting; chaining from Jan 31 would give Feb 28 and
                // then Mar 28.
                DateTime periodEnd = DateIncrement(interval, start, multiplier * (i + 1));

                //If this is a day period and we are supposed to skip weekends, and the target is actually a weekend
                //then skip adding a row by simulating that the day has been skipped (i.e, we don't "i--" because then
                //we wouldn't satisfy the number of periods requested.
                if(!skipWeekends || (periodEnd.DayOfWeek != DayOfWeek.Sunday && periodEnd.DayOfWeek != DayOfWeek.Monday)) {
                    string display = new DB.DateTime(periodEnd).ToString(-1);
                    timeline.Rows.Add(i, periodStart, periodEnd, display);
                    periodStart = periodEnd;
                }
            }

            return timeline;
        }


        public static DateTime DateIncrement(TimeInterval interval, DateTime start, int periods) {
            switch(interval) {
                case TimeInterval.Day: return start.AddDays(periods);
                // Weeks are always seven calendar days, and no calendar or culture week rules
                // apply.
                case TimeInterval.Week: return start.AddDays(periods * 7);
                case TimeInterval.Month: return start.AddMonths(periods);
            }
            // Any TimeInterval value that is not listed above reaches this throw.
            throw new ArgumentOutOfRangeException("interval", interval, "Unsupported TimeInterval value");
        }

        public static string DataTableColumnName(this IAttributeDefinition def) {
            // Dots in attribute tokens become underscores so the token can be used as a DataTable
            // column name.
            return def.Token.Replace(".", "_");
        }

        #region Flatten AssetList to DataTable
        static void AddMultipleAssetsToTable(DataTable table, AttributeSelection sel, Asset a, int depth, IAttributeDefinition multivalue, Oid parent) {
            // Three trailing columns follow the selected attributes, in this order: Depth, _ID,
            // _Parent. Their order must match the columns added in RetrieveDataTable.
            const int identityfields = 3;
            object[] values = new object[sel.Count + identityfields];

            IAttribute multi = a.GetAttribute(multivalue);
            // An item with no multivalue entries still gets one row, with null in the multivalue
            // column, so it does not disappear from the table.
            if (multi.Values.Count == 0) {
                for (int i = 0; i < sel.Count; ++i) {
                    if (sel[i] == multivalue)
                        values[i] = DB.Null;
                    else
                        values[i] = GetDataValueFromAttribute(a.GetAttribute(sel[i]));
                }
                AppendIdentity(a.Oid, depth, parent, sel.Count, values);
                table.Rows.Add(values);
                return;
            }

            // One row is written per multivalue entry, so rows for the same item repeat every
            // other value. The values array is reused across rows.
            foreach (Oid m in multi.Values) {
                for (int i = 0; i < sel.Count; ++i) {
                    if (sel[i] == multivalue)
                        values[i] = (int)m.Key;
                    else
                        values[i] = GetDataValueFromAttribute(a.GetAttribute(sel[i]));
                }
                AppendIdentity(a.Oid, depth, parent, sel.Count, values);
                table.Rows.Add(values);
            }
        }
        static void AppendIdentity(Oid me, int depth, Oid parent, int offset, object[] values) {
            values[offset] = depth;
            values[offset + 1] = (int)me.Key;
            // Top-level rows get -1 as their parent, because they have no parent Oid.
            values[offset + 2] = (parent.IsNull) ? -1 : (int)parent.Key;
        }
        static void AddSingleAssetToTable(DataTable table, AttributeSelection sel, Asset a, int depth, Oid parent) {
            const int identityfields = 3;
            object[] values = new object[sel.Count + identityfields];

            for (int i = 0; i < sel.Count; ++i)
                values[i] = GetDataValueFromAttribute(a.GetAttribute(sel[i]));
            AppendIdentity(a.Oid, depth, parent, sel.Count, values);

            table.Rows.Add(values);
        }

        static void TreeAssetListToDataTable(DataTable table, AttributeSelection sel, AssetList list, int depth, IAttributeDefinition multivaluedef, Oid parent) {
            for (int i = 0; i < list.Count; ++i) {
                Asset a = list[i];
                if (multivaluedef == null)
                    AddSingleAssetToTable(table, sel, a, depth, parent);
                else
                    AddMultipleAssetsToTable(table, sel, a, depth, multivaluedef, parent);

                // Depth-first order: each item's children are written directly after it, one depth
                // level deeper.
                if (a.Children != null && a.Children.Count > 0)
                    TreeAssetListToDataTable(table, sel, a.Children, depth + 1, multivaluedef, a.Oid);
            }
        }
        static Type GetDataColumnTypeFrom(IAttributeDefinition attribdef) {
            switch (attribdef.AttributeType) {
                case AttributeType.Relation: return typeof(int);
                case AttributeType.Date: return typeof(DateTime);
                case AttributeType.Numeric: return typeof(double);
                case AttributeType.Text: //fall thru
                case AttributeType.LocalizerTag: return typeof(string);
                case AttributeType.Boolean: return typeof(bool);
                case AttributeType.State: return typeof(int);
                case AttributeType.LongInt: return typeof(long);
                case AttributeType.Opaque: return typeof(int);
            }
            throw new DataException(string.Format("Cannot retrieve attribute type '{0}' in DataTable: {1}", attribdef.AttributeType, attribdef.Token));
        }
        static object GetDataValueFromAttribute(IAttribute attrib) {
            if (attrib == null) return null;

            object val = attrib.Value;
            if (attrib.Definition.AttributeType == AttributeType.Relation) {
                val = ((Oid)val).Key;
            }
            return val;
        }

        public static DataTable RetrieveDataTable(string Title, IQuery2 q, Services svc) {
            if (q.GroupQueries.Any())
                throw new V1Exception("Multi-Level Query not supported.");

            AssetList list = svc.Retrieve(q).Assets;
            return RetrieveDataTable(Title, q, list);
        }

        public static DataTable RetrieveDataTable(string Title, IQuery2 q, AssetList assets) {
            if (q.GroupQueries.Any())
                throw new V1Exception("Multi-Level Query not supported.");

            DataTable t = new DataTable(Title);

            IAttributeDefinition multivaluedef = null;
            AttributeSelection sel = FlatAttributeSelection(q);

            for (int i = 0; i < sel.Count; ++i) {
                IAttributeDefinition attrdef = sel[i];
                // If several selected attributes are multivalue, only the last one causes rows to
                // be expanded.
                if (attrdef.IsMultivalue)
                    multivaluedef = attrdef;

                string columnName = attrdef.DataTableColumnName();
                Type columnType = GetDataColumnTypeFrom(attrdef);

                t.Columns.Add(columnName, columnType);
            }
            t.Columns.Add("Depth", typeof(int));
            t.Columns.Add("_ID", typeof(int));
            t.Columns.Add("_Parent", typeof(int));

            TreeAssetListToDataTable(t, sel, assets, 1, multivaluedef, Oid.Null);
            // AcceptChanges marks all added rows as unchanged, so callers see no pending row
            // state.
            t.AcceptChanges();

            return t;
        }

        /// <summary>
        /// The selection from each level of the subquery chain is merged in order into a single
        /// flat list of columns.
        /// </summary>
        static AttributeSelection FlatAttributeSelection(IQuery2 q) {
            AttributeSelection sel = new AttributeSelection();
            while (q != null) {
                sel.Add(q.Selection);
                q = q.SubQuery;
            }
            return sel;
        }
        #endregion

        #region Filtering against bounded range
        public static void FilterToTimeBounds(IQuery2 query, DataTable timeDimension, IAttributeDefinition dateDef) {
            if (timeDimension.Rows.Count == 0)
                return;

            // Keeps dates within the bounds: dateDef <= max and dateDef >= min.
            query.Filter2.AddOperatorTerm(OpType.LessThanOrEqual, false, dateDef, MaxDate(timeDimension));
            query.Filter2.AddOperatorTerm(OpType.GreaterThanOrEqual, false, dateDef, MinDate(timeDimension));
        }

        public static void FilterToTimeBounds(IQuery2 query, DataTable timeDimension, IAttributeDefinition beginDateDef, IAttributeDefinition endDateDef) {
            if (timeDimension.Rows.Count == 0)
                return;

            // Keeps spans that overlap the bounds: begin <= max and (no end or end >= min).
            query.Filter2.AddOperatorTerm(OpType.LessThanOrEqual, false, beginDateDef, MaxDate(timeDimension));
            var or = query.Filter2.Or();
            or.AddOperatorTerm(OpType.Equal, true, endDateDef, DB.Null);
            or.AddOperatorTerm(OpType.GreaterThanOrEqual, false, endDateDef, MinDate(timeDimension));
        }

        static DateTime MinDate(DataTable timeDimension) {
            var col = timeDimension.Columns["Begin"];
            return timeDimension.Rows.Cast<DataRow>()
                .Select(row => (DateTime)row[col])
                .Min();
        }

        static DateTime MaxDate(DataTable timeDimension) {
            var col = timeDimension.Columns["End"];
            return timeDimension.Rows.Cast<DataRow>()
                .Select(row => (DateTime)row[col])
                .Max();
        }
        #endregion

        #region Projecting based on a timeline (for Cumulative Flow)
        class GroupedEntryWithTime {
            public string[] Groups { get; set; }
            public DB.Real[,] Data { get; set; } //time interval x sum definitions

            public GroupedEntryWithTime(string[] groups, int intervals, int sums) {
                this.Groups = groups;
                Data = new DB.Real[intervals, sums];
            }
            public string GetKey() {
                return string.Join("|", Groups);
            }
            public void Add(int time, int sum, DB.Real value) {
                DB.Real entry = Data[time, sum];
                // A cell starts as null and takes the first value as is, so a period with no
                // contributions stays null rather than 0.
                Data[time, sum] = entry.IsNull ? value : (DB.Real)(entry.ToDouble() + value.ToDouble());
            }
        }

        public static DataTable SumGroupedByTime(string title, DataTable timeDimension, AssetList details, IAttributeDefinition beginDateDef, IAttributeDefinition endDateDef, IAttributeDefinition[] sumDefs, DateTime futureCutoff) {
            return SumGroupedByTime(title, timeDimension, details, beginDateDef, endDateDef, sumDefs, null, futureCutoff, false);
        }

        public static DataTable SumGroupedByTime(string title, DataTable timeDimension, AssetList details, IAttributeDefinition dateDef, IAttributeDefinition[] sumDefs, DateTime futureCutoff) {
            return SumGroupedByTime(title, timeDimension, details, dateDef, null, sumDefs, null, futureCutoff, true);
        }

        public static DataTable SumGroupedByTime(string title, DataTable timeDimension, AssetList details, IAttributeDefinition beginDateDef, IAttributeDefinition endDateDef, IAttributeDefinition[] sumDefs, IEnumerable<IAttributeDefinition> groupDefs, DateTime futureCutoff, bool pointEvents) {
            DataRowCollection timelineRows = timeDimension.Rows;
            int timelineCount = timelineRows.Count;
            int totalSums = sumDefs.Length;
            // Multivalue group attributes are dropped, since they give no single value to key a
            // group on.
            var validGroupDefs = (groupDefs ?? Enumerable.Empty<IAttributeDefinition>()).Where(x => !x.IsMultivalue).ToArray();
            int totalGroups = validGroupDefs.Length;

            // We stop projections when the Timeline is complete.  If any Timeline entry's Begin value is past the future cutoff date, stop counting at that point
            int maxTimelineIndex = timelineCount;
            int timelineBeginIndex = timeDimension.Columns.IndexOf("Begin");

            // Before we do anything else, find the first Timebox that starts after the future cutoff, so we know when the level is over
            for (int i = 0; i < timelineCount; ++i) {
                DataRow tRow = timelineRows[i];
                var tBegin = (DateTime)tRow[timelineBeginIndex];
                // maxTimelineIndex becomes the index of the first period that begins after
                // futureCutoff; that period and all later ones receive no sums.
                if (futureCutoff < tBegin) {
                    maxTimelineIndex = i;
                    break; //easy optimization
                }
            }

            //Now that we know the timeline indexes, create the records for each timebox
            var accumulator = new Dictionary<string, GroupedEntryWithTime>();
            // With no periods before the cutoff there is nothing to accumulate, and every sum cell
            // in the result is left null.
            if (timeDimension.Rows.Count > 0 && maxTimelineIndex > 0) {
                foreach (Asset detail in details) {
                    //The storyBeginDate must be after the beginning of the timeline
                    DateTime storyBeginDate = (DateTime)detail.GetAttributeValue(beginDateDef);
                    DateTime? storyEndDate = detail.GetAttributeValueOrDefault<DateTime?>(endDateDef);

                    DateTime dateMinInTimeline = (DateTime)timeDimension.Rows[0]["Begin"];
                    DateTime dateMaxInTimeline = (DateTime)timeDimension.Rows[timeDimension.Rows.Count - 1]["End"];

                    //if the storyBeginDate is after the end of the timeline, skip this story.
                    if (storyBeginDate > dateMaxInTimeline)
                        continue;

                    //if there is a storyEndDate and its before the timeline begins, skip this story
                    if (storyEndDate < dateMinInTimeline)
                        continue;

                    //Collect the group name values
                    var groups = new string[totalGroups];
                    for (int i = 0; i < totalGroups; i++) {
                        object val;
                        bool present = detail.TryGetAttributeValue(validGroupDefs[i], out val);
                        if (present) {
                            if (validGroupDefs[i].AttributeType == AttributeType.Relation)
                                groups[i] = ((Oid)val).Momentless.Token;
                            else
                                groups[i] = val.ToString();
                        }
                        else
                            groups[i] = "";
                    }

                    //Create the group EntryWithTime
                    var etemp = new GroupedEntryWithTime(groups, maxTimelineIndex, totalSums);
                    // Group values are joined with '|', so a value that itself contains '|' can
                    // produce the same key as a different group combination.
                    var etempKey = etemp.GetKey();
                    GroupedEntryWithTime entry;
                    if (!accumulator.TryGetValue(etempKey, out entry)) {
                        accumulator.Add(etempKey, etemp);
                        entry = etemp;
                    }

                    //Determine the index into the time dimension table (time box) closest to the story's begin date
                    int? storyBeginIndex = FindTimelineIndexByDate(timeDimension, storyBeginDate);
                    int? storyEndIndex = FindTimelineIndexByDate(timeDimension, storyEndDate);

                    //The End Index is the first timeline range that contains the end time. If it doesn't find it, then it's still in progress, 
                    int storyEndLoopIndex = (pointEvents) ? (storyBeginIndex.HasValue ? storyBeginIndex.Value + 1 : 0) : storyEndIndex.GetValueOrDefault(maxTimelineIndex);
                    storyEndLoopIndex = Math.Min(storyEndLoopIndex, maxTimelineIndex);

                    //add all sums for all time ranges up to the end point (or current time if end point not found)
                    for (int time = storyBeginIndex.GetValueOrDefault(); time < storyEndLoopIndex; time++) {
                        for (int sum = 0; sum < totalSums; sum++) {
                            object val;
                            detail.TryGetAttributeValue(sumDefs[sum], out val);
                            var sumVal = new DB.Real(val);
                            // NaN values are dropped as well, so one bad value cannot turn a whole
                            // bucket into NaN.
                            if (!sumVal.IsNull) { //pre-check the nullability or else the double conversion below will fail later in DB.Real.cast
                                double valueDouble = sumVal.ToDouble();
                                if (!double.IsNaN(valueDouble))
                                    entry.Add(time, sum, (DB.Real)valueDouble);
                            }
                        }
                    }
                }
            }

            //Construct the Datatable to return container for the hierarchy dimension, time dimension, and the values
            var table = new DataTable(title);

            //Add the time column name.
            table.Columns.Add("Display", timeDimension.Columns["Display"].DataType);

            //Get the column names for the grouped column defintions.
            foreach (IAttributeDefinition attr in validGroupDefs)
                table.Columns.Add(attr.DataTableColumnName(), typeof(string));
            //Finally, the column names for the sum columns
            foreach (IAttributeDefinition attr in sumDefs)
                table.Columns.Add(attr.DataTableColumnName(), typeof(double));

            //Add row values for each Timebox for each accumulated (Group-Value, EntryWithTime)
            DataRowCollection results = table.Rows;
            object[] values = new object[table.Columns.Count];
            for (int i = 0; i < timelineCount; ++i) {
                DataRow row = timelineRows[i];
                values[0] = row["Display"];

                // Rows are emitted period by period, one row per group, all from a single reused
                // values array. With 3 periods and 2 groups the result has 6 rows.
                foreach (var entry in accumulator) {
                    //Produce the the entry.
                    string[] entryGroups = entry.Value.Groups;
                    DB.Real[,] entryData = entry.Value.Data;

                    for (int j = 0; j < totalGroups; j++)
                        values[j + 1] = entryGroups[j];   //add group values

                    //Timeboxes past maxTimelineIndex get null as their sum values
                    for (int s = 0; s < totalSums; ++s)
                        values[1 + totalGroups + s] = i < maxTimelineIndex ? entryData[i, s].Value : DBNull.Value;

                    results.Add(values);
                }
            }

            //Done.
            return table;
        }
        #endregion

        #region grouping and summation
        class GroupedEntry {
            public string[] Groups { get; set; }
            public DB.Real[] Data { get; set; } //sum definitions

            public GroupedEntry(string[] groups, int sums) {
                this.Groups = groups;
                this.Data = new DB.Real[sums];
            }
            public string GetKey() {
                return string.Join("|", Groups);
            }
            public void Add(int sum, DB.Real value) {
                DB.Real entry = Data[sum];
                Data[sum] = entry.IsNull ? value : (DB.Real)(entry.ToDouble() + value.ToDouble());
            }
        }


        public static DataTable SumGroupedByAttrs(string title, AssetList details, IAttributeDefinition[] sumDefs, IAttributeDefinition[] groupDefs) {
            int totalSums = sumDefs.Length;
            var validGroupDefs = groupDefs.Where(x => !x.IsMultivalue).ToArray();
            int totalGroups = validGroupDefs.Length;

            var accumulatedResults = new Dictionary<string, GroupedEntry>();
            details.ForEach(detail => {
                //Collect the group name values
                var groups = new string[totalGroups];
                for (int i = 0; i < totalGroups; i++) {
                    object val;
                    bool present = detail.TryGetAttributeValue(validGroupDefs[i], out val);
                    if (present) {
                        // Unlike the time-based grouping, relation values here are grouped by
                        // their string form, not by their momentless token.
                        groups[i] = val.ToString();
                    }
                    else
                        groups[i] = "";
                }

                //Create the group entry
                var etemp = new GroupedEntry(groups, totalSums);
                var etempKey = etemp.GetKey();
                if (!accumulatedResults.ContainsKey(etempKey))
                    accumulatedResults.Add(etempKey, etemp);

                for (int i = 0; i < totalSums; i++) {
                    object val;
                    bool present = detail.TryGetAttributeValue(sumDefs[i], out val);
                    if (present) {
                        // A missing attribute adds nothing. A present but null value adds nothing
                        // either, as in the time-based sums.
                        var sumVal = new DB.Real(val);
                        if (!sumVal.IsNull)
                            accumulatedResults[etempKey].Add(i, sumVal);
                    }
                }
            });


            //Construct the Datatable to return container the group and summation values
            var table = new DataTable(title);

            //Get the column names for the grouped column defintions.
            foreach (IAttributeDefinition attr in validGroupDefs)
                table.Columns.Add(attr.DataTableColumnName(), typeof(string));
            //Finally, the column names for the sum columns
            foreach (IAttributeDefinition attr in sumDefs)
                table.Columns.Add(attr.DataTableColumnName(), typeof(double));

            //Add row values for each accumulated (Group-Value, Entry)
            DataRowCollection results = table.Rows;
            object[] values = new object[table.Columns.Count];
            foreach (var entry in accumulatedResults) {
                //Produce the the entry.
                string[] entryGroups = entry.Value.Groups;
                DB.Real[] entryData = entry.Value.Data;

                for (int j = 0; j < totalGroups; j++)
                    values[j] = entryGroups[j];   //add group values

                for (int s = 0; s < totalSums; ++s)
                    values[totalGroups + s] = entryData[s].Value;

                results.Add(values);
            }

            //Done.
            return table;
        }
        #endregion

        #region Ideal Calculation

        public static void AddIdealColumn(DataTable table, string maxColumnName, string newColumnName, bool rising = false, bool finalAsMax = false) {
            // This is the number of steps between rows, one less than the row count. Example: 5
            // rows and a max of 20 give a step of 20 / 4 = 5, so falling values are 20, 15, 10, 5,
            // 0.
            int timelineEntries = table.Rows.Count - 1;
            double? maxValue = null;

            // With finalAsMax the last positive value in the column is used, not the largest.
            // Values that do not parse count as 0 and are ignored.
            if (finalAsMax) {
                foreach (DataRow row in table.Rows) {
                    double currValue = 0.0;
                    double.TryParse(row[maxColumnName].ToString(), out currValue);
                    if (currValue > 0.0)
                        maxValue = currValue;
                }
            }
            else {
                maxValue = GetTableMax(table, maxColumnName);
            }

            table.Columns.Add(newColumnName, typeof(double));
            // The ideal line needs at least three rows, that is two steps; otherwise every row
            // gets NaN.
            if (!maxValue.HasValue || timelineEntries < 2) {
                foreach (DataRow row in table.Rows)
                    row[newColumnName] = double.NaN; //set rows to be empty as nothing is computable for ideal
            }
            else {
                double maxDouble = (double)maxValue;
                // Compute the value to add/subtract from
                double perUnitGain = maxDouble / timelineEntries;

                if (rising) {
                    double increasingValue = 0.0;
                    for (int i = 0; i < timelineEntries; ++i) {
                        table.Rows[i][newColumnName] = increasingValue;
                        increasingValue += perUnitGain;
                    }

                    // The last row is set to the exact end value instead of the accumulated one,
                    // so floating-point drift cannot leave the line short of its target.
                    table.Rows[timelineEntries][newColumnName] = maxDouble;
                }
                else {
                    for (int i = 0; i < timelineEntries; ++i) {
                        table.Rows[i][newColumnName] = maxDouble;
                        maxDouble -= perUnitGain;
                    }

                    table.Rows[timelineEntries][newColumnName] = 0.0;
                }
            }

            table.AcceptChanges();
        }

        public static double? GetTableMax(DataTable table, string maxColumn) {
            double? currentMax = null;

            foreach (DataRow row in table.Rows) {
                var temp = row[maxColumn];
                if (temp != null && temp != DB.Null) {
                    //if the value is greater than the max, update, use double.
                    var tempDouble = (double)temp;
                    if (!currentMax.HasValue || tempDouble > currentMax)
                        currentMax = tempDouble;
                }
            }
            return currentMax;
        }

        #endregion

        public enum TimeInterval { Day = 0, Week, Month }

        #region Binary Search of Timeline
        public static int? FindTimelineIndexByDate(DataTable timeline, DateTime? target) {
            //Preconditions for running the search algorithm
            if (target == null) return null;
            if (timeline == null) return null;
            if (timeline.Rows.Count == 0) return null;

            //Check the bounds.
            if (target < (DateTime)timeline.Rows[0]["Begin"]) return null;
            // A target exactly equal to the last End passes this check but matches no half-open
            // range below, so the search returns null for it.
            if (target > (DateTime)timeline.Rows[timeline.Rows.Count - 1]["End"]) return null;

            int left = 0;
            int right = timeline.Rows.Count - 1;
            while (left <= right) {
                int mid = left + (right - left) / 2;

                DateTime midStart = (DateTime)timeline.Rows[mid]["Begin"];
                DateTime midEnd = (DateTime)timeline.Rows[mid]["End"];
                // Ranges are half-open, Begin inclusive and End exclusive, so a date on a shared
                // boundary always lands in the later period.
                if (midStart <= target && target < midEnd) { //target is within the mid range, so return it
                    return mid;
                }

                // With ordered, contiguous periods, exactly one of these two branches moves a
                // bound, so the search always makes progress.
                if (target < midStart) { //look into the left side of the array
                    right = mid - 1;
                }

                if (midEnd <= target) { //look into the right side of the array
                    left = mid + 1;
                }
            }

            return null;
        }
        #endregion
    }
}

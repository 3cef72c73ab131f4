/*
 * Carries the dependency board's filter settings to the client as JSON. Most settings come as a
 * pair, the current value and its default. The choices for group-by, column-by and dependency view
 * travel as untyped option lists.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace ElviRa.Web.DomainServices.DependencyBoard
{
    public class FilterConfiguration
    {
        /// <summary>
        /// Not nullable: an unset start date serializes as DateTime.MinValue.
        /// </summary>
        [JsonProperty("startDate")] 
        public DateTime StartDate { get; set; }

        [JsonProperty("defaultStartDate")] 
        public DateTime DefaultStartDate { get; set; }

        /// <summary>
        /// Duration and its interval are plain strings; nothing here checks or parses them.
        /// </summary>
        [JsonProperty("duration")] 
        public string Duration { get; set; }

        [JsonProperty("defaultDuration")] 
        public string DefaultDuration { get; set; }

        [JsonProperty("durationInterval")] 
        public string DurationInterval { get; set; }

        [JsonProperty("defaultDurationInterval")] 
        public string DefaultDurationInterval { get; set; }

        /// <summary>
        /// List&lt;object&gt; accepts any element type, and the serializer writes each element by
        /// its runtime type.
        /// </summary>
        [JsonProperty("epicGroupByOptions")] 
        public List<object> EpicGroupByOptions { get; set; }

        [JsonProperty("primaryWorkitemGroupByOptions")] 
        public List<object> PrimaryWorkitemGroupByOptions { get; set; }

        [JsonProperty("groupBy")] 
        public string GroupBy { get; set; }

        [JsonProperty("defaultGroupBy")] 
        public string DefaultGroupBy { get; set; }

        [JsonProperty("columnByOptions")] 
        public List<object> ColumnByOptions { get; set; }

        [JsonProperty("columnBy")] 
        public string ColumnBy { get; set; }

        [JsonProperty("defaultColumnBy")] 
        public string DefaultColumnBy { get; set; }

        /// <summary>
        /// False when not assigned.
        /// </summary>
        [JsonProperty("showPast")] 
        public bool ShowPast { get; set; }

        [JsonProperty("dependencyViewOptions")] 
        public List<object> DependencyViewOptions { get; set; }

        [JsonProperty("dependencyView")] 
        public string DependencyView { get; set; }

        [JsonProperty("defaultDependencyView")] 
        public string DefaultDependencyView { get; set; }
    }
}

/*
 * Holds what a budget card shows. Budget attributes are read by query path, while the totals,
 * allocation lists and flags have no mapping attributes and must be set by other code. Unit of
 * measure and amount type are stored as raw strings. They are exposed as enums through wrapper
 * properties that parse the text on every read, so the typed values are never cached.
 */
using System;
using System.Collections.Generic;
using ElviRa.Utility.Extensions;
using ElviRa.Domain.Enumerations;
using ElviRa.Retrieval;
using ElviRa.Web.Persistence;
using System.Collections;

namespace ElviRa.Web.Models.Budget
{
    [AssetType("Budget")]
    public class BudgetCardModel : DTO
    {
        /// <summary>
        /// Both lists start empty, so a view can enumerate them before anything is assigned.
        /// </summary>
        public BudgetCardModel()
        {
            Allocations = new List<BudgetAllocation>();
            ActualAllocations = new List<ActualAllocation>();
        }

        [AttributeDefinition]
        public string Name { get; set; }

        [AttributeDefinition]
        public DateTime BeginDate { get; set; }

        [AttributeDefinition]
        public DateTime EndDate { get; set; }

        [AttributeDefinition("UnitOfMeasure")]
        public string UnitOfMeasureValue { get; set; }

        public BudgetUnitOfMeasure? UnitOfMeasure
        {
            get
            {
                // Parse throws on text that matches no enum name. Blank text gives null (unspecified).
                return !UnitOfMeasureValue.IsNullOrWhiteSpace() ? (BudgetUnitOfMeasure)Enum.Parse(typeof(BudgetUnitOfMeasure), UnitOfMeasureValue) : null;
            }
            // Setting null stores the empty string, because an empty Nullable prints as "", and
            // the getter reads that back as null.
            set { UnitOfMeasureValue = value.ToString(); }
        }

        [AttributeDefinition]
        public double? Amount { get; set; }

        [AttributeDefinition("AmountType")]
        public string AmountTypeValue { get; set; }

        /// <summary>
        /// When unset, the type is the one named like the unit of measure, or Points when no unit is given.
        /// </summary>
        public BudgetAmountType AmountType
        {
            get
            {
                if (!AmountTypeValue.IsNullOrWhiteSpace())
                    return (BudgetAmountType)Enum.Parse(typeof(BudgetAmountType), AmountTypeValue);

                // Swag is the only unit checked here; any other unit, or none, falls through to
                // Points. Reading UnitOfMeasure here parses the stored unit text, so a bad unit
                // can throw even when only the amount type is wanted.
                if (UnitOfMeasure == BudgetUnitOfMeasure.Swag)
                    return BudgetAmountType.Swag;

                return BudgetAmountType.Points;
            }
            set { AmountTypeValue = value.ToString(); }
        }

        [AttributeDefinition]
        public string CurrencyType { get; set; }

        [AttributeDefinition]
        public double? BlendedRate { get; set; }

        [AttributeDefinition("Scope.Name")]
        public string ScopeName { get; set; }

        [AttributeDefinition]
        public string Scope { get; set; }

        [AttributeDefinition("Scope.ParentMeAndUp.@Count")]
        public int ScopeHierarchyCount { get; set; }

        [AttributeDefinition]
        public string ScopeLabel { get; set; }

        [AttributeDefinition("ScopeLabel.Name")]
        public string ScopeLabelName { get; set; }

        [AttributeDefinition]
        public string AllocationStrategy { get; set; }

        [AttributeDefinition("Allocations[-ParentAndUp[EstimateAmount]].EstimateAmount.@Sum")]
        public double? BudgetSegmentTotal { get; set; }

        /// <summary>
        /// From here down nothing is mapped by the query; only BudgetSegmentTotal above is summed
        /// by path. The open total is nullable, so unset stays distinct from zero, while the closed
        /// total defaults to 0.
        /// </summary>
        public double? OpenEstimateTotal { get; set; }

        public double ClosedEstimateTotal { get; set; }

        public string ApplicableScopes { get; set; }

        public IEnumerable<BudgetAllocation> Allocations { get; set; }

        public IEnumerable<ActualAllocation> ActualAllocations { get; set; }

        public bool IsEditable { get; set; }

        public string ApplicableStrategicThemes { get; set; }
    }

    /// <summary>
    /// A plain record with no mapping attributes; instances are built by code, not by the query.
    /// </summary>
    public class BudgetAllocation
    {
        public string Name { get; set; }

        public double? EstimateAmount { get; set; }

        public string AssetOid { get; set; }
    }
}

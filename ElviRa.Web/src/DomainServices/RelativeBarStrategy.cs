/*
 * Describes release-schedule progress bars. Each strategy takes closed, open, total and target
 * figures from a ReleaseSchedulingDto and supplies a localized name, CSS class and multi-line
 * caption. The swag and estimate variants read different DTO fields and localization prefixes,
 * while EmptyBarStrategy reports zeros and empty text. Captions include a target line only when a
 * target exists and its column is licensed.
 */
using System;
using System.Linq;
using ElviRa.Licensing.Managers;
using ElviRa.Utility.Extensions;
using ElviRa.Web.Models.ReleasePlanning;
using ElviRa.Web.Util;

namespace ElviRa.Web.DomainServices
{
    /// <summary>
    /// Base for the release progress bars: closed, open, total and optional target figures, plus a
    /// localized name, CSS class and caption that each subclass supplies.
    /// </summary>
    public abstract class ARelativeBarStrategy : IRelativeBarStrategy { 
        public abstract string Name { get; }
        public abstract string CssClass { get; }
        public abstract string Caption { get; }

        /// <summary>
        /// The larger of the target (0 when absent) and the total. Target 40 with total 30 gives
        /// 40; no target with total 30 gives 30.
        /// </summary>
        public double BiggestEstimate
        {
            get { return Math.Max(Target ?? 0, Total); }
        }

        /// <summary>
        /// Asks the license manager whether the named column dimension is licensed.
        /// </summary>
        public static bool IsColumnLicensed(string name) {
            return Licensing.LicensingSettings.LicenseManager.IsLicensed(new LicenseQuery(LicenseDimension.Column, name));
        }

        public double Closed { get; protected set; }
        public double Open { get; protected set; }
        public double Total { get; protected set; }
        public double? Target { get; protected set; }
    }

    public class SwagBarStrategy : ARelativeBarStrategy
    {
        private readonly ILocalizer _localizer;
        private const string TagPrefix = "ScheduleBucket'Epic'Progress";

        public override string Name
        {
            get
            {
                return _localizer.Resolve("Swag");
            }
        }

        public override string CssClass
        {
            get { return "swag"; }
        }

        /// <summary>
        /// Missing DTO figures become 0, except Target, which stays null so the caption can tell
        /// that no target exists.
        /// </summary>
        public SwagBarStrategy(ReleaseSchedulingDto dto, ILocalizer localizer)
        {
            _localizer = localizer;
            Closed = dto.EpicClosedSwag ?? 0.0;
            Open = dto.EpicOpenSwag ?? 0.0;
            Target = dto.TargetSwag;
            Total = dto.EpicTotalSwag ?? 0.0;
        }

        public override string Caption
        {
            get
            {
                // Open comes first, then Closed, each put into a localized template as placeholder
                // {0}. A target line may follow, and the lines are joined with
                // Environment.NewLine.
                var captions = new[]
                {
                    string.Format(_localizer.Resolve(TagPrefix + "'Open"), Open),
                    string.Format(_localizer.Resolve(TagPrefix + "'Closed"), Closed)
                }.ToList();

                if (Target.HasValue && IsColumnLicensed("Scope.TargetSwag"))
                {
                    captions.Add(string.Format(_localizer.Resolve(TagPrefix + "'Target"), Target));
                }

                return string.Join(Environment.NewLine, captions);
            }
        }
    }

    public class EstimateBarStrategy : ARelativeBarStrategy
    {
        private readonly ILocalizer _localizer;
        private const string TagPrefix = "ScheduleBucket'PrimaryWorkitem'Progress";

        public override string Name
        {
            get
            {
                return _localizer.Resolve("Story Estimate");
            }
        }

        public override string CssClass
        {
            get { return "estimate"; }
        }

        public EstimateBarStrategy(ReleaseSchedulingDto dto, ILocalizer localizer)
        {
            _localizer = localizer;
            // Same pattern as the swag bar, but with the primary work item estimate fields.
            Closed = dto.PrimaryWorkItemClosedEstimate ?? 0.0;
            Open = dto.PrimaryWorkItemOpenEstimate ?? 0.0;
            Target = dto.TargetEstimate;
            Total = dto.PrimaryWorkItemTotalEstimate ?? 0.0;
        }

        public override string Caption
        {
            get
            {
                var captions = new[]
                {
                    string.Format(_localizer.Resolve(TagPrefix + "'Open"), Open),
                    string.Format(_localizer.Resolve(TagPrefix + "'Closed"), Closed)
                }.ToList();
                // Licensing is checked against the estimate target column, not the swag one.
                if (Target.HasValue && IsColumnLicensed("Scope.TargetEstimate"))
                {
                    captions.Add(string.Format(_localizer.Resolve(TagPrefix + "'Target"), Target));
                }

                return string.Join(Environment.NewLine, captions);
            }
        }
    }

    public class EmptyBarStrategy : ARelativeBarStrategy
    {
        /// <summary>
        /// The dto is ignored: every figure is zero and Target is null, so BiggestEstimate is 0.
        /// </summary>
        public EmptyBarStrategy(ReleaseSchedulingDto dto)
        {
            Closed = 0;
            Open = 0;
            Target = null;
            Total = 0;
        }

        public override string Name
        {
            get { return string.Empty; }
        }

        public override string CssClass
        {
            // Returns null rather than an empty string, unlike Name and Caption.
            get { return null; }
        }

        public override string Caption
        {
            get { return string.Empty; }
        }
    }
}

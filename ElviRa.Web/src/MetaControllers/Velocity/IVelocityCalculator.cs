/*
 * Computes velocity from start to end in periods of the given length. It returns either one number
 * for a calculation mode or a list of periods grouped by a grouping mode, and query applicators
 * are passed as strings.
 */
using System;
using System.Collections.Generic;
using ElviRa.Web.Util;

namespace ElviRa.Web.MetaControllers.Velocity
{
    public interface IVelocityCalculator
    {
        double CalculateVelocity(DateTime start, DateTime end, Duration periodLength, VelocityCalculationMode mode, IEnumerable<string> queryApplicators);
        IList<Period> CalculateVelocityPerPeriod(DateTime start, DateTime end, Duration periodLength, VelocityGroupingMode groupingMode, IEnumerable<string> queryApplicators);
    }
}

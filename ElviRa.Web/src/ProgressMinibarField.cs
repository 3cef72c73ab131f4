/*
 * Builds the minibar's progress bar. Settings name attributes whose values on the asset become
 * goal dates, done and to-do amounts, and optional counts. The combination of ShowGoal and whether
 * both count settings exist picks one of four constructors.
 */
using System;
using System.Collections.Generic;
using ElviRa.Profile;
using ElviRa.Utility.Extensions;
using ElviRa.Web.Controls;
using ElviRa.Web.Gadgets;

namespace ElviRa.Web
{
    /// <summary>
    /// Shows a progress bar in the minibar, with or without a goal.
    /// </summary>
    public class ProgressMinibarField : MinibarField
    {
        public override IRenderable CreateControl()
        {
            bool showGoal;
            // Missing or unparsable values fall back to true, so only an explicit false hides the
            // goal.
            if (!bool.TryParse(Config["ShowGoal"].Value, out showGoal))
                showGoal = true;

            DateTime goalStart = GetDate(Config["GoalStart"].Value);
            DateTime goalEnd = GetDate(Config["GoalEnd"].Value);
            double amountDone = GetReal(Config["AmountDone"].Value);
            double amountToDo = GetReal(Config["AmountToDo"].Value);
            // Counts are used only when both settings exist; one alone is ignored.
            bool hasCounts = Config["CountDone"].Value != null && Config["CountToDo"].Value != null;
            string title = GetTitle("Title");

            if (hasCounts)
            {
                double countDone = GetReal(Config["CountDone"].Value);
                double countToDo = GetReal(Config["CountToDo"].Value);
                string countTitle = GetTitle("TitleCount");
                if (showGoal)
                    return new ProgressBarWithGoal(goalStart, Meta.LocalNow, goalEnd, amountDone, amountToDo, countDone, countToDo, ClassNames, title, countTitle);
                return new ProgressBar(amountDone, amountToDo, countDone, countToDo, ClassNames, title, countTitle);
            }

            if (showGoal)
                return new ProgressBarWithGoal(goalStart, Meta.LocalNow, goalEnd, amountDone, amountToDo, ClassNames, title);
            return new ProgressBar(amountDone, amountToDo, ClassNames, title);
        }

        private string ClassNames
        {
            get
            {
                IProfile classNamesProfile = Config["ClassNames"];
                string classNames = "track-todo-or-done";
                // The default applies only when no profile comes back; a profile whose Value is
                // null gives null class names.
                if (classNamesProfile != null)
                    classNames = classNamesProfile.Value;
                return classNames;
            }
        }

        private string GetTitle(string title)
        {
            var parts = new List<string>();
            foreach (IProfile child in new ChildEnumeratingProfile(Config[title]))
            {
                parts.Add(Global.Loc.Resolve(child.Value));
            }
            // Child values are localized and joined with single spaces; no children gives an empty
            // string.
            return string.Join(" ", parts.ToArray());
        }

        private object GetAttributeValue(string token)
        {
            if (token == null)
                return null;
            // Render fills Asset before CreateControl runs; ContextAsset covers calls made outside
            // that path.
            var attribute = (Asset ?? ContextAsset).GetAttribute(Services.Meta.GetAttributeDefinition(token));
            return attribute != null ? attribute.Value : null;
        }

        private DateTime GetDate(string token)
        {
            // An unset token or absent attribute gives null here, with DateTime.MinValue as the
            // OrElse fallback.
            return GetAttributeValue(token).OrElse(DateTime.MinValue);
        }

        private double GetReal(string token)
        {
            // Likewise, 0 is the fallback for amounts and counts.
            return GetAttributeValue(token).OrElse(0d);
        }
    }
}

/*
 * Renders a horizontal progress bar as nested divs: an outer container, a coloured bar whose title
 * is the tooltip, an inner div whose CSS width is the done fraction, and an optional goal marker.
 * A constructor stores either counts or amounts and builds the tooltip by filling a tag template.
 * Render then calls BuildProgressBarData, which runs the OnProgressBarCreated hook and computes
 * the progress fraction. ProgressBarWithGoal overrides that hook to place the goal marker at the
 * elapsed share of a date range, held as ticks. ProgressBarData holds these values and clamps the
 * numeric ones in its setters.
 */
using System;
using System.Web.UI;
using ElviRa.Localization;
using ElviRa.ServiceLocator;
using ElviRa.Web.Controls;
using ElviRa.Web.DomainServices;
using ElviRa.Web.MetaRender;
using ElviRa.Web.Models;
using ElviRa.Web.Util;

namespace ElviRa.Web.Gadgets
{
	public class ProgressBar : IRenderable
	{
		private double _done;
		private double _toDo;
		private string _classNames;
		private string _tooltip;
	    /// <summary>
	    /// Set only by the constructor that takes both sums and counts; the other constructor
	    /// leaves it null.
	    /// </summary>
	    private IUserSettingsService UserSettings;

	    public ProgressBar(double done, double toDo, double doneCount, double toDoCount, string classNames, string tooltipTagSum, string tooltipTagCount)
	    {
            UserSettings = Locator.Resolve<IUserSettingsService>();
            // The user setting chooses whether the bar counts items or sums amounts; the matching
            // tooltip tag is used.
            if(UserSettings.ByCount)
            {
                initForCount(doneCount, toDoCount, classNames, tooltipTagCount);
            }
            else
            {
                initForActuals(done, toDo, classNames, tooltipTagSum);
            }
        }


		/// <summary>
		/// Always uses the amounts and never reads the user setting.
		/// </summary>
		public ProgressBar(double done, double toDo, string classNames, string tooltipTag)
		{
		    initForActuals(done, toDo, classNames, tooltipTag);
		}

	    private void initForActuals(double done, double toDo, string classNames, string tooltipTag)
	    {
	        _done = done;
	        _toDo = toDo;
	        _classNames = classNames;
	        Localizer localizer = new Localizer(null);
	        // The tooltip tag fills $[AmountDoneTemplate] and $[AmountToDoTemplate] with
	        // two-decimal values, for example 3 becomes "3.00".
	        localizer.Add("AmountDoneTemplate", string.Format("{0:0.00}", _done));
	        localizer.Add("AmountToDoTemplate", string.Format("{0:0.00}", _toDo));
	        _tooltip = Translator.Translate(tooltipTag, localizer, "$[", "]");
	    }

        /// <summary>
        /// Works like initForActuals but with count values. It fills the same template keys, so a
        /// count tag also uses $[AmountDoneTemplate], and counts get two decimals too: 4 becomes
        /// "4.00".
        /// </summary>
        private void initForCount(double doneCount, double toDoCount, string classNames, string tooltipTag)
        {
            _done = doneCount;
            _toDo = toDoCount;
            _classNames = classNames;
            Localizer localizer = new Localizer(null);
            localizer.Add("AmountDoneTemplate", string.Format("{0:0.00}", _done));
            localizer.Add("AmountToDoTemplate", string.Format("{0:0.00}", _toDo));
            _tooltip = Translator.Translate(tooltipTag, localizer, "$[", "]");
        }

		public void Render(HtmlTextWriter writer)
		{
			CreateProgressBar().Render(writer);
		}

		/// <summary>
		/// Returns the same translated text that is placed in the bar's title attribute.
		/// </summary>
		public string GetText()
		{
			return _tooltip;
		}

		public ProgressBarData BuildProgressBarData()
		{
			var progressBarData = new ProgressBarData();
			// The hook runs before Width is set, so a subclass cannot change the width.
			OnProgressBarCreated(progressBarData);

			progressBarData.Width = 100;

			var classNames = _classNames;
			var progress = 0.0;

			var done = System.Math.Max(_done, 0.0);
			var toDo = System.Math.Max(_toDo, 0.0);
			if (done + toDo != 0.0)
			{
				progress = done / (done + toDo);
			}

			progressBarData.ActualProgress = progress;
			progressBarData.ClassNames = classNames;

			return progressBarData;
		}

		IRenderable CreateProgressBar()
		{
			var progressBarData = BuildProgressBarData();

			var container = new V1Div("progressbar-container");

			var bar = new V1Div("progress-bar");
			bar.AddClass("color-by " + progressBarData.ClassNames);
			bar.Attributes.Add("title", _tooltip);

			var progressDiv = new V1Div("bar");
			// The fraction is scaled to a percentage for the inner div's width, so 0.75 is passed
			// to PercentageCalculator.Css as 75.
			progressDiv.Attributes.Add("style", "width: " + PercentageCalculator.Css(progressBarData.ActualProgress * 100) + "%;");

			// The goal marker is hidden at or past 100%, and also when it is unset (NaN).
			if (progressBarData.ShowGoal && !double.IsNaN(progressBarData.GoalProgress) && progressBarData.GoalProgress < 1.0)
			{
				// The marker is added to the container before the bar. Its padding-left places the
				// icon at the goal percentage.
				var goal = new V1Div("indicator");
				goal.Attributes.Add("style", "padding-left: " + PercentageCalculator.Css(progressBarData.GoalProgress * 100) + "%;");
				var tooltipDiv = new V1Span("icon");
				goal.Add(tooltipDiv);
				container.Add(goal);
			}

			bar.Add(progressDiv);
			container.Add(bar);

			return container;
		}

		protected virtual void OnProgressBarCreated(ProgressBarData progressBarData)
		{
		}
	}

	public class ProgressBarWithGoal : ProgressBar
	{
		private readonly double _goalStart;
		private readonly double _goalProgress;
		private readonly double _goalEnd;

	    public ProgressBarWithGoal(DateTime? goalStart, DateTime goalProgress, DateTime? goalEnd, 
            double? progressStart, double? progressEnd,string hueShift, string tooltipTag) : base((progressStart ?? 0.0), (progressEnd ?? 0.0), hueShift, tooltipTag)
		{
			// A missing start or end becomes 0 ticks. The constructor taking amounts ignores the
			// count setting.
			_goalStart = goalStart.HasValue ? goalStart.Value.Ticks : 0;
			_goalEnd = goalEnd.HasValue ? goalEnd.Value.Ticks : 0;
			// The current point is required in every constructor, while the start and end may be
			// missing only in the first one.
			_goalProgress = goalProgress.Ticks;
		}

		/// <summary>
		/// Always uses amounts, like the base constructor it calls.
		/// </summary>
		public ProgressBarWithGoal(DateTime goalStart, DateTime goalProgress, DateTime goalEnd, double done, double toDo, string hueShift, string tooltipTag)
			: base(done, toDo, hueShift, tooltipTag)
		{
			_goalStart = goalStart.Ticks;
			_goalEnd = goalEnd.Ticks;
			_goalProgress = goalProgress.Ticks;
		}

        /// <summary>
        /// Passes both amounts and counts, so the user setting decides which ones the bar shows.
        /// </summary>
        public ProgressBarWithGoal(DateTime goalStart, DateTime goalProgress, DateTime goalEnd, double done, double toDo, double doneCountValue, double toDoCountValue, 
            string hueShift, string titleSum, string titleCount)
            : base(done, toDo, doneCountValue, toDoCountValue, hueShift, titleSum, titleCount)
        {
            _goalStart = goalStart.Ticks;
            _goalEnd = goalEnd.Ticks;
            _goalProgress = goalProgress.Ticks;
        }

		protected override void OnProgressBarCreated(ProgressBarData progressBarData)
		{
			// The result is clamped to 0..1. Equal start and end divide by zero; the setter keeps
			// a NaN result, so no marker is drawn, and an infinite result is clamped. For example,
			// start 0, now 5 and end 10 (in ticks) gives 0.5.
			progressBarData.GoalProgress = System.Math.Min(System.Math.Max((_goalProgress - _goalStart) / (_goalEnd - _goalStart), 0.0), 1.0);
		}
	}

	public class ProgressBarData
	{
		private int _width = 100;
		private double _actualProgress;
		/// <summary>
		/// NaN means no goal, so ShowGoal stays false until a goal is assigned.
		/// </summary>
		private double _goalProgress = double.NaN;
		/// <summary>
		/// BuildProgressBarData always replaces this default with the bar's own class names.
		/// </summary>
		private string _classNames = "0.0";

		public int Width
		{
			get { return _width; }
			set
			{
				// Width is clamped to 1..2000.
				if (value <= 0)
					value = 1;
				if (value > 2000)
					value = 2000;
				_width = value;
			}
		}

		/// <summary>
		/// A goal of exactly 0 still counts as set and shows the marker.
		/// </summary>
		public bool ShowGoal
		{
			get { return !double.IsNaN(_goalProgress); }
		}

		public double GoalProgress
		{
			get { return _goalProgress; }
			set
			{
				// NaN passes through unchanged so that it keeps meaning "no goal". Infinite values
				// are clamped, with positive infinity becoming 1 and negative infinity becoming 0.
				if (!double.IsNaN(value))
				{
					if (value < 0)
						value = 0;
					else if (value > 1)
						value = 1;
				}
				_goalProgress = value;
			}
		}

		public double ActualProgress
		{
			get { return _actualProgress; }
			set
			{
				// NaN and negatives become 0, and values above 1 become 1.
				if (double.IsNaN(value) || value < 0)
					value = 0;
				else if (value > 1)
					value = 1;

				_actualProgress = value;
			}
		}

		public string ClassNames
		{
			get { return _classNames; }
			set { _classNames = value; }
		}
	}
}

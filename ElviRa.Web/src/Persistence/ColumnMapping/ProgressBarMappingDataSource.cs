/*
 * Builds a progress bar view model from the controls the column term renders for a cell. It scans
 * those controls for a progress minibar field and a summary status field. When a minibar is
 * present, its progress bar data supplies width, CSS classes, goal and title. Otherwise the
 * summary status settings supply the URL and title, and both stay null when neither control is
 * found. The deferred flag from the base class is passed through in every case.
 */
using ElviRa.Web.ControlManager;
using ElviRa.Web.Controls;
using ElviRa.Web.Gadgets;
using ElviRa.Web.Models;
using ElviRa.Web.Util;

namespace ElviRa.Web.Persistence.ColumnMapping {
    public class ProgressBarMappingDataSource : ColumnMappingDataSource {
        public ProgressBarMappingDataSource(IColumnManager columnManager, string columnName, IControlManager controlManager,
            ILocalizer localizer, IUrlResolver urlResolver, bool isDeferred)
            : base(columnManager, columnName, controlManager, localizer, urlResolver, isDeferred) {
        }

        public override object GetValue(Asset asset) {
            var args = new CellArguments(asset);
            var contents = ColumnTerm.GetCellContents(args);
            SummaryStatusField summaryStatusField = null;
            ProgressMinibarField progressMinibarField = null;

            // When several controls of the same kind appear, the last one wins.
            foreach (var columnControl in contents.Controls)
            {
                if (columnControl is SummaryStatusField)
                {
                    summaryStatusField = columnControl as SummaryStatusField;
                }

                if (columnControl is ProgressMinibarField)
                {
                    progressMinibarField = columnControl as ProgressMinibarField;
                }
            }

            if (progressMinibarField != null)
            {
                // The cast requires CreateControl to return a ProgressBar; anything else throws
                // InvalidCastException.
                var progressBar = (ProgressBar)progressMinibarField.CreateControl();
                var data = progressBar.BuildProgressBarData();
                
                return new ProgressBarFieldViewModel
                {
                    Label = Localizer.Resolve(Column.Heading),
                    Width = data.ActualProgress,
                    ClassNames = data.ClassNames,
                    Value = contents,
                    Title = progressBar.GetText(),
                    GoalProgress = data.GoalProgress,
                    ShowGoal = data.ShowGoal,
                    Description = Helper.GetDescriptionText(Column),
                    IsDeferred = IsDeferred
                };
            }

            SummaryStatusField.Settings settings = null;
            if (summaryStatusField != null)
            {
                settings = summaryStatusField.GenerateSettings();
            }

            // Without a minibar, Width, ClassNames and goal values keep their defaults. Url and
            // Title fall back to null through the null-conditional reads.
            return new ProgressBarFieldViewModel
            {
                 Label = Localizer.Resolve(Column.Heading),
                 Value = contents,
                 Url = settings?.Url,
                 Title = settings?.Title,
                 Description = Helper.GetDescriptionText(Column),
                 IsDeferred = IsDeferred
            };
        }
    }
}

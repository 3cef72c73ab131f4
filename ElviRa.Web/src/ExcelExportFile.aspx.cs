/*
 * Delivers a cached ExcelExport as an .xls attachment. The export is looked up through the
 * request's "ExportKey" value and is removed from the cache once retrieved. It is then rendered
 * into GridPlace with an Excel content type. If rendering throws, the response switches to HTML
 * and GridPlace receives an error message instead.
 */
using System;
using System.Collections.Generic;
using System.Web.UI;
using System.Web.UI.WebControls;
using ElviRa.Web.Util;

namespace ElviRa.Web
{
    public class ExcelExportFile : PageWithoutViewState
    {
        /// <summary>
        /// Both the rendered export and the error markup are added to this placeholder.
        /// </summary>
        protected PlaceHolder GridPlace;

        public string PageTitle
        {
            get;
            set;
        }

        public string HeaderText
        {
            get;
            set;
        }

        public string WorksheetName
        {
            get;
            set;
        }

        protected ExcelExport Export
        {
            get;
            private set;
        }

        protected override void CreateChildControls()
        {
            base.CreateChildControls();
            string key = this.Request["ExportKey"];
            if(key == null)
                return;

            // Yields null when the entry is missing, has expired, or is not an ExcelExport; that
            // case renders an empty page.
            this.Export = this.Page.Cache[key] as ExcelExport;

            if(this.Export == null)
                return;

            // Clear the cache item so that it doesn't continue to get loaded
            this.Page.Cache.Remove(key);

            this.Response.CacheControl = "private";
            this.Response.ContentType = "application/vnd.ms-excel";

            try
            {
                // The Content-Disposition header is added only after this call succeeds, so a
                // failed export is never offered as a file.
                this.Export.Render(this, this.GridPlace);
                
                // WorksheetName is read after Render, so a value set during rendering is used for
                // the file name.
                string fileNameBase = this.WorksheetName;
                if(String.IsNullOrEmpty(fileNameBase)) fileNameBase = "Export";

                this.Response.AddHeader("Content-Disposition", "attachment; filename=\"" + CleanFileName(fileNameBase) + ".xls\"");
            }
            catch(Exception e)
            {
                // Resetting the type makes the browser display the error page instead of trying to
                // open it as a spreadsheet.
                this.Response.ContentType = "text/html";
                ShowError("Export Error", "An error occurred while generating the export: " + e.Message);
            }
        }

        /// <summary>
        /// Both title and message are HTML-encoded before being inserted into the markup.
        /// </summary>
        private void ShowError(string title, string message)
        {
            PageTitle = title;
            HeaderText = title;
            WorksheetName = title;

            GridPlace.Controls.Add(new LiteralControl(@"
				<div style='padding: 20px; font-family: Arial, sans-serif;'>
					<h2 style='color: #d9534f;'>" + Server.HtmlEncode(title) + @"</h2>
					<p>" + Server.HtmlEncode(message) + @"</p>
					<a href='javascript:history.back();' style='color: #337ab7; text-decoration: underline;'>Go Back</a>
				</div>"));
        }

        /// <summary>
        /// Replaces path separators, angle brackets and spaces, for example "Q1 Sales/North"
        /// becomes "Q1_Sales-North".
        /// </summary>
        private string CleanFileName(string input) => input.Replace("/", "-").Replace("\\", "-")
            .Replace(">", "-").Replace("<", "-").Replace(" ", "_");

        protected override void OnInit(EventArgs e)
        {
            // Runs before base.OnInit, so anything wired up here is ready when the base
            // initialization runs.
            InitializeComponent();
            base.OnInit(e);
        }

        private void InitializeComponent()
        {
        }
    }
}

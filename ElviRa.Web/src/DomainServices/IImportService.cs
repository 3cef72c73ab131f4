/*
 * Manages import windows: validate, save, load, normalize, test whether a time falls inside one,
 * and describe the window times as text.
 */
using System;
using System.Collections.Generic;
using ElviRa.Web.Models;

namespace ElviRa.Web.DomainServices {
	public interface IImportService {
        /// <summary>
        /// Because message is an out parameter, implementations must assign it on every return
        /// path, including success.
        /// </summary>
        bool ValidateWindows(IEnumerable<ImportWindow> importWindows, out string message);
        void SaveWindows(IEnumerable<ImportWindow> importWindows);
        IEnumerable<ImportWindow> LoadWindows();
        IEnumerable<ImportWindow> Normalize(IEnumerable<ImportWindow> windows);
        bool WindowOpen(DateTime at);
        string WindowTimesText();
	}
}

using System.Collections.Generic;

namespace DalmeVio.Lanverex
{
    /// <summary>
    /// Report list helpers.
    /// </summary>
    public static class SpmReportExtensions
    {
        /// <summary>
        /// Adds an error line (SpmReport.ErrorStr) to the report.
        /// </summary>
        public static void AddSpmReportError(this List<string> report, string fileName, string objectName, string propertyName, string message)
        {
            report.Add(SpmReport.ErrorStr(fileName, objectName, propertyName, message));
        }
    }
}

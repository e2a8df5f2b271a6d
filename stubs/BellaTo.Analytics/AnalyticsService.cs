// Stand-in for App Center analytics (an outside service): each event is written to a file of its own, beside the app's HTTP log.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BellaTo.Utils.Http;

namespace BellaTo.Utils.Services
{
    public class AnalyticsService : IAnalyticsService
    {
        /// <summary>analytics.txt, in the folder of the log the Log page shows.</summary>
        public static string LogFilePath => Path.Combine(Path.GetDirectoryName(LogHttpMessageHandler.LogFilePath), "analytics.txt");

        public void LogEvent(string eventId) => LogEvent(eventId, new Dictionary<string, string>());

        public void LogEvent(string eventId, string paramName, string value) =>
            LogEvent(eventId, new Dictionary<string, string> { { paramName, value } });

        public void LogEvent(string eventId, IDictionary<string, string> parameters)
        {
            LogHttpMessageHandler.Write($"{DateTime.Now:yyyy-MM-dd HH:mm:ss} event {eventId}"
                + string.Concat(parameters.Select(p => $" {p.Key}={p.Value}")), LogFilePath);
        }
    }
}

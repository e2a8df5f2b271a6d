/*
 * Analytics event logging with no parameters, with one name and value pair, or with a dictionary
 * of them.
 */
using System.Collections.Generic;

namespace BellaTo.Utils.Services
{
    public interface IAnalyticsService
    {
        void LogEvent(string eventId);

        void LogEvent(string eventId, string paramName, string value);

        void LogEvent(string eventId, IDictionary<string, string> parameters);
    }
}

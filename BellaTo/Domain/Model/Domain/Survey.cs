/*
 * Records a user's survey in a building, with its reminder date, submission state, a count and a
 * delete-now flag.
 */
using BellaTo.Domain.Model.Api;
using System;

namespace BellaTo.Domain.Model.Domain
{
    public class Survey
    {
        public string Id { get; set; }
        public string BuildingId { get; set; }
        public string UserId { get; set; }
        public DateTime SurveyRemindDate { get; set; }
        public bool IsSurveySubmitted { get; set; }
        public long Count { get; set; }
        public bool IsDeleteNow { get; set; }
    }
}

/*
 * One question of the building's FAQ with its answer.
 */
namespace BellaTo.Domain.Model.Api
{
    public class FaqDto
    {
        public string Question { get; set; }
        public string Answer { get; set; }
    }
}

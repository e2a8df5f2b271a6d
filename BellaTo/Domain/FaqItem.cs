/*
 * One question-and-answer pair held as plain strings.
 */
namespace BellaTo.Domain
{
    public class FaqItem
    {
        public string Question { get; set; }

        public string Answer { get; set; }
    }
}

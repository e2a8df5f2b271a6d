namespace BellaTo.Domain.Model.Api
{
    /// <summary>
    /// The card on file, shown by its last four digits.
    /// </summary>
    public class CardDto
    {
        public string LastFour { get; set; }
    }
}

namespace BellaTo.Domain.Model.Api
{
    /// <summary>
    /// Reply to attaching or changing a card: the card now on file.
    /// </summary>
    public class CreditCardResponseModel
    {
        public CardDto Card { get; set; }
    }
}

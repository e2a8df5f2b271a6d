namespace BellaTo.Domain.Model.Api
{
    /// <summary>
    /// The resident's payment data: the card on file (null when none) and the credits held.
    /// </summary>
    public class PaymentResponseModel
    {
        public CardDto Card { get; set; }
        public double Credits { get; set; }
    }
}

namespace BellaTo.Domain.Model.Api
{
    /// <summary>
    /// Form body carrying the id of a Stripe card token.
    /// </summary>
    public class StripeTokenModel
    {
        public StripeTokenModel(string token)
        {
            Token = token;
        }

        public string Token { get; set; }
    }
}

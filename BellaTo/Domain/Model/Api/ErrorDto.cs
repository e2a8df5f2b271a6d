namespace BellaTo.Domain.Model.Api
{
    /// <summary>
    /// The error the server describes in an ApiErrorResponse.
    /// </summary>
    public class ErrorDto
    {
        public string Description { get; set; }
    }
}

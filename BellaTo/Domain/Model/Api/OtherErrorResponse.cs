namespace BellaTo.Domain.Model.Api
{
    /// <summary>
    /// Error body whose Error is a plain string, read on 403 for a deleted user.
    /// </summary>
    public class OtherErrorResponse
    {
        public string Error { get; set; }
    }
}

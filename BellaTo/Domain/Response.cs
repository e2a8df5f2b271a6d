/*
 * Pairs a result with an optional error message; success means only that ErrorMessage is null,
 * whatever Data holds.
 */
namespace BellaTo.Domain
{
    public class Response<T>
    {
        public Response(T data, string errorMessage = null)
        {
            Data = data;
            ErrorMessage = errorMessage;
        }

        public T Data { get; set; }

        public string ErrorMessage { get; set; }

        public bool IsSuccessful => ErrorMessage == null;
    }
}

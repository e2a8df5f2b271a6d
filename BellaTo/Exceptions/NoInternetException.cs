/*
 * Exception whose message is always the shared no-internet text from Constants.
 */
using System;
using BellaTo.Utils;
namespace BellaTo.Exceptions
{
    public class NoInternetException : Exception
    {
        public NoInternetException() : base(Constants.NoInternetConnectionErrorMessage)
        {

        }
    }
}

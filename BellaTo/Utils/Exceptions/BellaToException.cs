using System;

namespace BellaTo.Utils.Exceptions
{
    /// <summary>
    /// Base of the errors the view models react to by type (ViewModelBase.HandleExceptions);
    /// BaseInteractor lets these through instead of turning them into an error message.
    /// </summary>
    public class BellaToException : Exception
    {
        public BellaToException(string message) : base(message)
        {
        }
    }
}

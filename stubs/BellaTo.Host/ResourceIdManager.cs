// Stand-in for Mono.Android's Android.Runtime.ResourceIdManager, which the head's Resource.Designer.cs calls.
namespace Android.Runtime
{
    public static class ResourceIdManager
    {
        /// <summary>
        /// On a phone this hands the head's final resource ids to the libraries' Resource classes.
        /// No library here has a Resource class (nothing is drawn), so there is nothing to hand over.
        /// </summary>
        public static void UpdateIdValues()
        {
        }
    }
}

/*
 * Defines an attribute that the Xamarin linker recognizes by its name PreserveAttribute, so code
 * marked with it is kept when unused members are stripped; warnings are turned off for the whole
 * file and turned back on at its end.
 */
#pragma warning disable
namespace BellaTo.Resident.RefitInternalGenerated
{
    /// <summary>
    /// Kept out of code coverage; AllMembers and Conditional are public fields so they can be set
    /// as named arguments, as in [Preserve(AllMembers = true)].
    /// </summary>
    [global::System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverageAttribute]
    [global::System.AttributeUsageAttribute(global::System.AttributeTargets.Constructor | global::System.AttributeTargets.Event | global::System.AttributeTargets.Method | global::System.AttributeTargets.Property | global::System.AttributeTargets.Field | global::System.AttributeTargets.Delegate | global::System.AttributeTargets.Enum | global::System.AttributeTargets.Interface | global::System.AttributeTargets.Class | global::System.AttributeTargets.Struct)]
    sealed class PreserveAttribute : global::System.Attribute
    {
        
        /// <summary>
        /// Whether to preserve an entire class
        /// </summary>
        public bool AllMembers;
        
        /// <summary>
        /// Whether to preserve a class ./conditionally/
        /// </summary>
        public bool Conditional;
    }
}
#pragma warning restore

/*
 * Declares a sealed, coverage-excluded marker attribute with two boolean flags, accepted on most
 * kinds of declaration, with compiler warnings disabled around it.
 */
using global::System;
using global::System.Diagnostics.CodeAnalysis;
using BellaTo;
#pragma warning disable
namespace BellaTo.RefitInternalGenerated
{
    /// <summary>
    /// AllowMultiple keeps its default of false, so a declaration can carry this attribute only
    /// once.
    /// </summary>
    [AttributeUsage (AttributeTargets.Class | AttributeTargets.Method | AttributeTargets.Struct | AttributeTargets.Field | AttributeTargets.Property | AttributeTargets.Event | AttributeTargets.Interface | AttributeTargets.Delegate | AttributeTargets.Enum | AttributeTargets.Constructor)]
    [global::System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverageAttribute]
    sealed class PreserveAttribute : System.Attribute {
        /// <summary>
        /// Public fields can be set as named arguments, such as Preserve(AllMembers = true); unset
        /// ones stay false.
        /// </summary>
        public bool AllMembers;
        public bool Conditional;
    }
}
#pragma warning restore

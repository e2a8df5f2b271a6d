using System;

namespace BellaTo.Utils.Extensions
{
    /// <summary>
    /// The display text of an enum member, where it differs from the member's name.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class DescriptionAttribute : Attribute
    {
        public DescriptionAttribute(string description)
        {
            Description = description;
        }

        public string Description { get; }
    }
}

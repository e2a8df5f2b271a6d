/*
 * App variants: Multi is 0 and Single is 1.
 */
using System;

namespace BellaTo.Utils.Enums
{
    public enum AppTypeEnum
    {
        Multi, 
        Single
    }
}

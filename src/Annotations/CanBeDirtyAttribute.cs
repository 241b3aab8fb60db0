/*
 * A property marker with no members, limited to properties.
 */
using System;

namespace ReadyShipper.Annotations
{
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class CanBeDirtyAttribute : Attribute
    {
    }
}

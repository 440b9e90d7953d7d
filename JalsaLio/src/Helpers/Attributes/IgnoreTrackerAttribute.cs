/*
 * Marks a property that `ModelChangesTracker.Reset` must not restore.
 */
using System;

namespace JalsaLio.Helpers.Attributes
{
    [AttributeUsage(AttributeTargets.Property)]
    public class IgnoreTrackerAttribute : Attribute
    {
    }
}

using System;
using System.ComponentModel.DataAnnotations;
using System.Reflection;

namespace ReadyShipper.Enumerators
{
    /// <summary>
    /// Texts of enum members, read from their [Display] attribute. A member without the text
    /// asked for gives its own name.
    /// </summary>
    public static class EnumHelper
    {
        public static string GetDisplayName(this Enum value)
        {
            return GetDisplay(value)?.GetName() ?? value?.ToString();
        }

        public static string GetShortName(this Enum value)
        {
            return GetDisplay(value)?.GetShortName() ?? value?.ToString();
        }

        public static string GetDescription(this Enum value)
        {
            return GetDisplay(value)?.GetDescription() ?? value?.ToString();
        }

        private static DisplayAttribute GetDisplay(Enum value)
        {
            return value?.GetType().GetField(value.ToString())?.GetCustomAttribute<DisplayAttribute>(false);
        }
    }
}

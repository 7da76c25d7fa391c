/*
 * Turns an enum value into display text, preferring its member's Description attribute over its
 * name.
 */
using System;
using System.ComponentModel;
using System.Reflection;

namespace Morph.CSContracts.Util {
    internal static class EnumUtil {
        /// <summary>
        /// The Description attribute's text, else the value's name.
        /// </summary>
        public static string GetEnumDescription(Enum value) {
            string name = value.ToString();
            // A value naming no single member, such as an undefined number or combined flags,
            // finds no field, so its name is returned.
            DescriptionAttribute attribute = value.GetType().GetField(name)?.GetCustomAttribute<DescriptionAttribute>();
            return attribute != null ? attribute.Description : name;
        }
    }
}

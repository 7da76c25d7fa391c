using System;
using System.Xml.Linq;

namespace Morph.CSContracts.Util {
    internal static class XmlUtil {
        /// <summary>
        /// A missing attribute gives an empty string.
        /// </summary>
        public static string GetXAttributeValue(XElement e, string name) => GetXAttributeValue(e, name, false, false);

        public static string GetXAttributeValue(XElement e, string name, bool nullIfMissing, bool trim) {
            XAttribute attribute = e?.Attribute(name);
            if (attribute == null) {
                return nullIfMissing ? null : string.Empty;
            }
            return trim ? attribute.Value.Trim() : attribute.Value;
        }

        /// <summary>
        /// A missing or unreadable attribute gives false.
        /// </summary>
        public static bool GetXAttributeBoolValue(XElement e, string name) =>
            bool.TryParse(GetXAttributeValue(e, name, false, true), out bool value) && value;

        public static T GetXAttributeEnumValue<T>(XElement e, string name, T defaultValue) where T : struct =>
            Enum.TryParse(GetXAttributeValue(e, name, false, true), out T value) ? value : defaultValue;

        /// <summary>
        /// A null value is written as an empty string.
        /// </summary>
        public static XAttribute CreateAttribute(string name, object value) => new XAttribute(name, value ?? string.Empty);
    }
}

/*
 * Reads the version from the executing assembly's VersionInfoAttribute, and writes and reads XML
 * attribute values that StringProtector encrypts on write and decrypts on read, using a key the
 * caller supplies.
 */
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Morph.CSContracts.Util;

/// <summary>
/// 設定ファイルのパスワードを暗号化するためのメソッドです。
/// </summary>
internal static class ProtectedAttributes {
    public static string GetAssemblyVersion() {
        string targetApplicationVersionInfo = null;

        // SingleOrDefault yields null when no such attribute exists and throws if more than one is
        // present.
        VersionInfoAttribute attribute = Assembly.GetExecutingAssembly().GetCustomAttributes(false).SingleOrDefault(b => b is VersionInfoAttribute) as VersionInfoAttribute;

        if (attribute != null) {
            targetApplicationVersionInfo = attribute.Version;
        }

        // Stays null when the assembly carries no VersionInfoAttribute.
        return targetApplicationVersionInfo;
    }

    /// <summary>
    /// 暗号化された属性を取得する。
    /// </summary>
    /// <param name="self">対象XElement。</param>
    /// <param name="localName">ノード名。</param>
    /// <param name="key">暗号化キー。</param>
    /// <returns>復号化された属性。</returns>
    internal static string ReadProtectedAttribute(XElement self, string localName, string key) {
        string encPassword = XmlUtil.GetXAttributeValue(self, localName, true, false);
        // A null or empty stored value is returned unchanged and never passed to Decrypt.
        if (string.IsNullOrEmpty(encPassword)) {
            return encPassword;
        }

        return StringProtector.Decrypt(encPassword, key);
    }

    /// <summary>
    /// 暗号化された属性を追加する。
    /// </summary>
    /// <param name="self">対象XElement。</param>
    /// <param name="localName">ノード名。</param>
    /// <param name="password">暗号化対象。</param>
    /// <param name="key">暗号化キー。</param>
    internal static void WriteProtectedAttribute(XElement self, string localName, string password, string key) {
        // A null or empty password adds no attribute at all, so nothing encrypted is written.
        if (!string.IsNullOrEmpty(password)) {
            self.Add(XmlUtil.CreateAttribute(localName, StringProtector.Encrypt(password, key)));
        }
    }
}

using System;

[assembly: VersionInfo("1.0.0.0")]

/// <summary>
/// The program's version, read by ProtectedAttributes.GetAssemblyVersion.
/// </summary>
[AttributeUsage(AttributeTargets.Assembly)]
internal sealed class VersionInfoAttribute : Attribute
{
    public VersionInfoAttribute(string version)
    {
        Version = version;
    }

    public string Version { get; }
}

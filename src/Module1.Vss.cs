using System.IO;

public static partial class Module1
{
    /// <summary>
    /// Whether the volume shadow copy service (VSS) is enabled.
    /// </summary>
    public static bool IsVSSEnabled()
    {
        return new WindowsService("VSS").serviceStatus() == "Enabled";
    }

    public static bool IsXPwithVSS(string DriveLetter)
    {
        return (getOS() == "XP" || getOS() == "XPx64") && HasShadowCopies(DriveLetter);
    }

    public static bool Is2003withVSS(string DriveLetter)
    {
        return getOS() == "SERVER2003" && HasShadowCopies(DriveLetter);
    }

    /// <summary>
    /// Shadow copies of a volume are the files named after the shadow-copy provider's GUID in its
    /// System Volume Information folder.
    /// </summary>
    static bool HasShadowCopies(string DriveLetter)
    {
        string folder = Path.Combine(StorageStack.VolumeRoot(DriveLetter), "System Volume Information");
        return Directory.Exists(folder) && Directory.GetFiles(folder, "*{3808876b-c176-4e48-b7ae-04046e6cc752}").Length > 0;
    }
}

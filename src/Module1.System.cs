using System;

public static partial class Module1
{
    public static string getOS()
    {
        return "";
    }

    public static bool IsPortable()
    {
        return false;
    }

    public static bool IsVSSEnabled()
    {
        return false;
    }

    public static bool IsXPwithVSS(string DriveLetter)
    {
        return false;
    }

    public static bool Is2003withVSS(string DriveLetter)
    {
        return false;
    }
}

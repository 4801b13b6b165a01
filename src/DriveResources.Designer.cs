[System.Diagnostics.DebuggerNonUserCodeAttribute()]
[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "2.0.0.0")]
internal class DriveResources
{
    private static global::System.Resources.ResourceManager resourceMan;
    private static global::System.Globalization.CultureInfo resourceCulture;

    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
    internal DriveResources()
    {
    }

    [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
    internal static global::System.Resources.ResourceManager ResourceManager
    {
        get
        {
            if (object.ReferenceEquals(resourceMan, null))
            {
                global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("DriveResources", (typeof(DriveResources)).Assembly);
                resourceMan = temp;
            }
            return resourceMan;
        }
    }

    [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
    internal static global::System.Globalization.CultureInfo Culture
    {
        get
        {
            return resourceCulture;
        }
        set
        {
            resourceCulture = value;
        }
    }

    internal static string Firmware_Ephraim_MLC
    {
        get
        {
            return DriveResources.ResourceManager.GetString("Firmware_Ephraim_MLC", resourceCulture);
        }
    }

    internal static string Firmware_Ephraim_MLC2
    {
        get
        {
            return DriveResources.ResourceManager.GetString("Firmware_Ephraim_MLC2", resourceCulture);
        }
    }

    internal static string Firmware_Ephraim_SLC
    {
        get
        {
            return DriveResources.ResourceManager.GetString("Firmware_Ephraim_SLC", resourceCulture);
        }
    }

    internal static string Firmware_Postville_MLC
    {
        get
        {
            return DriveResources.ResourceManager.GetString("Firmware_Postville_MLC", resourceCulture);
        }
    }

    internal static string Firmware_Postville_MLC2
    {
        get
        {
            return DriveResources.ResourceManager.GetString("Firmware_Postville_MLC2", resourceCulture);
        }
    }
}

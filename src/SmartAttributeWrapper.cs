using System;

/// <summary>
/// One row of the SMART attributes grid. Status is the attribute's flags, shown in hex.
/// </summary>
public class SmartAttributeWrapper
{
    private string name_;
    private string description_;
    private UInt16 status_;
    private string value_;
    private string threshold_;
    private string worst_;
    private string raw_;

    /// <summary>
    /// The panel also passes isIntel, which no column shows, so it is not kept.
    /// </summary>
    public SmartAttributeWrapper(string name, string description, UInt16 status, string value, string threshold, string worst, string raw, bool isIntel)
    {
        name_ = name;
        description_ = description;
        status_ = status;
        value_ = value;
        threshold_ = threshold;
        worst_ = worst;
        raw_ = raw;
    }

    public string Name
    {
        get
        {
            return name_;
        }
    }

    public string Description
    {
        get
        {
            return description_;
        }
    }

    public string Status
    {
        get
        {
            return status_.ToString("X4");
        }
    }

    public string Value
    {
        get
        {
            return value_;
        }
    }

    public string Threshold
    {
        get
        {
            return threshold_;
        }
    }

    public string Worst
    {
        get
        {
            return worst_;
        }
    }

    public string Raw
    {
        get
        {
            return raw_;
        }
    }
}

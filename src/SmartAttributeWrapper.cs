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
            string ret_obj = name_;
            return ret_obj;
        }
    }

    public string Description
    {
        get
        {
            string ret_obj = description_;
            return ret_obj;
        }
    }

    public string Status
    {
        get
        {
            string ret_obj = status_.ToString("X4");
            return ret_obj;
        }
    }

    public string Value
    {
        get
        {
            string ret_obj = value_;
            return ret_obj;
        }
    }

    public string Threshold
    {
        get
        {
            string ret_obj = threshold_;
            return ret_obj;
        }
    }

    public string Worst
    {
        get
        {
            string ret_obj = worst_;
            return ret_obj;
        }
    }

    public string Raw
    {
        get
        {
            string ret_obj = raw_;
            return ret_obj;
        }
    }
}

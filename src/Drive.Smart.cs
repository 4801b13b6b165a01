using System;
using System.Collections.Generic;

public unsafe partial class Drive
{
    /// <summary>
    /// Adds one attribute per non-empty entry of SMART READ DATA (0xD0), with the threshold of the
    /// same entry of READ THRESHOLDS (0xD1). False when either read fails.
    /// </summary>
    public bool SMARTGetAttributes(List<SmartAttribute> attributes)
    {
        byte[] data = new byte[512];
        byte[] thresholds = new byte[512];
        SmartAttribute attribute;

        fixed (byte* pData = data, pThresholds = thresholds)
        {
            if (!SMART(0xD0, 1, pData) || !SMART(0xD1, 1, pThresholds))
            {
                return false;
            }
        }

        // 30 entries of 12 bytes after the 2-byte revision: id, flags, value, worst, raw (6 bytes).
        for (int i = 2; i < 2 + 30 * 12; i += 12)
        {
            if (data[i] == 0)
            {
                continue;
            }

            attribute = new SmartAttribute();
            attribute.Name = data[i].ToString("X2");
            attribute.Status = BitConverter.ToUInt16(data, i + 1);
            attribute.Value = data[i + 3];
            attribute.Worst = data[i + 4];
            attribute.Threshold = thresholds[i + 1];
            attribute.Raw = 0;
            for (int b = 5; b >= 0; b--)
            {
                attribute.Raw = (attribute.Raw << 8) | data[i + 5 + b];
            }
            attributes.Add(attribute);
        }

        return true;
    }
}

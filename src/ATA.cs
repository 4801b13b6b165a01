using System;

/// <summary>
/// ATA command path. SendOpcode returns false unless a subclass overrides it.
/// </summary>
public class ATA : CommandSet
{
    private void Cleanup()
    {
    }

    public virtual unsafe bool SendOpcode(byte *Data, byte *TaskFile, Int32 Flags, UInt64 Bytes, Int32 Timeout)
    {
        bool result = false;
        return result;
    }

    /// <summary>
    /// The finally block makes the base Dispose run even if Cleanup throws.
    /// </summary>
    protected override void Dispose(bool mgd)
    {
        if (mgd)
        {
            try
            {
                Cleanup();
            }
            finally
            {
                base.Dispose(true);
            }
        }
        else
        {
            base.Dispose(false);
        }
    }
}

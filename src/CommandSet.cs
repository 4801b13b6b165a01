/*
 * Abstract base of the ATA and SCSI command sets. Each operation is virtual and returns false, so
 * a subclass reports failure for anything it does not override. Callers pass raw buffers they own,
 * sized for the transfer. Dispose() runs Dispose(true) and then suppresses finalization;
 * subclasses override Dispose(bool) and chain down to this one.
 */
using System;

public abstract unsafe class  CommandSet : IDisposable
{
    private void Cleanup()
    {
    }

    public virtual bool IdentifyDevice(byte *Data)
    {
        return false;
    }

    public virtual bool RDMA(UInt64 LBA, UInt16 Sectors, byte *Data)
    {
        return false;
    }

    public virtual bool WDMA(UInt64 LBA, UInt16 Sectors, byte *Data)
    {
        return false;
    }

    public virtual bool SMART(Byte Code, UInt16 Sectors, Byte *Data)
    {
        return false;
    }

    public virtual bool DownloadMicrocode(Byte *Data, UInt64 Bytes)
    {
        return false;
    }

    public virtual bool SecurityEnable(String Password)
    {
        return false;
    }

    public virtual bool ErasePrepare()
    {
        return false;
    }

    public virtual bool EraseUnit(String Password)
    {
        return false;
    }

    public virtual bool SecurityUnlock(String Password)
    {
        return false;
    }

    public virtual bool SecurityDisable(String Password)
    {
        return false;
    }

    public virtual bool VendorRead(UInt64 LBA, UInt16 Sectors, Byte *Data)
    {
        return false;
    }

    public virtual bool Trim(_TRIM_PAIR * trimPair, UInt16 TrimSize, UInt32 BytesPerSector, UInt64 MaxLBA)
    {
        return false;
    }

    public virtual bool StandbyImmediate()
    {
        return false;
    }

    /// <summary>
    /// Cleanup runs only when mgd is true; with false, this level does nothing.
    /// </summary>
    protected virtual void Dispose(bool mgd)
    {
        if (mgd)
        {
            Cleanup();
        }
    }

    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }
}

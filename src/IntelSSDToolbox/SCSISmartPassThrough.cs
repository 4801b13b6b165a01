/*
 * Adds no behavior; the constructor passes the handle and timeout unchanged to SCSI.
 */
using System;

namespace IntelSSDToolbox
{
    public unsafe class SCSISmartPassThrough : SCSI
    {
        public SCSISmartPassThrough(void* NewDriveHandle, Int32 NewTimeout) : base(NewDriveHandle, NewTimeout) { }

    }


}

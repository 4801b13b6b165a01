/*
 * Holds an unmanaged drive handle and a command timeout; only the timeout can change after
 * construction, through SetTimeout.
 */
using System;

namespace IntelSSDToolbox
{
    public unsafe class ATADriver
    {
        protected void* DriveHandle;
        protected Int32 Timeout;

        public ATADriver(void* NewDriveHandle, Int32 NewTimeout)
        {
            DriveHandle = NewDriveHandle;
            Timeout = NewTimeout;
        }

        public void SetTimeout(Int32 NewTimeout)
        {

            Timeout = NewTimeout;
            return;

        }

    }
}

/*
 * Base class for drive access that keeps a raw drive handle, a timeout and an optional unmanaged
 * RCB buffer with its size. Every command method here returns false, so a subclass that does not
 * override a command reports false for it. Dispose releases RCB through Module1.delete and nulls
 * the pointer, so releasing twice deletes nothing.
 */
using System;

namespace IntelSSDToolbox
{
    public unsafe abstract class Bus : IDisposable
    {
        /// <summary>
        /// Starts null and is allocated elsewhere. While it is non-null, it is released with
        /// Module1.delete on Dispose(true).
        /// </summary>
        protected byte* RCB;
        /// <summary>
        /// Byte-sized, so it can only record 0 to 255; it is zero until something sets it.
        /// </summary>
        protected byte RCBSize;
        protected void* DriveHandle;
        protected int Timeout;

        /// <summary>
        /// The handle is stored as given; it is not checked for null and is not closed in Dispose.
        /// </summary>
        public Bus(void* NewDriveHandle, Int32 NewTimeout)
        {
            RCB = null;
            RCBSize = 0;
            DriveHandle = NewDriveHandle;
            Timeout = NewTimeout;
        }

        /// <summary>
        /// Deletes the buffer and sets RCB to null, so a second call, or Dispose after it, deletes
        /// nothing.
        /// </summary>
        private void FreeRCB()
        {

            if (RCB != null)
            {
                Module1.delete(RCB);
                RCB = null;
            }
            return;

        }

        /// <summary>
        /// Returns the raw pointer itself. It is null before allocation and after Dispose, and any
        /// copy taken earlier points to freed memory once Dispose runs.
        /// </summary>
        public byte* GetRCB()
        {
            return RCB;
        }

        public Byte GetRCBSize()
        {
            return RCBSize;
        }

        public Int32 GetTimeout()
        {
            return Timeout;
        }

        public virtual void SetTimeout(Int32 NewTimeout)
        {

            Timeout = NewTimeout;
            return;

        }

        /// <summary>
        /// Returns false unless overridden.
        /// </summary>
        public virtual Boolean SendOpcode(Byte* CB, Byte CBSize, Byte* Data, char AccessType, UInt32 Size)
        {
            return false;
        }

        public virtual Boolean GetDriveDescription(DriveDescription DD)
        {
            return false;
        }

        public virtual unsafe bool IdentifyDevice(byte* buffer)
        {
            return false;
        }

        public virtual Boolean SendSMART(Byte code, Byte sectors, Byte* buffer)
        {
            return false;
        }

        public virtual unsafe bool DownloadMicrocode(int Size, byte* Data, System.Windows.Forms.ProgressBar progressBar)
        {
            return false;
        }

        public virtual unsafe bool RDMA(byte* LBA, ushort Size, byte* Data, bool IsNeg, bool ForceExtend)
        {
            return false;
        }

        public virtual unsafe bool RDMA(ulong LBA, ushort Size, byte* Data, bool IsNeg, bool ForceExtend)
        {
            return false;
        }

        public virtual unsafe bool WDMA(byte* LBA, ushort Size, byte* Data, bool IsNeg, bool ForceExtend)
        {
            return false;
        }

        public virtual unsafe bool WDMA(ulong LBA, ushort Size, byte* Data, bool IsNeg, bool ForceExtend)
        {
            return false;
        }

        public virtual Boolean SecurityEnable(System.Windows.Forms.ProgressBar progressBar)
        {
            return false;
        }

        public virtual Boolean ErasePrepare(System.Windows.Forms.ProgressBar progressBar)
        {
            return false;
        }

        public virtual Boolean EraseUnit(System.Windows.Forms.ProgressBar progressBar)
        {
            return false;
        }

        public virtual Boolean SecurityDisable(System.Windows.Forms.ProgressBar progressBar)
        {
            return false;
        }

        public virtual Boolean SecurityUnlock(System.Windows.Forms.ProgressBar progressBar)
        {
            return false;
        }

        public virtual unsafe bool SendTrim(_TRIM_PAIR* trimPair, ushort TrimSize, uint BytesPerSector, ulong MaxLBA)
        {
            return false;
        }

        public virtual unsafe bool VendorRead(ulong lastSector, void* buffer, uint BytesPerSector, ulong MaxLBA)
        {
            return false;
        }

        /// <summary>
        /// With disposing false nothing is released; the null check and reset keep repeated calls
        /// from deleting the buffer twice.
        /// </summary>
        protected virtual unsafe void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (RCB != null)
                {
                    Module1.delete(RCB);
                    RCB = null;
                }
            }
            return;

        }

        #region IDisposable Members

        public void Dispose()
        {
            Dispose(true);
            // Runs after the buffer is freed, so it only takes effect once cleanup has finished.
            GC.SuppressFinalize(this);
        }

        #endregion
    }
}

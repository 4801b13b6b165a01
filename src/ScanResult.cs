/*
 * Holds a pointer to a native device-change record and frees it on Dispose, destroying its
 * contents before deleting the block and nulling the pointer so that repeated disposal does
 * nothing.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Microsoft.VisualC;

public unsafe class ScanResult : IDisposable
{
	public unsafe DeviceManagement.DEVICE_CHANGES* deviceChanges;

	public unsafe ScanResult()
	{
		deviceChanges = null;
	}

	private unsafe void ReleaseDeviceChanges()
	{
		if (deviceChanges != null)
		{
			Module1.DestroyDeviceChanges(deviceChanges);
			Module1.delete(deviceChanges);
			deviceChanges = null;
		}
	}

	protected virtual unsafe void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
	{
		// With disposing false, nothing is freed.
		if (disposing)
		{
			if (deviceChanges != null)
			{
				Module1.DestroyDeviceChanges(deviceChanges);
				Module1.delete(deviceChanges);
				deviceChanges = null;
			}
		}
	}

	public void Dispose()
	{
		Dispose(true);
		GC.SuppressFinalize(this);
	}
}

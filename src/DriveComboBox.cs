using System;
using System.Windows.Forms;
using System.Drawing;
using System.Runtime.InteropServices;
using System.ComponentModel;

//Summary:
//    Drive list control that scans the drives asynchronously.

public class DriveComboBox : ColorDriveComboBox
{

    /// <summary>
    /// Both events run on the UI thread: BeginDriveScan before the worker starts, RefreshDriveScan
    /// from the completion handler.
    /// </summary>
    public delegate void BeginDriveScanHandler(object sender);
    public event BeginDriveScanHandler BeginDriveScan;
    public delegate void RefreshDriveScanHandler(object sender);
    public event RefreshDriveScanHandler RefreshDriveScan;

    private bool SelectFirstIntel;
    private BackgroundWorker DriveScanner;

    public DriveComboBox()
    {
        try
        {
            this.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            // Owner drawing is required for ComboBoxDrawItem to be called.
            this.DrawMode = DrawMode.OwnerDrawVariable;
            this.Font = new System.Drawing.Font("Tahoma", 8, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.DrawItem += new DrawItemEventHandler(this.ComboBoxDrawItem);
            this.BorderStyle = BorderStyle.Fixed3D;
            this.Manager = new DriveManager();
            this.DriveScanner = new BackgroundWorker();
            this.DriveScanner.WorkerSupportsCancellation = true;
            // The scan itself runs on the worker thread inside Manager; this control only adds
            // items once the worker finishes.
            this.DriveScanner.DoWork += new DoWorkEventHandler(this.Manager.CreateDriveCollection);
            this.DriveScanner.RunWorkerCompleted += new RunWorkerCompletedEventHandler(this.EndDriveScan);
        }
        catch
        {
            this.Dispose(true);
            throw;
        }
    }

    // Summary:
    //     Invokes the background scanning thread to populate the Combo Box without
    //     focusing on an Intel Drive.
    public void ReadDrives(){ReadDrives(false);}

    // Summary:
    //     Invokes the background scanning thread to populate the Combo Box.
    // Parameters:
    //   SelectFirstIntel:
    //   If true, automatically focuses on the first Intel SSD.
    public void ReadDrives([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool SelectFirstIntel)
    {
        // Clears the selection before the items so no draw or selection handler sees an index into
        // the emptied list.
        this.SelectedIndex = -1;
        this.Items.Clear();
        this.SelectFirstIntel = SelectFirstIntel;
        this.raise_BeginDriveScan(this);
        // Throws if a scan is still running, since BackgroundWorker allows only one run at a time.
        this.DriveScanner.RunWorkerAsync();       
    }
    
    private void EndDriveScan(object sender, RunWorkerCompletedEventArgs e)
    {
        int i, d;

        DriveDescription Box = null;

        // A scan that failed lists nothing and shows its error.
        if (e.Error != null)
        {
            MessageBox.Show(e.Error.Message);
            this.raise_RefreshDriveScan(this);
            return;
        }
        // Items hold the drive index itself, which the draw handler passes back to Manager.
        for (d = 0; d < Manager.Drives.Count; d++)
        {
            Items.Add(d);
        }
        if (SelectFirstIntel == true)
        {
            // If no drive is both Intel and connectable, the first drive is selected.
            int selectIndex = 0;
            if (this.Items.Count > 0)
            {
                for (i = 0; i < Items.Count; i++)
                {
                    Box = Manager.GetDrive(i).Info;
                    if (Box.IsIntel == true && Box.IsConnectable == true)
                    {
                        selectIndex = i;
                        break;
                    }
                }
                SelectedIndex = selectIndex;
            }
            this.raise_RefreshDriveScan(this);
        }
        else
        {
            this.raise_RefreshDriveScan(this);
        }
    }
    // Summary:
    //     Requests cancellation of the background scanning thread.
    // Parameters:
    //   sender:
    //   Source of the event.
    //
    //   e:
    //   Event data.
    public void StopScanning(object sender, EventArgs e)
    {
        if (DriveScanner != null)
        {
            try
            {
                // Only requests cancellation; whether the scan stops early depends on Manager
                // checking the worker's cancellation flag.
                DriveScanner.CancelAsync();
            }
            catch (Exception){}
        }
    }

    // Summary:
    //     Repopulates the list from the current drive collection and keeps the selection.
    public void RefreshCurrentDrives()
    {
        int d;
        int ItemIndex;

        // The selection is kept by position, so if drives are added or removed earlier in the list
        // a different drive ends up selected.
        ItemIndex = SelectedIndex;
        SelectedIndex = -1;
        Items.Clear();
        for (d = 0; d < Manager.Drives.Count; d++)
        {
            Items.Add(d);
        }
        // A previous index beyond the new count, or no prior selection, leaves nothing selected.
        if ((ItemIndex < Items.Count) && (ItemIndex >= 0))
        {
            SelectedIndex = ItemIndex;
        }
    }

    #region Event helper functions
    protected void raise_BeginDriveScan(object sender)
    {
        BeginDriveScanHandler handler = null;
        // Copies the delegate first so a handler removed between the null check and the call
        // cannot cause a null invocation.
        handler = this.BeginDriveScan;
        if (handler != null)
        {
            handler(sender);
        }

    }

    protected void raise_RefreshDriveScan(object sender)
    {
        RefreshDriveScanHandler handler = null;
        handler = this.RefreshDriveScan;
        if (handler != null)
        {
            handler(sender);
        }

    }
    #endregion
}

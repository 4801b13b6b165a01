/*
 * Tracks a status for each row of the system configuration diagnostic and turns those statuses
 * into one summary string, which is shown as the tool's Status. Each ConfigurationStatusUpdate
 * call stores the row's status and then recomputes the cached summary. Action derives its text
 * from that cached value, so Status and Action change only after an update.
 */
using System;
using System.Collections.Generic;

namespace IntelSSDToolbox
{
    /// <summary>
    /// Holds the Diagnostic for the System Configuration tool.
    /// </summary>
    public class SystemConfigurations : ToolsWrapper
    {
        string sysStatus;
        /// <summary>
        /// Maps a row index to a DiagnosticStatus stored as its int value; writing the same row
        /// again replaces the earlier entry rather than adding a second one.
        /// </summary>
        Dictionary<int, int> ConfigurationStatus;

        public SystemConfigurations()
            : base(ApplicationResources.Diagnostic_SystemConfigurations_Name, ApplicationResources.Diagnostic_SystemConfigurations_Description)
        {
            ConfigurationStatus = new Dictionary<int, int>();
            sysStatus = GetSysConfigStatus();
        }

        public override string Status
        {
            get
            {
                return sysStatus;
            }
        }

        public override string Action
        {
            get
            {
                return (this.sysStatus == ApplicationResources.Diagnostic_systemConfig_status_NOToptimal) ? ApplicationResources.DiagnosticAction_SysConfigDetails : "";
            }
        }

        #region Diagnostic Operations

        public override bool CanRun()
        {
            if (this.MyDrive != null)
                return true;
            else
                return false;
        }


        public string GetSysConfigStatus()
        {
            // A single row that offers Optimize (ServiceDisabled or Warn) is enough to make the
            // result not optimal. An empty dictionary gives optimal.
            foreach (DiagnosticStatus status in ConfigurationStatus.Values)
            {
                if (status == DiagnosticStatus.ServiceDisabled || status == DiagnosticStatus.Warn)
                    return ApplicationResources.Diagnostic_systemConfig_status_NOToptimal;
            }
            return ApplicationResources.Diagnostic_systemConfig_status_optimal;
        }

        public void updateSysStatus()
        {
            sysStatus = GetSysConfigStatus();
        }

        public void ConfigurationStatusUpdate(int RowIndex, DiagnosticStatus Status)
        {
            if (ConfigurationStatus.ContainsKey(RowIndex))
                ConfigurationStatus[RowIndex] = (int)Status;
            else
                ConfigurationStatus.Add(RowIndex, (int)Status);

            // The summary is recomputed after every write. For example, setting row 2 to Warn
            // makes it not optimal, and setting that row to any other status makes it optimal
            // again, provided no other row still holds ServiceDisabled or Warn.
            updateSysStatus();
        }

        #endregion Diagnostic Operations
    }
}

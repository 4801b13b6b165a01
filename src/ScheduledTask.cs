/*
 * Holds one scheduled task's drive, timing settings and last run as plain public fields, with no
 * behaviour.
 */
using System.Xml.Serialization;
using System.Management;

public class ScheduledTask
{
	public string DriveLetter;
	public string SerialNumber;
	public bool IsVSSEnabled;
	public int IntervalType;
	public int Hour;
	public int Minute;
	public byte Day;
	public int Week;
	public LastRun DateLastRun;
} 

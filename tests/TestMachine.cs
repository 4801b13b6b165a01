// TestMachine: a temporary machine folder for tests.
//   using (TestMachine m = new TestMachine()) { ... }  copies stubs/sample to a temp folder and sets
//   SSDTOOLBOX_MACHINE to it (Dispose restores the variable and deletes the folder).
//   m.Folder, m.PathOf("disks/0.txt"); m.Set("machine.txt", "os", "WIN7") (null removes a key);
//   m.SetDisk(0, "frozen", "1"); m.WriteDisk(4, "bus=SATA\nmodel=INTEL SAMPLE SSD 040\n..."); m.RemoveDisk(3);
//   m.Read("disks/0.txt") -> key/value dictionary.
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public sealed class TestMachine : IDisposable
{
    public readonly string Folder;
    private readonly string previous_;

    /// <summary>
    /// The sample with disk 0 (IsIntel SSD, volume E:) made small: 32 MB, the volume's first 1024
    /// clusters used.
    /// </summary>
    public static TestMachine Small()
    {
        TestMachine m = new TestMachine();
        m.SetDisk(0, "sectors", "65536");
        m.SetDisk(0, "partition", "2048 63488");
        m.SetDisk(0, "used", "0-1023");
        return m;
    }

    public TestMachine()
    {
        Folder = Path.Combine(Path.GetTempPath(), "ssdtb-" + Guid.NewGuid().ToString("N"));
        Copy(Path.Combine(Path.GetDirectoryName(SourceFile()), "..", "stubs", "sample"), Folder);
        previous_ = Environment.GetEnvironmentVariable("SSDTOOLBOX_MACHINE");
        Environment.SetEnvironmentVariable("SSDTOOLBOX_MACHINE", Folder);
    }

    private static string SourceFile([CallerFilePath] string path = "")
    {
        return path;
    }

    private static void Copy(string from, string to)
    {
        Directory.CreateDirectory(to);
        foreach (string file in Directory.GetFiles(from))
        {
            File.Copy(file, Path.Combine(to, Path.GetFileName(file)));
        }
        foreach (string dir in Directory.GetDirectories(from))
        {
            Copy(dir, Path.Combine(to, Path.GetFileName(dir)));
        }
    }

    public string PathOf(string relativeFile)
    {
        return Path.Combine(Folder, relativeFile);
    }

    public Dictionary<string, string> Read(string relativeFile)
    {
        return Machine.Read(relativeFile);
    }

    public void Set(string relativeFile, string key, string value)
    {
        Machine.Set(relativeFile, key, value);
    }

    public void SetDisk(int number, string key, string value)
    {
        Set("disks/" + number + ".txt", key, value);
    }

    public void WriteDisk(int number, string text)
    {
        File.WriteAllText(PathOf("disks/" + number + ".txt"), text);
    }

    public void RemoveDisk(int number)
    {
        File.Delete(PathOf("disks/" + number + ".txt"));
    }

    public void Dispose()
    {
        Environment.SetEnvironmentVariable("SSDTOOLBOX_MACHINE", previous_);
        try
        {
            Directory.Delete(Folder, true);
        }
        catch (IOException)
        {
        }
    }
}

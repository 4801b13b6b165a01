// Stand-in for the Windows task scheduler (Task Scheduler 2.0 COM interface), holding the scheduled-defragmentation task: defrag=enabled|disabled in machine.txt (no key: no task).
using System.IO;

namespace TaskScheduler
{
    public interface ITaskFolder
    {
        IRegisteredTask GetTask(string path);
    }

    public interface IRegisteredTask
    {
        bool Enabled { get; set; }
    }

    public class TaskScheduler
    {
        /// <summary>
        /// Every argument is ignored and nothing connects, while Task Scheduler connects to the
        /// named computer with the given account.
        /// </summary>
        public void Connect(object serverName, object user, object domain, object password) { }

        public ITaskFolder GetFolder(string path)
        {
            return new TaskFolder(path.TrimEnd('\\'));
        }

        private class TaskFolder : ITaskFolder
        {
            private string path;

            public TaskFolder(string path)
            {
                this.path = path;
            }

            public IRegisteredTask GetTask(string name)
            {
                if (path + "\\" + name != DefragTask.TaskPath || !Machine.Read("machine.txt").ContainsKey("defrag"))
                {
                    throw new FileNotFoundException("The system cannot find the file specified.", name);
                }
                return new DefragTask();
            }
        }

        private class DefragTask : IRegisteredTask
        {
            public const string TaskPath = @"\Microsoft\Windows\Defrag\ScheduledDefrag";

            public bool Enabled
            {
                get
                {
                    return Machine.Read("machine.txt")["defrag"] == "enabled";
                }
                set
                {
                    Machine.Set("machine.txt", "defrag", value ? "enabled" : "disabled");
                }
            }
        }
    }
}

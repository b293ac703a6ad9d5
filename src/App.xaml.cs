/*
 * Keeps a single updater instance running and passes its start-up inputs on. At startup it kills
 * any other process with the same executable name and writes an IsRunning.txt marker in the
 * current directory. It then stores the command-line arguments, or an error, in the shared
 * Arguments class for the main window to read. On exit the marker is deleted again.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows;

namespace UpdateTool
{
    public partial class App : Application
    {
        Mutex _mutex;
        public App()
        {
            try
            {
                this.Startup += this.App_Startup;
                this.Exit += this.App_Exit;
            }
            catch (Exception e)
            {
            }
        }

        void App_Exit(object sender, ExitEventArgs e)
        {
            try
            {
                // Removes the marker written at startup; any exception is swallowed, so an error
                // here does not interrupt the exit.
                var runningFilePath = Path.Combine(Utils.GetCurrentDirectory(), "IsRunning.txt");
                if (File.Exists(runningFilePath))
                {
                    File.Delete(runningFilePath);
                }
            }
            catch (Exception e1)
            {
            }
        }

        void App_Startup(object sender, StartupEventArgs e)
        {
            try
            {
                // Runs before the marker is written, so older instances are gone before this one
                // announces itself.
                CheckIsStart();
                var runningFilePath = Path.Combine(Utils.GetCurrentDirectory(), "IsRunning.txt");
                Utils.WriteFile(runningFilePath, "");
                var args = e.Args;
                if (args.Length != 0)
                {
                    // One argument gives only the zip name; two or more also give the program to
                    // launch after updating, and any further arguments are ignored.
                    if (args.Length == 1)
                    {
                        Arguments.ZipFile = args[0];
                    }
                    else
                    {
                        Arguments.ZipFile = args[0];
                        Arguments.ApplicationName = args[1];
                    }
                }
                else
                {
                    Arguments.Error = "参数错误：没有发现升级包文件";
                }
            }
            catch (Exception e1)
            {
                // A startup failure goes into Arguments.Error, which makes the main window show
                // the message instead of unzipping.
                Arguments.Error = e1.Message;
            }
        }

        void CheckIsStart()
        {
            var current = System.Diagnostics.Process.GetCurrentProcess();
            var processName = current.MainModule.ModuleName.ToLower();
            // Drops the last four characters to match Process.ProcessName, which carries no
            // extension, e.g. updatetool.exe becomes updatetool.
            processName = processName.Substring(0, processName.Length - 4);
            var list = System.Diagnostics.Process
                .GetProcesses()
                .Where(x => x.ProcessName.ToLower() == processName && x.Id != current.Id).ToList();
            foreach (var item in list)
            {
                item.Kill();
            }
        }
    }
}

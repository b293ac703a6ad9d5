/*
 * Runs the update once the window has loaded. Unless startup recorded an error, it extracts the
 * zip named in Arguments from the download folder into the parent of the current directory. It
 * then shows a five-second countdown, starts the program named in Arguments if there is one, and
 * shuts the application down. Any error is shown in MessageBlock and leaves the window open.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;

namespace UpdateTool
{
    public partial class MainWindow
    {
        public MainWindow()
        {
            InitializeComponent();
        }

        void MainWindow_OnLoaded(object sender, RoutedEventArgs e)
        {
            try
            {
                if (!string.IsNullOrEmpty(Arguments.Error))
                {
                    MessageBlock.Text = Arguments.Error;
                    return;
                }
                Unzip();
            }
            catch (Exception e1)
            {
            }
        }

        private async Task Unzip()
        {
            try
            {
                var unzipTask = Task.Factory.StartNew(() =>
                 {
                     var path = Utils.GetCurrentDirectory();
                     var zip = Arguments.ZipFile;
                     zip = Path.Combine(path, "download", zip);
                     if (!File.Exists(zip)) throw new Exception("升级文件不存在");
                     if (!zip.ToLower().EndsWith(".zip")) throw new Exception("升级文件格式不正确");
                     var removestr = "\\update";
                     path = path.Substring(0, path.Length - removestr.Length);
                     CompressHelper.UnZip(zip, path);
                 });
                // Awaiting rethrows any exception from the worker into the catch below, and the
                // continuation resumes on the UI thread, so MessageBlock can be set directly.
                await unzipTask;
                if (unzipTask.IsCompleted) MessageBlock.Text = "升级完成……";
            }
            catch (Exception e)
            {
                Arguments.Error = e.Message;
                MessageBlock.Text = Arguments.Error;
            }
            finally
            {
                // Only an extraction without an error goes on to the countdown and shutdown.
                if (string.IsNullOrEmpty(Arguments.Error)) ExitUpdate();
            }
        }

        private async Task ExitUpdate()
        {
            var countdownTask = Task.Factory.StartNew(() =>
                                   {
                                       for (var i = 0; i < 5; i++)
                                       {
                                           // The worker thread has to go through the Dispatcher to
                                           // update the UI; Invoke is synchronous, so i is read
                                           // before it changes, showing 5 down to 1.
                                           this.Dispatcher.Invoke(() => { MessageBlock.Text = string.Format("升级完成 {0} ……", 5 - i); });
                                           Thread.Sleep(1000);
                                       }
                                   });
            await countdownTask;
            try
            {
                if (!string.IsNullOrEmpty(Arguments.ApplicationName)) Process.Start(Arguments.ApplicationName);
            }
            finally
            {
                // Runs even if starting the program throws, so the updater still exits.
                Application.Current.Shutdown(0);
            }
        }

        void MainWindow_OnMouseMove(object sender, MouseEventArgs e)
        {
            if (e.LeftButton != MouseButtonState.Pressed) return;
            DragMove();
        }
    }
}

/*
 * Hosts the program's main window on one shared UI thread and drives it from test threads. A
 * static constructor starts that thread's message loop. Each instance then shows a fresh Form1
 * there. Control access goes through On or Click so it runs on that thread, while WaitFor polls
 * from the test side.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using Projet;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Projet.Tests
{
    // Form1 as Program creates it, shown on the one background STA thread of the tests' windows:
    // a Run parked in its SLEEP loop keeps the windows of the next tests live.
    public class Running
    {
        public readonly Form1 Form;
        /// <summary>
        /// Creation of each new Form1 is marshalled through this control onto the UI thread. It is
        /// set before any instance can exist.
        /// </summary>
        static Control ui;

        static Running()
        {
            // Keeps the static constructor from returning until the control's handle exists, so ui
            // can be invoked at once.
            var ready = new ManualResetEvent(false);
            Control control = null;
            var thread = new Thread(() =>
            {
                control = new Control();
                // Reading Handle creates it, which binds the control to this thread so Invoke runs
                // delegates here.
                control.Handle.ToString();
                ready.Set();
                Application.Run();
            });
            // A background thread lets the test process exit, although Application.Run never
            // returns.
            thread.IsBackground = true;
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            ready.WaitOne();
            ui = control;
        }

        public Running()
        {
            // Invoke blocks until the form is built and shown on the UI thread, so Form is ready
            // when the constructor returns.
            Form = (Form1)ui.Invoke(new Func<Form1>(() =>
            {
                var form = new Form1();
                form.Show();
                return form;
            }));
        }

        public T Get<T>(string name) where T : Control
        {
            // Also searches nested controls. With no match, the [0] index throws and fails the
            // test. Every shown caller runs it on the UI thread.
            return (T)Form.Controls.Find(name, true)[0];
        }

        public R On<R>(Func<R> f)
        {
            return (R)Form.Invoke(f);
        }

        // Clicks without waiting: a handler may park in its SLEEP loop.
        public void Click(string name)
        {
            Form.BeginInvoke(new Action(() => Get<Button>(name).PerformClick()));
        }

        public static void WaitFor(Func<bool> condition, int seconds, string what)
        {
            DateTime end = DateTime.Now.AddSeconds(seconds);
            while (!condition())
            {
                // Fails once the deadline passes. Until then the condition is checked again every
                // 200 ms.
                Assert.True(DateTime.Now < end, "timed out waiting for " + what);
                Thread.Sleep(200);
            }
        }

        // Fills the main window as a user would, options unticked unless more ticks them, then clicks Run.
        public void Run(string output, string i386, Action more = null)
        {
            On(() =>
            {
                Get<TextBox>("output_textbox").Text = output;
                Get<TextBox>("i386_textbox").Text = i386;
                // Unticking first stops ticks saved by earlier tests from carrying over. The more
                // action runs afterwards, so it can tick options back.
                foreach (string option in new[] { "KeepSources_Checkbox", "nLited_Checkbox", "Advanced_Checkbox", "NoSpaceCheck_Checkbox" }) Get<CheckBox>(option).Checked = false;
                if (more != null) more();
                return 0;
            });
            Click("Run_Button");
        }

        public string Output()
        {
            return On(() => Get<TextBox>("OuputTextBox").Text);
        }

        public static string Temp = Environment.GetEnvironmentVariable("temp");
        public static string Server = Path.Combine(Temp, "server");
        public static string Log = Path.Combine(Temp, Environment.MachineName + ".DVD_Generator.log");

        public static string NewFolder()
        {
            // Eight hex characters of a fresh GUID give a distinct folder under Temp.
            string folder = Path.Combine(Temp, Guid.NewGuid().ToString("N").Substring(0, 8));
            Directory.CreateDirectory(folder);
            return folder;
        }

        // What a program prints, run in folder.
        public static string Tool(string folder, string program, string arguments)
        {
            var start = new ProcessStartInfo(program, arguments) { WorkingDirectory = folder, UseShellExecute = false, RedirectStandardOutput = true };
            using (Process process = Process.Start(start))
            {
                // Reading all output before WaitForExit keeps a full pipe from stalling the child.
                string text = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                return text;
            }
        }
    }
}

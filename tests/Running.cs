using System;
using System.Threading;
using System.Windows.Forms;
using Projet;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Projet.Tests
{
    // Form1 as Program creates it, on a background STA thread of its own.
    public class Running
    {
        public readonly Form1 Form;

        public Running()
        {
            var shown = new ManualResetEvent(false);
            Form1 form = null;
            var thread = new Thread(() =>
            {
                form = new Form1();
                form.Shown += (s, e) => shown.Set();
                Application.Run(form);
            });
            thread.IsBackground = true;
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            Assert.True(shown.WaitOne(30000), "Form1 did not show");
            Form = form;
        }

        public T Get<T>(string name) where T : Control
        {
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
                Assert.True(DateTime.Now < end, "timed out waiting for " + what);
                Thread.Sleep(200);
            }
        }
    }
}

/*
 * Starts the program and checks three things: values stored under its registry key appear in the
 * window, the i386 Browse button fills its box from the folder dialog, and quitting ends the
 * process while Run waits. The first two drive shared in-process windows through Running. The
 * third runs the program as a separate process scripted with xdotool.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;

namespace Projet.Tests
{
    public class StartTests
    {
        [Fact]
        public void SavedValuesComeBackOnStart()
        {
            RegistryKey key = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\PELNOTOR\DVD Generator");
            key.SetValue("Latest_Output_Directory", "/data/out");
            key.SetValue("Latest_XP_Source", "/data/xp");
            key.SetValue("Latest_XP_Serial", "AAAAA-BBBBB");
            key.SetValue("Advanced", "1");
            key.SetValue("nLited", "0");
            key.SetValue("NoSpaceCheck", "1");
            // The key is closed before the Form1 that reads these values is created.
            key.Close();

            var run = new Running();

            Assert.Equal("/data/out", run.On(() => run.Get<TextBox>("output_textbox").Text));
            Assert.Equal("/data/xp", run.On(() => run.Get<TextBox>("i386_textbox").Text));
            Assert.Equal("AAAAA-BBBBB", run.On(() => run.Get<TextBox>("AKASerial_textbox").Text));
            Assert.True(run.On(() => run.Get<CheckBox>("Advanced_Checkbox").Checked));
            Assert.False(run.On(() => run.Get<CheckBox>("nLited_Checkbox").Checked));
            Assert.True(run.On(() => run.Get<CheckBox>("NoSpaceCheck_Checkbox").Checked));
        }

        [Fact]
        public void BrowseFillsItsBox()
        {
            var run = new Running();
            // Emptying the box first lets the later wait tell when the dialog's choice has
            // arrived.
            run.On(() => run.Get<TextBox>("i386_textbox").Text = "");
            // Click doesn't wait, since the handler stays inside the modal dialog until it is
            // accepted.
            run.Click("Browse_I386_button");
            Form dialog = null;
            // Form1 windows from earlier tests stay open, so the dialog is found as the first open
            // form of another type.
            Running.WaitFor(() => (dialog = run.On(() => Application.OpenForms.Cast<Form>().FirstOrDefault(f => !(f is Form1)))) != null, 30, "the folder dialog");
            run.On(() =>
            {
                TreeView tree = dialog.Controls.OfType<TreeView>().First();
                // Picks the child named Personal under the tree's first root. First throws if no
                // such node exists.
                tree.SelectedNode = tree.Nodes[0].Nodes.Cast<TreeNode>().First(n => n.Text == "Personal");
                ((Button)dialog.AcceptButton).PerformClick();
                return 0;
            });
            Running.WaitFor(() => run.On(() => run.Get<TextBox>("i386_textbox").Text) != "", 30, "the i386 box");
            Assert.Equal(Environment.GetFolderPath(Environment.SpecialFolder.Personal), run.On(() => run.Get<TextBox>("i386_textbox").Text));
        }

        // Quit ends the process, so the program runs as a child under an X server of its own; Run is
        // clicked first, and parks in its SLEEP loop as the output folder is missing.
        [Fact]
        public void QuitEndsTheProgramWhileRunWaits()
        {
            RegistryKey key = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\PELNOTOR\DVD Generator");
            key.SetValue("Latest_Output_Directory", Path.Combine(Running.Temp, "missing"));
            key.Close();
            // The script waits for the window by its exact title and clicks. It clicks again only
            // once the log reports the missing output folder, so the second click lands while Run
            // waits. The \\$ escapes keep the outer shell from expanding the variables, and
            // timeout bounds the whole run at 120 seconds.
            var child = Process.Start(new ProcessStartInfo("timeout", "120 xvfb-run -a bash -c \"mono DVD_Generator.exe & P=\\$!; "
                + "W=\\$(xdotool search --sync --limit 1 --name '^DVD Generator\\$'); sleep 2; xdotool mousemove --window \\$W 510 492 click 1; "
                + "until grep -q 'output directory could not be found' '" + Running.Log + "'; do sleep 1; done; "
                + "xdotool mousemove --window \\$W 610 492 click 1; wait \\$P\"")
            {
                WorkingDirectory = Path.GetDirectoryName(typeof(Form1).Assembly.Location),
                UseShellExecute = false
            });
            child.WaitForExit();
            // wait returns the program's own exit code, so this needs the program to end with zero
            // within the time limit. A run that timeout ends gives a nonzero code.
            Assert.Equal(0, child.ExitCode);
        }
    }
}

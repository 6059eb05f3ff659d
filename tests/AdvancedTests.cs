using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace Projet.Tests
{
    public class AdvancedTests
    {
        static string Sample = Path.Combine(Running.Server, "i386");

        static Running StopForCustomization(string output, bool keepSources)
        {
            var run = new Running();
            run.Run(output, Sample, () =>
            {
                run.Get<CheckBox>("Advanced_Checkbox").Checked = true;
                run.Get<CheckBox>("KeepSources_Checkbox").Checked = keepSources;
            });
            Running.WaitFor(() => run.Output().Contains("click the 'Generate the ISO' button"), 300, "the stop for customization");
            return run;
        }

        [Fact]
        public void AdvancedRunStopsAndTheEditShortcutsOpenTheirPaths()
        {
            string output = Running.NewFolder();
            var run = StopForCustomization(output, false);
            Assert.True(File.Exists(Path.Combine(output, "winnt.sif")));
            Assert.True(File.Exists(Path.Combine(output, "$OEM$", "Apps.ini")));
            Assert.False(File.Exists(Path.Combine(output, "oem.7z")));
            string[] edits = { "AKA_Edit_Apps_Ini_button", "AKA_Edit_First_Logon_Ini_File_button", "AKA_Edit_Second_Ini_File_button", "AKA_Edit_winnt_sif_script_button", "AKA_Add_Remove_Drivers_button" };
            Assert.True(run.On(() => edits.Concat(new[] { "AKA_Add_Remove_Apps_button", "Run_Button2" }).All(b => run.Get<Button>(b).Visible)));

            string opened = Path.Combine(Running.Temp, "opened.txt");
            File.Delete(opened);
            foreach (string edit in edits) run.Click(edit);
            Running.WaitFor(() => File.Exists(opened) && File.ReadAllLines(opened).Length == 5, 60, "the five shortcuts");
            string[] expected = { "notepad.exe " + output + "/$OEM$/Apps.ini", "notepad.exe " + output + "/$OEM$/FirstLogon.ini", "notepad.exe " + output + "/$OEM$/Second.ini",
                                  "notepad.exe " + output + "/winnt.sif", "explorer.exe " + output + "/$OEM$/$1/Drivers" };
            Assert.Equal(expected.OrderBy(l => l), File.ReadAllLines(opened).OrderBy(l => l));
        }

        [Fact]
        public void GenerateTheIsoTakesTheCustomization()
        {
            string output = Running.NewFolder();
            var run = StopForCustomization(output, true);
            run.Click("AKA_Add_Remove_Apps_button");
            Form apps = null;
            Running.WaitFor(() => (apps = run.On(() => Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Text == "Select apps to download"))) != null, 30, "the apps dialog");
            string[] items = run.On(() =>
            {
                CheckedListBox list = apps.Controls.OfType<CheckedListBox>().First();
                for (int i = 0; i < list.Items.Count; i++) if (list.Items[i].ToString().StartsWith("sources_drivers.7z ")) list.SetItemChecked(i, false);
                ((Button)apps.AcceptButton).PerformClick();
                return list.Items.Cast<object>().Select(i => i.ToString()).ToArray();
            });
            Running.WaitFor(() => run.On(() => !Application.OpenForms.Cast<Form>().Contains(apps)), 30, "the apps dialog to close");
            Assert.Contains("sources_large.7z (1,536 Ko)", items);
            File.AppendAllText(Path.Combine(output, "$OEM$", "Apps.ini"), "[Custom]\n");
            File.WriteAllText(Path.Combine(output, "mine.txt"), "mine");
            run.Click("Run_Button2");
            Running.WaitFor(() => run.Output().Contains("ALL DONE"), 1200, "ALL DONE");

            string iso = Running.Tool(output, "/usr/bin/7z", "l DVD.iso");
            Assert.Contains("sources_apps.7z", iso);
            Assert.DoesNotContain("sources_drivers.7z", iso);
            Assert.False(File.Exists(Path.Combine(output, "sources_drivers.7z")));
            Assert.DoesNotContain("* Getting [sources_drivers.7z]", File.ReadAllText(Running.Log));
            Assert.Contains("mine.txt", iso);
            Assert.True(File.Exists(Path.Combine(output, "mine.txt")));
            Running.Tool(output, "/usr/bin/7z", "e -y -ocheck DVD.iso oem.7z");
            Running.Tool(Path.Combine(output, "check"), "/usr/bin/7z", "e -y oem.7z $OEM$/Apps.ini");
            Assert.Contains("[Custom]", File.ReadAllText(Path.Combine(output, "check", "Apps.ini")));
        }
    }
}

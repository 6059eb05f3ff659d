using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Windows.Forms;
using Microsoft.Win32;
using Utility.CommonLib;
using Xunit;

namespace Projet.Tests
{
    public class RunTests
    {
        static string Sample = Path.Combine(Running.Server, "i386");

        [Fact]
        public void RunBuildsTheIso()
        {
            string output = Running.NewFolder();
            File.WriteAllText(Path.Combine(output, "stray.txt"), "stray");
            Directory.CreateDirectory(Path.Combine(output, "tmp"));
            var run = new Running();
            run.Run(output, Sample, () => run.Get<TextBox>("AKASerial_textbox").Text = "SERIAL-12345");
            Running.WaitFor(() => run.Output().Contains("ALL DONE"), 1200, "ALL DONE");
            Running.WaitFor(() => run.On(() => run.Get<Button>("Quit_Button").Enabled), 30, "Quit enabled");

            string iso = Running.Tool(output, "/usr/bin/7z", "l DVD.iso");
            Assert.Contains("c.7z", iso);
            Assert.Contains("sources_patchs.en.7z", iso);
            Assert.DoesNotContain("sources_patchs.fr.7z", iso);
            Assert.DoesNotContain(".md5", iso);
            Running.Tool(output, "/usr/bin/7z", "e -y -ocheck DVD.iso c.7z flavor serial.txt");
            string c7z = Running.Tool(output, "/usr/bin/7z", "l check/c.7z");
            Assert.Contains("$win_nt$.~bt", c7z);
            Assert.Contains("$win_nt$.~ls/i386/TXTSETUP.SIF", c7z);
            Assert.Contains("boot.ini", c7z);
            Assert.StartsWith("XP-PRO-EN", File.ReadAllText(Path.Combine(output, "check", "flavor")));
            Assert.StartsWith("SERIAL-12345", File.ReadAllText(Path.Combine(output, "check", "serial.txt")));
            Assert.True(File.Exists(Path.Combine(output + ".tmp", "stray.txt")));

            run.Click("Burn_Ato_button");
            Running.WaitFor(() => run.Output().Contains("No CD/DVD drive found"), 30, "Burn's answer");
        }

        [Theory]
        [InlineData("no output folder", "The output directory could not be found")]
        [InlineData("no i386 folder", "The Windows i386 directory could not be found")]
        [InlineData("incomplete i386", "The Windows i386 directory you entered seems incomplete")]
        [InlineData("another Windows", "Your Windows is not an XP flavor")]
        [InlineData("no prerequisite", "mkisofs could not be found on your system")]
        [InlineData("tools answering -version only", "The output directory could not be found")]
        [InlineData("no server", "Couldn't download a test file")]
        public void RunStopsWithItsMessage(string fault, string message)
        {
            string output = Running.NewFolder();
            string i386 = Running.NewFolder();
            string exeDir = Directory.GetCurrentDirectory();
            IWebProxy proxy = WebRequest.DefaultWebProxy;
            if (fault == "no output folder") output += "/missing";
            if (fault == "no i386 folder") i386 += "/missing";
            if (fault == "another Windows") File.WriteAllText(Path.Combine(i386, "TXTSETUP.SIF"), "[Strings]\nwks_id = \"Windows 2000 Professional CD\"\n");
            if (fault == "no prerequisite") Directory.SetCurrentDirectory(Running.NewFolder());
            if (fault == "tools answering -version only")
            {
                string tools = Running.NewFolder();
                foreach (string tool in new[] { "mkisofs", "wget", "md5sum", "dvdburn", "mv" })
                    File.WriteAllText(Path.Combine(tools, tool), "#!/bin/sh\n[ \"$1\" = -version ] && echo " + tool + "\n");
                Running.Tool(tools, "/bin/chmod", "+x mkisofs wget md5sum dvdburn mv");
                Directory.SetCurrentDirectory(tools);
                output += "/missing";
            }
            if (fault == "no server") WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:1");
            try
            {
                var run = new Running();
                run.Run(output, i386, () => run.Get<CheckBox>("nLited_Checkbox").Checked = fault == "another Windows");
                Running.WaitFor(() => run.Output().Contains(message), 120, message);
            }
            finally
            {
                Directory.SetCurrentDirectory(exeDir);
                WebRequest.DefaultWebProxy = proxy;
            }
        }

        [Fact]
        public void RunReachesTheServerThroughTheRegistryProxy()
        {
            IWebProxy proxy = WebRequest.DefaultWebProxy;
            WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:1");
            RegistryKey key = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\PELNOTOR\INSTALLER\PROXY");
            key.SetValue("Server", "http://127.0.0.1");
            key.SetValue("Port", new Uri(Environment.GetEnvironmentVariable("http_proxy")).Port.ToString());
            try
            {
                var run = new Running();
                run.Run(Running.NewFolder(), Running.NewFolder() + "/missing");
                Running.WaitFor(() => run.Output().Contains("The Windows i386 directory could not be found"), 120, "the i386 check");
                Assert.Contains("* PROXY/Server = [127.0.0.1]", File.ReadAllText(Running.Log));
            }
            finally
            {
                Registry.LocalMachine.DeleteSubKeyTree(@"SOFTWARE\PELNOTOR\INSTALLER");
                WebRequest.DefaultWebProxy = proxy;
            }
        }

        [Fact]
        public void DownloadFileFetchesAgainOnABadMd5()
        {
            string release = Path.Combine(Running.Server, "RELEASE");
            File.WriteAllText(Path.Combine(release, "bad.txt"), "bad");
            File.WriteAllText(Path.Combine(release, "bad.txt.md5"), "00000000000000000000000000000000  bad.txt\n");
            string exeDir = Directory.GetCurrentDirectory();
            var commonLib = new CommonLib();
            commonLib.SHash("LogFile", "DVD_Generator.log");
            commonLib.SHash("ExeDir", exeDir);
            commonLib.SHash("PPATH", "set PATH=\"" + exeDir + "\";%PATH% & ");
            string output = Running.NewFolder();

            Form1.DownloadFile(null, commonLib, "http://downloads.example/RELEASE/bad.txt", output, "bad.txt");

            Assert.Equal(5, File.ReadAllLines(Running.Log).Count(l => l.Contains("Bad md5 for [bad.txt]")));
            Assert.Equal("bad", File.ReadAllText(Path.Combine(output, "bad.txt")));
        }
    }
}

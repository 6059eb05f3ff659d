/*
 * Builds a bootable setup DVD image from a local Windows i386 folder and files fetched from a
 * release server. Run_Button_Click runs the whole pipeline on the UI thread: checks of tools,
 * folders, space, connectivity and the i386 tree, flavor detection, downloads, assembly of c.7z
 * from a service-packed i386 copy, then mkisofs. Steps share state through commonLib keys (OUTDIR,
 * I386DIR, PPATH, LPATH, proxy values) and the 300-slot field arrays. In Advanced mode the first
 * pass stops for customization, and Run_Button2_Click re-enters it with HasCustomized set. Tools
 * run via cmd.exe and are awaited by WaitForExit or by polling process names while SLEEP pumps
 * messages.
 */
using System;
using System.IO;
using System.Net;
using System.Drawing;
using System.Windows.Forms;
using System.Diagnostics;
using Microsoft.Win32;
using System.Text.RegularExpressions;
using Utility.CommonLib;

namespace Projet
{
    public partial class Form1 : System.Windows.Forms.Form
    {
        // ------------------------------------------------------
        //
        // RUN button
        //
        private void Run_Button_Click(object sender, System.EventArgs e)
        {

            // A single Process object serves every external command in the handler. Each step sets
            // FileName, WindowStyle and Arguments again before Start, so a step that switches
            // FileName to mv.exe must be followed by one that sets cmd.exe back before the next
            // "/c" command.
            Process process = new Process();


            // --------- « STANDARDS » CONTROLS
            commonLib.SHash("OUTDIR", output_textbox.Text);
            // OUTDIR and I386DIR are captured from the text boxes once per pass. Later steps read
            // only these stored values, and I386DIR is rewritten further down when the chosen
            // folder holds an inner i386 folder.
            commonLib.SHash("I386DIR", i386_textbox.Text);


            // Hides and disables the input panel so paths and options cannot change while the
            // pipeline runs. The same list of controls is set again before every stop that waits
            // for a new attempt, with Run, Quit, the serial box and the option checkboxes switched
            // back on. A control added to the form needs an entry in each of these blocks.
            Run_Button.Enabled = false;
            Quit_Button.Enabled = false;
            AKAa_label.Visible = false;
            AKAa_label.Enabled = false;
            AKASerial_textbox.Visible = false;
            AKAb_button.Visible = false;
            AKAb_button.Enabled = false;
            Burn_Ato_button.Visible = false;
            Burn_Ato_button.Enabled = false;
            Monitor_button.Visible = false;
            Monitor_button.Enabled = false;
            KeepSources_Checkbox.Visible = false;
            KeepSources_Checkbox.Enabled = false;
            nLited_Checkbox.Visible = false;
            nLited_Checkbox.Enabled = false;
            Advanced_Checkbox.Visible = false;
            Advanced_Checkbox.Enabled = false;
            NoSpaceCheck_Checkbox.Visible = false;
            NoSpaceCheck_Checkbox.Enabled = false;
            AKA_Add_Remove_Apps_button.Visible = false;
            AKA_Add_Remove_Apps_button.Enabled = false;
            AKA_Edit_Apps_Ini_button.Visible = false;
            AKA_Edit_Apps_Ini_button.Enabled = false;
            AKA_Add_Remove_Drivers_button.Visible = false;
            AKA_Add_Remove_Drivers_button.Enabled = false;
            AKA_Edit_winnt_sif_script_button.Visible = false;
            AKA_Edit_winnt_sif_script_button.Enabled = false;
            AKA_Edit_First_Logon_Ini_File_button.Visible = false;
            AKA_Edit_First_Logon_Ini_File_button.Enabled = false;
            AKA_Edit_Second_Ini_File_button.Visible = false;
            AKA_Edit_Second_Ini_File_button.Enabled = false;
            Run_Button2.Visible = false;
            Run_Button2.Enabled = false;
            AKAaaa_label.Visible = false;
            AKAaaa_label.Enabled = false;
            AKAbb_label.Visible = false;
            AKAbb_label.Enabled = false;
            AKAcc_label.Visible = false;
            AKAcc_label.Enabled = false;
            Browse_Output_button.Visible = false;
            Browse_Output_button.Enabled = false;
            Browse_I386_button.Visible = false;
            Browse_I386_button.Enabled = false;
            AKAc_button.Visible = false;
            AKAc_button.Enabled = false;
            Xa_Label.Visible = false;
            Xa_Label.Enabled = false;
            Xb_Label.Visible = false;
            Xb_Label.Enabled = false;
            Xc_TextBox.Visible = false;
            Xc_TextBox.Enabled = false;
            Xe_Label.Visible = false;
            Xe_Label.Enabled = false;
            Xf_Label.Visible = false;
            Xf_Label.Enabled = false;
            Xg_Label.Visible = false;
            Xg_Label.Enabled = false;
            Xh_Label.Visible = false;
            Xh_Label.Enabled = false;
            Xd_Label.Visible = false;

            // Output
            OuputTextBox.Visible = true;
            OuputTextBox.Enabled = true;
            // On the second pass, entered from Run_Button2_Click with HasCustomized true, the log
            // already on screen is kept and new lines are appended below it.
            if (!HasCustomized) OuputTextBox.Text = "LOG OUTPUT\r\n";
            // The box is moved up and enlarged to fill the area freed by the hidden controls. The
            // stop messages further down shrink it again to 600x85 lower on the form, so it fits
            // beside the restored inputs.
            OuputTextBox.Location = new Point(52, 130);
            OuputTextBox.Size = new Size(600, 375);

            // --------- REMOVE THE TWO BOXES MENU OF THE CONSOLE
            DialogResult result;
            IntPtr hMenu;
            int menuItemCount;
            // The window's system menu and its item count are read first, because the two
            // RemoveMenu calls address items by position counted back from the end. The flag value
            // is passed exactly as written.
            hMenu = GetSystemMenu(this.Handle, false);
            menuItemCount = GetMenuItemCount(hMenu);
            RemoveMenu(hMenu, menuItemCount - 1, 1026);
            RemoveMenu(hMenu, menuItemCount - 2, 1026);
            // Keeps the generator window above other windows while the external tools run hidden.
            GeneratorTopMost(this.Handle);
            // --------- REMOVE THE TWO BOXES MENU OF THE CONSOLE



            Cursor.Current = Cursors.WaitCursor;

            // ------------------------------------------------------
            // LOG FILE
            commonLib.SHash("LogFile", "DVD_Generator.log");
            //------------------------------------------------------
            if (!HasCustomized)
            {
                // The log lives at %temp%\<machine name>.DVD_Generator.log, for example
                // %temp%\PC1.DVD_Generator.log on a machine named PC1. Only the first pass deletes
                // it, so a run after customization appends to the same log. LogFile must be stored
                // before any OUTPUT_Message call, since that method builds the path from it.
                if (System.IO.File.Exists(Environment.GetEnvironmentVariable("temp") + "\\" + Environment.MachineName + "." + commonLib.GHash("LogFile")))
                {
                    System.IO.File.Delete(Environment.GetEnvironmentVariable("temp") + "\\" + Environment.MachineName + "." + commonLib.GHash("LogFile"));
                }
            }
            //------------------------------------------------------
            if (!HasCustomized)
            {
                // The banner is written once per run. show=false keeps these lines out of the text
                // box; the start time is both logged and displayed.
                OUTPUT_Message(this, commonLib, "------------------------------", false);
                OUTPUT_Message(this, commonLib, "* Script DVD_Generator.cs -- ver. 1.14.00 *", false);
                OUTPUT_Message(this, commonLib, "* Start: " + DateTime.Now, true);
                OUTPUT_Message(this, commonLib, " ", false);
            }

            // ------------------------------------------------------
            Microsoft.Win32.RegistryKey HKLM = Microsoft.Win32.Registry.LocalMachine;

            // The key is opened for writing, not created. Form1_Load creates it with CreateSubKey
            // when the window loads, and OpenSubKey returns null for a missing key, so these
            // SetValue calls depend on that load step having run.
            HKLM = HKLM.OpenSubKey(@"SOFTWARE\PELNOTOR\DVD Generator", true);
            HKLM.SetValue(@"Latest_Output_Directory", output_textbox.Text);
            HKLM.SetValue(@"Latest_XP_Source", i386_textbox.Text);
            // The serial is saved as typed, even when the box still holds its prompt text; only
            // serial.txt further down filters that case.
            HKLM.SetValue(@"Latest_XP_Serial", AKASerial_textbox.Text);
            // Checkbox states are stored as the strings "1" and "0", the form that Form1_Load
            // compares against when restoring them.
            HKLM.SetValue(@"Advanced", Advanced_Checkbox.Checked ? "1" : "0");
            HKLM.SetValue(@"nLited", nLited_Checkbox.Checked ? "1" : "0");
            HKLM.SetValue(@"NoSpaceCheck", NoSpaceCheck_Checkbox.Checked ? "1" : "0");


            // Proxy settings are read from a PROXY key three levels below SOFTWARE. Each level's
            // subkey names are compared in upper case before that level is opened. A missing level
            // therefore skips the rest of the lookup and stores no proxy values, instead of
            // failing on a null key.
            OUTPUT_Message(this, commonLib, "* Try to read proxy-related data in registry", false);
            //

            HKLM = Microsoft.Win32.Registry.LocalMachine;
            // Reopened without write access; from here on HKLM is only used to walk down toward
            // the proxy key.
            HKLM = HKLM.OpenSubKey(@"SOFTWARE");
            bool foundPelnotor = false;
            foreach (string subKeyName in HKLM.GetSubKeyNames())
            {
                if (subKeyName.ToUpper() == "PELNOTOR") foundPelnotor = true;
            }
            if (foundPelnotor)
            {
                bool foundInstaller = false;
                HKLM = HKLM.OpenSubKey(@"PELNOTOR");
                foreach (string subKeyName in HKLM.GetSubKeyNames())
                {
                    if (subKeyName.ToUpper() == "INSTALLER") foundInstaller = true;
                }
                if (foundInstaller)
                {
                    bool foundProxy = false;
                    HKLM = HKLM.OpenSubKey(@"INSTALLER");
                    foreach (string subKeyName in HKLM.GetSubKeyNames())
                    {
                        if (subKeyName.ToUpper() == "PROXY") foundProxy = true;
                    }
                    if (foundProxy)
                    {
                        // Only these four value names are copied, matched case-insensitively. Each
                        // is stored as "Proxy_" plus the spelling in this array, so a value named
                        // PORT becomes Proxy_Port.
                        string[] names = new string[] { "Passwd", "Port", "Server", "User" };
                        HKLM = HKLM.OpenSubKey(@"PROXY");
                        foreach (string regV in HKLM.GetValueNames())
                        {
                            foreach (string name in names)
                            {
                                if (regV.ToUpper() == name.ToUpper())
                                {
                                    // Convert.ToString turns any registry value type, such as a
                                    // DWORD port, into text before it is stored.
                                    commonLib.SHash("Proxy_" + name, Convert.ToString(HKLM.GetValue(regV)));
                                }
                            }
                        }

                        string server = commonLib.GHash("Proxy_Server");
                        server = Regex.Replace(server, "^http://", "");
                        commonLib.SHash("Proxy_Server", server);

                        foreach (string name in names)
                        {
                            // Each non-empty proxy value is logged but not shown, and the password
                            // is masked with asterisks.
                            if (commonLib.GHash("Proxy_" + name).Length > 0)
                            {
                                OUTPUT_Message(this, commonLib, "  * PROXY/" + name + " = [" + (name == "Passwd" ? "********" : commonLib.GHash("Proxy_" + name)) + "]", false);
                            }
                        }


                        // Empty entries get default text: the literal "null" for the server and
                        // user, 80 for the port and localhost for the domain. Later code tests for
                        // the text "null" rather than for emptiness; for example, DownloadFile
                        // adds wget credentials only when Proxy_User is not "null".
                        if (commonLib.GHash("Proxy_Server") == "") commonLib.SHash("Proxy_Server", "null");
                        if (commonLib.GHash("Proxy_User") == "") commonLib.SHash("Proxy_User", "null");
                        if (commonLib.GHash("Proxy_Password") == "") commonLib.SHash("Proxy_Password", "null");
                        if (commonLib.GHash("Proxy_Port") == "") commonLib.SHash("Proxy_Port", "80");
                        if (commonLib.GHash("Proxy_Domain") == "") commonLib.SHash("Proxy_Domain", "localhost");
                    }
                }
            }

            commonLib.SHash("UseProxy", "0");
            // UseProxy becomes "1" only when Proxy_Server holds a real name, neither empty nor
            // "null". Every web request and wget call below branches on this flag.
            if (commonLib.GHash("Proxy_Server").Length > 0 && commonLib.GHash("Proxy_Server") != "null") commonLib.SHash("UseProxy", "1");
            // ------------------------------------------------------

            commonLib.SHash("CurDir", System.IO.Directory.GetCurrentDirectory());
            // ExeDir comes from the assembly's CodeBase, a file: URI. After the folder is taken
            // from it, the regex strips a leading "file:" and one optional backslash, leaving a
            // plain path that can be quoted in cmd commands.
            commonLib.SHash("ExeDir", System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().GetName().CodeBase));
            commonLib.SHash("ExeDir", Regex.Replace(commonLib.GHash("ExeDir"), "^file:\\\\?", ""));
            OUTPUT_Message(this, commonLib, "", false);
            OUTPUT_Message(this, commonLib, "* Current Directory: [" + commonLib.GHash("CurDir") + "]", false);
            OUTPUT_Message(this, commonLib, "* Exe Directory: [" + commonLib.GHash("ExeDir") + "]", false);
            // PPATH is a cmd prefix that puts ExeDir first on PATH, so the bundled tools are found
            // before any others. With ExeDir C:\Gen, a command starts with set
            // PATH="C:\Gen";%PATH% & . LPATH is a suffix that appends a command's standard output
            // to the log file.
            commonLib.SHash("PPATH", "set PATH=\"" + commonLib.GHash("ExeDir") + "\";%PATH% & ");
            commonLib.SHash("LPATH", " >>\"" + Environment.GetEnvironmentVariable("temp") + "\\" + Environment.MachineName + "." + commonLib.GHash("LogFile") + "\"");

            // ------------------------------------------------------
            string Command;
            Command = "";
            // Prerequisite checks run only on the first pass; the second pass relies on the tools
            // having been found then.
            if (!HasCustomized)
            {

                // ------------------------------------------------------
                OUTPUT_Message(this, commonLib, "", false);
                OUTPUT_Message(this, commonLib, "* Looking for Prerequisites", true);
                Cursor.Current = Cursors.WaitCursor;

                // Each tool is run twice from the current folder, first with -version and then
                // with --version, the second run appending to %temp%\output.log. This covers tools
                // that accept only one of the two forms. A tool counts as present when its own
                // name appears anywhere in the combined output.
                string[] checking = { "mkisofs", "wget", "md5sum", "dvdburn", "mv" };
                foreach (string PGM in checking)
                {
                    if (PGM.Length > 0)
                    {
                        process.EnableRaisingEvents = false;
                        process.StartInfo.WindowStyle = ProcessWindowStyle.Hidden; process.StartInfo.FileName = "cmd.exe";
                        Command = commonLib.GHash("PPATH") + "cd /d \"" + commonLib.GHash("CurDir") + "\" & .\\" + PGM + " -version > \"%temp%\\output.log\"";
                        OUTPUT_Message(this, commonLib, "  * [" + Command + "]", false); process.StartInfo.Arguments = "/c " + Command; process.Start();
                        process.WaitForExit();
                        Command = commonLib.GHash("PPATH") + "cd /d \"" + commonLib.GHash("CurDir") + "\" & .\\" + PGM + " --version >> \"%temp%\\output.log\"";
                        OUTPUT_Message(this, commonLib, "  * [" + Command + "]", false); process.StartInfo.Arguments = "/c " + Command; process.Start();
                        process.WaitForExit();

                        bool foundPgm = false;
                        // If neither run produced output.log at all, foundPgm stays false and the
                        // tool is reported as missing.
                        if (System.IO.File.Exists(Environment.GetEnvironmentVariable("temp") + "\\output.log"))
                        {
                            string OutputString = "";
                            StreamReader filePointer = new StreamReader(Environment.GetEnvironmentVariable("temp") + "\\output.log");
                            string readingLine = "";
                            bool check = true;
                            while (check == true)
                            {
                                // Lines are concatenated without separators, because only the
                                // presence of the name matters.
                                readingLine = filePointer.ReadLine();
                                if (readingLine == null)
                                    check = false;
                                else
                                    OutputString += readingLine;
                            }
                            filePointer.Close();
                            Match m;
                            // The tool name is used as a regex pattern. The listed names contain
                            // no pattern characters, so this is a plain substring test on lowered
                            // text; for example, output containing "Mkisofs" matches "mkisofs".
                            m = Regex.Match(OutputString.ToLower(), PGM.ToLower());
                            if (m.Success) foundPgm = true;
                            // The temp file is removed after each tool, so the next tool's output
                            // is never mixed with leftover text.
                            System.IO.File.Delete(Environment.GetEnvironmentVariable("temp") + "\\output.log");
                        }
                        // A missing tool is the one failure that returns from the handler instead
                        // of waiting. Quit is re-enabled and ClickOn_label is shown, but Run stays
                        // disabled, so the user can only quit.
                        if (!foundPgm)
                        {
                            OuputTextBox.Size = new Size(600, 170);
                            string Msg;
                            Msg = "  * "; Msg += PGM; Msg += " could not be found on your system.\n\n    Make sure ";
                            Msg += PGM; Msg += " is installed. It should be in the "; Msg += commonLib.GHash("ExeDir"); Msg += " directory.\n\n    Are you sure that you downloaded and installed the genuine installation package ?\n    Go and get it on http://downloads.example.\n\n    THE END\n\n";
                            OUTPUT_Message(this, commonLib, Msg, false);
                            OuputTextBox.Text = Msg;
                            ClickOn_label.Visible = true; ClickOn_label.Enabled = true;
                            Quit_Button.Enabled = true;
                            return;
                        }
                        // DoEvents lets the log box repaint between tools, since all the work runs
                        // on the UI thread.
                        Application.DoEvents();
                        OUTPUT_Message(this, commonLib, "  * " + PGM + " has been found. Good.", false);
                    }
                }
            }
            // ------------------------------------------------------
            OUTPUT_Message(this, commonLib, "", false);
            OUTPUT_Message(this, commonLib, "* Got the output directory: [" + commonLib.GHash("OUTDIR") + "]", true);
            Cursor.Current = Cursors.WaitCursor;

            // The output folder must already exist; it is never created here.
            if (!System.IO.Directory.Exists(commonLib.GHash("OUTDIR")))
            {
                Run_Button.Enabled = true;
                Quit_Button.Enabled = true;
                AKAa_label.Visible = true;
                AKAa_label.Enabled = true;
                AKASerial_textbox.Visible = true;
                AKAb_button.Visible = true;
                AKAb_button.Enabled = true;
                // The burn and monitor buttons stay hidden on every stop path; they appear only
                // after an image has been built.
                Burn_Ato_button.Visible = false;
                Burn_Ato_button.Enabled = false;
                Monitor_button.Visible = false;
                Monitor_button.Enabled = false;

                KeepSources_Checkbox.Visible = true;
                KeepSources_Checkbox.Enabled = true;
                nLited_Checkbox.Visible = true;
                nLited_Checkbox.Enabled = true;
                Advanced_Checkbox.Visible = true;
                Advanced_Checkbox.Enabled = true;
                NoSpaceCheck_Checkbox.Visible = true;
                NoSpaceCheck_Checkbox.Enabled = true;

                AKA_Add_Remove_Apps_button.Visible = false;
                AKA_Add_Remove_Apps_button.Enabled = false;
                AKA_Edit_Apps_Ini_button.Visible = false;
                AKA_Edit_Apps_Ini_button.Enabled = false;
                AKA_Add_Remove_Drivers_button.Visible = false;
                AKA_Add_Remove_Drivers_button.Enabled = false;
                AKA_Edit_winnt_sif_script_button.Visible = false;
                AKA_Edit_winnt_sif_script_button.Enabled = false;
                AKA_Edit_First_Logon_Ini_File_button.Visible = false;
                AKA_Edit_First_Logon_Ini_File_button.Enabled = false;
                AKA_Edit_Second_Ini_File_button.Visible = false;
                AKA_Edit_Second_Ini_File_button.Enabled = false;
                Run_Button2.Visible = false;
                Run_Button2.Enabled = false;
                AKAaaa_label.Visible = false;
                AKAaaa_label.Enabled = false;
                AKAbb_label.Visible = false;
                AKAbb_label.Enabled = false;
                AKAcc_label.Visible = false;
                AKAcc_label.Enabled = false;
                Browse_Output_button.Visible = false;
                Browse_Output_button.Enabled = false;
                Browse_I386_button.Visible = false;
                Browse_I386_button.Enabled = false;
                AKAc_button.Visible = false;
                AKAc_button.Enabled = false;
                Xa_Label.Visible = false;
                Xa_Label.Enabled = false;
                Xb_Label.Visible = false;
                Xb_Label.Enabled = false;
                Xc_TextBox.Visible = false;
                Xc_TextBox.Enabled = false;
                Xe_Label.Visible = false;
                Xe_Label.Enabled = false;
                Xf_Label.Visible = false;
                Xf_Label.Enabled = false;
                Xg_Label.Visible = false;
                Xg_Label.Enabled = false;
                Xh_Label.Visible = false;
                Xh_Label.Enabled = false;
                Xd_Label.Visible = false;

                OuputTextBox.Location = new Point(52, 265);
                OuputTextBox.Size = new Size(600, 85);
                string Msg;
                // After the message the handler never returns. The endless SLEEP(9999,false) loop
                // keeps pumping window messages with the normal cursor, so the restored Run button
                // and Quit stay usable; Run re-enters this handler from the top. The same pattern
                // ends every recoverable stop below.
                Msg = "  * The output directory could not be found.\n\nPlease, correct it and try again.\n\n";
                OUTPUT_Message(this, commonLib, Msg, false);
                OuputTextBox.Text = Msg;
                OuputTextBox.Visible = true;
                OuputTextBox.Enabled = true;
                while (true) SLEEP(9999, false);
            }
            OUTPUT_Message(this, commonLib, "  * Will use the [" + commonLib.GHash("OUTDIR") + "] directory.", false);
            OUTPUT_Message(this, commonLib, "", false);
            OUTPUT_Message(this, commonLib, "* Checking against any old DVD.iso", true);
            Cursor.Current = Cursors.WaitCursor;
            // Loops for as long as OUTDIR\DVD.iso exists; mkisofs later writes its image under
            // this same name. Each round asks the user to delete or rename the file. Yes checks
            // again; No calls the two-argument OUTPUT_Message, which logs the end time and exits
            // with code 1.
            while (System.IO.File.Exists(commonLib.GHash("OUTDIR") + "\\DVD.iso"))
            {
                OUTPUT_Message(this, commonLib, "  Yes, there's one.", true);
                result = MessageBox.Show("We have found an old " + commonLib.GHash("OUTDIR") + "\\DVD.iso file...\n\n" + "Please, delete it or rename it, then click YES for the DVD Generator to go on, or NO to exit.", "Warning", MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation);
                if (result == DialogResult.No) OUTPUT_Message(this, commonLib);
            }
            OUTPUT_Message(this, commonLib, "  Fine, no old DVD.iso", true);

            // ------------------------------------------------------
            if (Advanced_Checkbox.Checked)
            {
                // On the first Advanced pass, an oem.7z or winnt.sif left in OUTDIR by an earlier
                // run is kept rather than overwritten. oem.7z is first tested with the bundled
                // 7zA.
                if (!HasCustomized)
                {
                    string[] oem7zAndSif = { "oem.7z", "winnt.sif" };
                    foreach (string oem7zOrSif in oem7zAndSif)
                    {
                        if (System.IO.File.Exists(commonLib.GHash("OUTDIR") + "\\" + oem7zOrSif))
                        {
                            if (oem7zOrSif == "oem.7z")
                            {
                                OUTPUT_Message(this, commonLib, "* Old " + oem7zOrSif + "... checking integrity", false);
                                // The test report goes to %temp%\out. Any stale copy is deleted
                                // first, so only this run's text is scanned.
                                if (System.IO.File.Exists(Environment.GetEnvironmentVariable("temp") + "\\out")) System.IO.File.Delete(Environment.GetEnvironmentVariable("temp") + "\\out");
                                process.EnableRaisingEvents = false;
                                process.StartInfo.WindowStyle = ProcessWindowStyle.Hidden; process.StartInfo.FileName = "cmd.exe";
                                // Runs 7zA t -y on oem.7z from inside OUTDIR and redirects the
                                // report to %temp%\out for scanning.
                                Command = commonLib.GHash("PPATH") + "cd /d \"" + commonLib.GHash("OUTDIR") + "\" & \""
                                                             + commonLib.GHash("ExeDir") + "\\7zA\" t -y oem.7z >\"" + Environment.GetEnvironmentVariable("temp") + "\\out\"";
                                OUTPUT_Message(this, commonLib, "  [" + Command + "]", false); process.StartInfo.Arguments = "/c " + Command; process.Start();
                                process.WaitForExit();
                                StreamReader checkResult = new StreamReader(Environment.GetEnvironmentVariable("temp") + "\\out");
                                string readingLine = "";
                                bool check = true;
                                while (check == true)
                                {
                                    readingLine = checkResult.ReadLine();
                                    // Every line is logged, including a final empty pair of
                                    // brackets when ReadLine returns null at the end.
                                    OUTPUT_Message(this, commonLib, "    OUT: [" + readingLine + "]", false);
                                    if (readingLine == null)
                                        check = false;
                                    else
                                    {
                                        Match m;
                                        // Only this exact 7zA message marks the archive as bad;
                                        // any other test output leaves BAD_OEM7Z unchanged.
                                        m = Regex.Match(readingLine, "Error: oem.7z is not supported");
                                        if (m.Success)
                                        {
                                            OUTPUT_Message(this, commonLib, "    oem.7z is bad or incomplete. Download.", true);
                                            // BAD_OEM7Z is a field, and this is the only place it
                                            // is set. It controls both the warnings below and
                                            // whether oem.7z is downloaded again further down.
                                            BAD_OEM7Z = true;
                                            check = true;
                                        }
                                    }
                                }
                                checkResult.Close();
                                if (System.IO.File.Exists(Environment.GetEnvironmentVariable("temp") + "\\out")) System.IO.File.Delete(Environment.GetEnvironmentVariable("temp") + "\\out");
                            }

                            // The keep-file warning is skipped once the archive is marked bad.
                            // Because the loop handles oem.7z before winnt.sif, a bad archive also
                            // suppresses the warning for winnt.sif.
                            if (!BAD_OEM7Z)
                            {
                                System.Windows.Forms.MessageBox.Show("You have checked the Advanced User checkbox. So, we won't overwrite the "
                                + commonLib.GHash("OUTDIR") + "\\" + oem7zOrSif + " file, because you might have spent time customizing it in a previous use of the Generator.\n\n"
                                + "On another hand, this will prevent you from getting a newer version of the original file... if you want a new " + oem7zOrSif + " file, just delete the current one before clicking OK.",
                                "Warning", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);
                            }
                        }
                    }

                    // With no oem.7z but an existing $OEM$ folder, the archive is not fetched
                    // again, since extracting it would overwrite that folder. The user is told to
                    // delete the folder first to get a fresh copy.
                    if (!System.IO.File.Exists(commonLib.GHash("OUTDIR") + "\\oem.7z")
                    && System.IO.Directory.Exists(commonLib.GHash("OUTDIR") + "\\$OEM$"))
                    {
                        if (BAD_OEM7Z)
                        {
                            OUTPUT_Message(this, commonLib, "  Bad oem.7z; old $OEM$ rep... strange. Deleting oem.7z", false);
                            System.IO.File.Delete(commonLib.GHash("OUTDIR") + "\\oem.7z");
                        }
                        else System.Windows.Forms.MessageBox.Show("You have checked the Advanced User checkbox. There seems to be a preexisting "
                            + commonLib.GHash("OUTDIR") + "\\$OEM$\\ directory, so we won't download oem.7z again, because it would overwrite the $OEM$ directory when being uncompressed, and you might have spent time customizing it in a previous use of the Generator.\n\n"
                        + "On another hand, this will prevent you from getting a newer version of the original file... if you want a new oem.7z file, just delete the current $OEM$ folder before clicking OK.",
                        "Warning", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);
                    }
                }
            }

            // ------------------------------------------------------
            OUTPUT_Message(this, commonLib, "", false);
            OUTPUT_Message(this, commonLib, "* Checking available space", true);

            // With NoSpaceCheck checked, the measurement is skipped entirely.
            if (NoSpaceCheck_Checkbox.Checked) OUTPUT_Message(this, commonLib, "  Bypassing this step, user requested", true);
            else
            {
                Cursor.Current = Cursors.WaitCursor;
                long freeSpace = 0;
                // The requirement is 6,000,000,000 bytes, compared with the byte count that dir
                // reports as free.
                long needSpace = 6000000000;
                // If dir leaves no output.log, freeSpace stays 0 and the loop runs dir again.
                // Otherwise a single round decides, either passing or stopping at the message.
                while (freeSpace < needSpace)
                {
                    process.EnableRaisingEvents = false;
                    process.StartInfo.WindowStyle = ProcessWindowStyle.Hidden; process.StartInfo.FileName = "cmd.exe";
                    // The last line of dir's output carries the free byte count of the drive
                    // holding OUTDIR. The output is sent to %temp%\output.log for parsing.
                    Command = "echo|dir \"" + commonLib.GHash("OUTDIR") + "\">\"%temp%\\output.log\"";
                    OUTPUT_Message(this, commonLib, "  * [" + Command + "]", false); process.StartInfo.Arguments = "/c " + Command; process.Start();
                    process.WaitForExit();
                    if (System.IO.File.Exists(Environment.GetEnvironmentVariable("temp") + "\\output.log"))
                    {
                        string OutputString = "";
                        freeSpace = 0;
                        StreamReader filePointer = new StreamReader(Environment.GetEnvironmentVariable("temp") + "\\output.log");
                        string readingLine = "";
                        bool check = true;
                        while (check == true)
                        {
                            // Each read overwrites the previous one, so only the last line of the
                            // listing survives: the summary that ends with the free byte count.
                            readingLine = filePointer.ReadLine();
                            if (readingLine == null)
                                check = false;
                            else
                                OutputString = readingLine;
                        }
                        filePointer.Close();
                        // The greedy pattern removes everything up to the last ")", then every
                        // non-digit is dropped, thousands separators included. For example, "   3
                        // Dir(s)  12,345,678,901 bytes free" becomes "12345678901".
                        OutputString = Regex.Replace(OutputString, "^.*\\)", "");
                        OutputString = Regex.Replace(OutputString, "\\D", "");
                        int nbChars = OutputString.Length;
                        // Converts the digit string by hand: subtracting 48 turns each digit
                        // character into its value, which is weighted by 10 to the power of the
                        // number of digits to its right. For "305": 3×100 + 0×10 + 5×1 = 305.
                        foreach (byte p in OutputString)
                        {
                            nbChars--;
                            freeSpace = freeSpace + Power(10, nbChars) * (p - 48);
                        }
                        OUTPUT_Message(this, commonLib, "  * Detected FreeSpace on [" + commonLib.GHash("OUTDIR") + "] = [" + freeSpace + "] octets.", false);
                        System.IO.File.Delete(Environment.GetEnvironmentVariable("temp") + "\\output.log");
                        // Too little space stops the run here. The message gives both figures in
                        // Mo (bytes divided by 1024 twice), so the requirement reads 5,722, that
                        // is 6,000,000,000 / 1,048,576 truncated, grouped with the current
                        // culture's separator.
                        if (freeSpace < needSpace)
                        {
                            Run_Button.Enabled = true;
                            Quit_Button.Enabled = true;
                            AKAa_label.Visible = true;
                            AKAa_label.Enabled = true;
                            AKASerial_textbox.Visible = true;
                            AKAb_button.Visible = true;
                            AKAb_button.Enabled = true;
                            Burn_Ato_button.Visible = false;
                            Burn_Ato_button.Enabled = false;
                            Monitor_button.Visible = false;
                            Monitor_button.Enabled = false;

                            KeepSources_Checkbox.Visible = true;
                            KeepSources_Checkbox.Enabled = true;
                            nLited_Checkbox.Visible = true;
                            nLited_Checkbox.Enabled = true;
                            Advanced_Checkbox.Visible = true;
                            Advanced_Checkbox.Enabled = true;
                            NoSpaceCheck_Checkbox.Visible = true;
                            NoSpaceCheck_Checkbox.Enabled = true;

                            AKA_Add_Remove_Apps_button.Visible = false;
                            AKA_Add_Remove_Apps_button.Enabled = false;
                            AKA_Edit_Apps_Ini_button.Visible = false;
                            AKA_Edit_Apps_Ini_button.Enabled = false;
                            AKA_Add_Remove_Drivers_button.Visible = false;
                            AKA_Add_Remove_Drivers_button.Enabled = false;
                            AKA_Edit_winnt_sif_script_button.Visible = false;
                            AKA_Edit_winnt_sif_script_button.Enabled = false;
                            AKA_Edit_First_Logon_Ini_File_button.Visible = false;
                            AKA_Edit_First_Logon_Ini_File_button.Enabled = false;
                            AKA_Edit_Second_Ini_File_button.Visible = false;
                            AKA_Edit_Second_Ini_File_button.Enabled = false;
                            Run_Button2.Visible = false;
                            Run_Button2.Enabled = false;
                            AKAaaa_label.Visible = false;
                            AKAaaa_label.Enabled = false;
                            AKAbb_label.Visible = false;
                            AKAbb_label.Enabled = false;
                            AKAcc_label.Visible = false;
                            AKAcc_label.Enabled = false;
                            Browse_Output_button.Visible = false;
                            Browse_Output_button.Enabled = false;
                            Browse_I386_button.Visible = false;
                            Browse_I386_button.Enabled = false;
                            AKAc_button.Visible = false;
                            AKAc_button.Enabled = false;
                            Xa_Label.Visible = false;
                            Xa_Label.Enabled = false;
                            Xb_Label.Visible = false;
                            Xb_Label.Enabled = false;
                            Xc_TextBox.Visible = false;
                            Xc_TextBox.Enabled = false;
                            Xe_Label.Visible = false;
                            Xe_Label.Enabled = false;
                            Xf_Label.Visible = false;
                            Xf_Label.Enabled = false;
                            Xg_Label.Visible = false;
                            Xg_Label.Enabled = false;
                            Xh_Label.Visible = false;
                            Xh_Label.Enabled = false;
                            Xd_Label.Visible = false;

                            OuputTextBox.Visible = true;
                            OuputTextBox.Enabled = true;
                            OuputTextBox.Location = new Point(52, 265);
                            OuputTextBox.Size = new Size(600, 85);
                            string Msg;
                            Msg = "  * You need more space on [" + commonLib.GHash("OUTDIR") + "].\n\n    Prerequisite is "; Msg += (needSpace / 1024 / 1024).ToString("#,#"); Msg += " Mo, but we only found "; Msg += (freeSpace / 1024 / 1024).ToString("#,#"); Msg += " Mo.\n\n    Free some more space, then try again.\n\n";
                            OUTPUT_Message(this, commonLib, Msg, false);
                            OuputTextBox.Text = Msg;
                            while (true) SLEEP(9999, false);
                        }
                        // Reached only after a successful count; the loop condition then ends the
                        // measurement.
                        OUTPUT_Message(this, commonLib, "  * There's enough space. Good.", false);
                    }
                }
            }

            // ------------------------------------------------------
            OUTPUT_Message(this, commonLib, "", false);
            OUTPUT_Message(this, commonLib, "* Looking for an internet connection", true);
            Cursor.Current = Cursors.WaitCursor;
            string User = commonLib.GHash("Proxy_User");
            Match foundDomain;
            foundDomain = Regex.Match(User, "\\\\");
            if (foundDomain.Success)
            {
                char[] c = new char[] { '\\' };
                string[] seper = User.Split(c);
                if (seper.Length > 0)
                {
                    commonLib.SHash("Proxy_Domain", seper[0]);
                    commonLib.SHash("Proxy_User", seper[1]);
                }
            }
            bool connected = false;
            // Fetches winnt.sif from the release server as a connectivity test. It makes up to
            // five attempts, each with a 2 s timeout and a 1 s pause after each failure. A
            // WebException whose message contains 404 sets the counter to 100, which stops
            // retrying at once.
            while (!connected)
            {
                OUTPUT_Message(this, commonLib, "  * Trying to get http://downloads.example/RELEASE/winnt.sif", false);
                string sif = "";
                int try0 = 0;
                while (sif == "" && try0 < 5)
                {
                    try
                    {
                        if (commonLib.GHash("UseProxy") == "1")
                        {
                            // A new WebProxy is built for each attempt from the stored proxy
                            // values, falling back to the text "null" and port 80 when a value is
                            // empty. The constructor's second argument already asks for local
                            // addresses to bypass the proxy, and the next line repeats that. The
                            // credentials combine the user, Proxy_Passwd and the domain.
                            WebProxy myProxy = new WebProxy("http://" + (commonLib.GHash("Proxy_Server").Length > 0 ? commonLib.GHash("Proxy_Server") : "null") + ":" + (commonLib.GHash("Proxy_Port").Length > 0 ? commonLib.GHash("Proxy_Port") : "80"), true);
                            myProxy.BypassProxyOnLocal = true;
                            myProxy.Credentials = new NetworkCredential((commonLib.GHash("Proxy_User").Length > 0 ? commonLib.GHash("Proxy_User") : "null"), (commonLib.GHash("Proxy_Passwd").Length > 0 ? commonLib.GHash("Proxy_Passwd") : "null"), (commonLib.GHash("Proxy_Domain").Length > 0 ? commonLib.GHash("Proxy_Domain") : "null"));
                            WebRequest ReqTest = WebRequest.Create("http://downloads.example/RELEASE/winnt.sif");
                            ReqTest.Proxy = myProxy;
                            // Timeout is in milliseconds, so each attempt waits at most 2 seconds
                            // for a response.
                            ReqTest.Timeout = 2000;
                            WebResponse resTest = ReqTest.GetResponse();
                            // The body is read as ASCII; only its length is checked below.
                            StreamReader sTest = new StreamReader(resTest.GetResponseStream(), System.Text.Encoding.ASCII);
                            sif = sTest.ReadToEnd();
                            sTest.Close();
                            resTest.Close();
                        }
                        else
                        {
                            // Without a proxy the request goes out with the system's default proxy
                            // handling and the same 2 s limit.
                            WebRequest ReqTest = WebRequest.Create("http://downloads.example/RELEASE/winnt.sif");
                            ReqTest.Timeout = 2000;
                            WebResponse resTest = ReqTest.GetResponse();
                            StreamReader sTest = new StreamReader(resTest.GetResponseStream(), System.Text.Encoding.ASCII);
                            sif = sTest.ReadToEnd();
                            sTest.Close();
                            resTest.Close();
                        }
                    }
                    catch (WebException webEx)
                    {
                        // Every WebException is logged as a timeout together with the attempt
                        // number, whatever its real cause.
                        OUTPUT_Message(this, commonLib, "    Timeout (" + webEx.Message + "); try again / " + try0, false);
                        Match found404;
                        found404 = Regex.Match(webEx.Message, "404");
                        if (found404.Success)
                        {
                            try0 = 100;
                        }
                        else
                        {
                            // SLEEP counts tenths of a second, so 10 is a one-second pause that
                            // keeps the window live.
                            SLEEP(10, true);
                            try0++;
                        }
                    }
                }
                // A reply of more than 100 characters counts as a real winnt.sif. A shorter or
                // empty body after all attempts leads to the connection stop message.
                if (sif.Length > 100)
                {
                    OUTPUT_Message(this, commonLib, "  * Got winnt.sif.", false);
                    OUTPUT_Message(this, commonLib, "  * Connection to internet is OK.", true);
                    connected = true;
                }
                else
                {
                    Run_Button.Enabled = true;
                    Quit_Button.Enabled = true;
                    AKAa_label.Visible = true;
                    AKAa_label.Enabled = true;
                    AKASerial_textbox.Visible = true;
                    AKAb_button.Visible = true;
                    AKAb_button.Enabled = true;
                    Burn_Ato_button.Visible = false;
                    Burn_Ato_button.Enabled = false;
                    Monitor_button.Visible = false;
                    Monitor_button.Enabled = false;

                    KeepSources_Checkbox.Visible = true;
                    KeepSources_Checkbox.Enabled = true;
                    nLited_Checkbox.Visible = true;
                    nLited_Checkbox.Enabled = true;
                    Advanced_Checkbox.Visible = true;
                    Advanced_Checkbox.Enabled = true;
                    NoSpaceCheck_Checkbox.Visible = true;
                    NoSpaceCheck_Checkbox.Enabled = true;

                    AKA_Add_Remove_Apps_button.Visible = false;
                    AKA_Add_Remove_Apps_button.Enabled = false;
                    AKA_Edit_Apps_Ini_button.Visible = false;
                    AKA_Edit_Apps_Ini_button.Enabled = false;
                    AKA_Add_Remove_Drivers_button.Visible = false;
                    AKA_Add_Remove_Drivers_button.Enabled = false;
                    AKA_Edit_winnt_sif_script_button.Visible = false;
                    AKA_Edit_winnt_sif_script_button.Enabled = false;
                    AKA_Edit_First_Logon_Ini_File_button.Visible = false;
                    AKA_Edit_First_Logon_Ini_File_button.Enabled = false;
                    AKA_Edit_Second_Ini_File_button.Visible = false;
                    AKA_Edit_Second_Ini_File_button.Enabled = false;
                    Run_Button2.Visible = false;
                    Run_Button2.Enabled = false;
                    AKAaaa_label.Visible = false;
                    AKAaaa_label.Enabled = false;
                    AKAbb_label.Visible = false;
                    AKAbb_label.Enabled = false;
                    AKAcc_label.Visible = false;
                    AKAcc_label.Enabled = false;
                    Browse_Output_button.Visible = false;
                    Browse_Output_button.Enabled = false;
                    Browse_I386_button.Visible = false;
                    Browse_I386_button.Enabled = false;
                    AKAc_button.Visible = false;
                    AKAc_button.Enabled = false;
                    Xa_Label.Visible = false;
                    Xa_Label.Enabled = false;
                    Xb_Label.Visible = false;
                    Xb_Label.Enabled = false;
                    Xc_TextBox.Visible = false;
                    Xc_TextBox.Enabled = false;
                    Xe_Label.Visible = false;
                    Xe_Label.Enabled = false;
                    Xf_Label.Visible = false;
                    Xf_Label.Enabled = false;
                    Xg_Label.Visible = false;
                    Xg_Label.Enabled = false;
                    Xh_Label.Visible = false;
                    Xh_Label.Enabled = false;
                    Xd_Label.Visible = false;

                    OuputTextBox.Visible = true;
                    OuputTextBox.Enabled = true;
                    OuputTextBox.Location = new Point(52, 265);
                    OuputTextBox.Size = new Size(600, 85);
                    string Msg;
                    Msg = "  * Couldn't download a test file. Are we connected to the internet ?\n\n    Check your Registry settings.\n\n    Establish an Internet connection and try again.\n\n";
                    OUTPUT_Message(this, commonLib, Msg, false);
                    OuputTextBox.Text = Msg;
                    while (true) SLEEP(9999, false);
                }
            }

            // ------------------------------------------------------
            OUTPUT_Message(this, commonLib, "", false);
            OUTPUT_Message(this, commonLib, "* Got the i386 directory", true);
            Cursor.Current = Cursors.WaitCursor;
            // The i386 source must exist as given. As with the output folder, a missing one stops
            // the run with the inputs restored.
            if (!System.IO.Directory.Exists(commonLib.GHash("I386DIR")))
            {
                Run_Button.Enabled = true;
                Quit_Button.Enabled = true;
                AKAa_label.Visible = true;
                AKAa_label.Enabled = true;
                AKASerial_textbox.Visible = true;
                AKAb_button.Visible = true;
                AKAb_button.Enabled = true;
                Burn_Ato_button.Visible = false;
                Burn_Ato_button.Enabled = false;
                Monitor_button.Visible = false;
                Monitor_button.Enabled = false;

                KeepSources_Checkbox.Visible = true;
                KeepSources_Checkbox.Enabled = true;
                nLited_Checkbox.Visible = true;
                nLited_Checkbox.Enabled = true;
                Advanced_Checkbox.Visible = true;
                Advanced_Checkbox.Enabled = true;
                NoSpaceCheck_Checkbox.Visible = true;
                NoSpaceCheck_Checkbox.Enabled = true;

                AKA_Add_Remove_Apps_button.Visible = false;
                AKA_Add_Remove_Apps_button.Enabled = false;
                AKA_Edit_Apps_Ini_button.Visible = false;
                AKA_Edit_Apps_Ini_button.Enabled = false;
                AKA_Add_Remove_Drivers_button.Visible = false;
                AKA_Add_Remove_Drivers_button.Enabled = false;
                AKA_Edit_winnt_sif_script_button.Visible = false;
                AKA_Edit_winnt_sif_script_button.Enabled = false;
                AKA_Edit_First_Logon_Ini_File_button.Visible = false;
                AKA_Edit_First_Logon_Ini_File_button.Enabled = false;
                AKA_Edit_Second_Ini_File_button.Visible = false;
                AKA_Edit_Second_Ini_File_button.Enabled = false;
                Run_Button2.Visible = false;
                Run_Button2.Enabled = false;
                AKAaaa_label.Visible = false;
                AKAaaa_label.Enabled = false;
                AKAbb_label.Visible = false;
                AKAbb_label.Enabled = false;
                AKAcc_label.Visible = false;
                AKAcc_label.Enabled = false;
                Browse_Output_button.Visible = false;
                Browse_Output_button.Enabled = false;
                Browse_I386_button.Visible = false;
                Browse_I386_button.Enabled = false;
                AKAc_button.Visible = false;
                AKAc_button.Enabled = false;
                Xa_Label.Visible = false;
                Xa_Label.Enabled = false;
                Xb_Label.Visible = false;
                Xb_Label.Enabled = false;
                Xc_TextBox.Visible = false;
                Xc_TextBox.Enabled = false;
                Xe_Label.Visible = false;
                Xe_Label.Enabled = false;
                Xf_Label.Visible = false;
                Xf_Label.Enabled = false;
                Xg_Label.Visible = false;
                Xg_Label.Enabled = false;
                Xh_Label.Visible = false;
                Xh_Label.Enabled = false;
                Xd_Label.Visible = false;

                OuputTextBox.Visible = true;
                OuputTextBox.Enabled = true;
                OuputTextBox.Location = new Point(52, 265);
                OuputTextBox.Size = new Size(600, 85);
                string Msg;
                Msg = "  * The Windows i386 directory could not be found.\n\n    Please, correct it and try again.\n\n";
                OUTPUT_Message(this, commonLib, Msg, false);
                OuputTextBox.Text = Msg;
                while (true) SLEEP(9999, false);
            }
            // Accepts the root of a setup disc as well as its i386 folder. If the given folder
            // holds an i386 subfolder, I386DIR moves into it; for example, "E:\XPCD" becomes
            // "E:\XPCD\i386".
            if (System.IO.Directory.Exists(commonLib.GHash("I386DIR") + "\\i386"))
            {
                commonLib.SHash("I386DIR", commonLib.GHash("I386DIR") + "\\i386");
                OUTPUT_Message(this, commonLib, "  * Rectifying i386 dir to [" + commonLib.GHash("I386DIR") + "]", false);
            }
            OUTPUT_Message(this, commonLib, "  * Basic consistency tests", false);

            // With nLited checked, the completeness score below is skipped entirely and any tree
            // is accepted.
            if (nLited_Checkbox.Checked) OUTPUT_Message(this, commonLib, "    Avoid them: nLited i386", false);
            else
            {
                // Scores the tree: one point for each name prefix found directly in i386, plus one
                // each for system32 and asms. The prefixes stop one letter short so that the "*"
                // wildcard matches both names; for example, "CALC.EX*" finds CALC.EXE or CALC.EX_.
                int pointsSur10 = 0;
                string[] files = { "ARIAL.TT", "ATAPI.SY", "CALC.EX", "CMD.EX", "COUR.TT", "DRIVER.CA", "HIMEM.SY", "NET.EX", "NTLDR", "NTOSKRNL.EX", "WINHELP.HL" };
                foreach (string file in files)
                {
                    DirectoryInfo SearchInDir = new DirectoryInfo(commonLib.GHash("I386DIR"));
                    FileInfo[] filesUnderTestInDirectory = SearchInDir.GetFiles(file + "*");
                    if (filesUnderTestInDirectory.Length > 0)
                    {
                        pointsSur10++;
                        OUTPUT_Message(this, commonLib, "    * Found [" + file + "]", false);
                    }
                    else OUTPUT_Message(this, commonLib, "    * NOT found: [" + file + "] Maybe safe.", false);
                    Application.DoEvents();
                }
                // A missing system32 resets the score to 0 at this point, and a missing asms does
                // the same right after. Both folders are therefore mandatory: after a system32
                // reset, asms can add back only 1 point, far below the pass mark.
                if (System.IO.Directory.Exists(commonLib.GHash("I386DIR") + "\\system32"))
                {
                    pointsSur10++;
                    OUTPUT_Message(this, commonLib, "    * Found mandatory [system32]", false);
                }
                else pointsSur10 = 0;
                Application.DoEvents();
                if (System.IO.Directory.Exists(commonLib.GHash("I386DIR") + "\\asms"))
                {
                    pointsSur10++;
                    OUTPUT_Message(this, commonLib, "    * Found mandatory [asms]", false);
                }
                else pointsSur10 = 0;
                Application.DoEvents();

                OUTPUT_Message(this, commonLib, "    * => " + pointsSur10 + " Points", false);
                DirectoryInfo SearchInDirTotF = new DirectoryInfo(commonLib.GHash("I386DIR"));
                // Counts only the files directly in the i386 folder, not those in its subfolders.
                FileInfo[] filesUnderTestInDirectoryTotF = SearchInDirTotF.GetFiles("*");
                int nbTotalFiles = filesUnderTestInDirectoryTotF.Length;
                OUTPUT_Message(this, commonLib, "    * Nb files in i386: " + nbTotalFiles, false);
                Application.DoEvents();
                // Passing needs at least 12 of 13 points and more than 4000 top-level files. All
                // 11 prefixes plus both folders give 13. Missing one prefix gives 12 and still
                // passes; missing two gives 11 and fails.
                if (pointsSur10 >= 12 && nbTotalFiles > 4000) OUTPUT_Message(this, commonLib, "  * i386 seems OK", false);
                else
                {
                    OUTPUT_Message(this, commonLib, "  * Tests failed. i386 does not seem complete.", true);

                    Run_Button.Enabled = true;
                    Quit_Button.Enabled = true;
                    AKAa_label.Visible = true;
                    AKAa_label.Enabled = true;
                    AKASerial_textbox.Visible = true;
                    AKAb_button.Visible = true;
                    AKAb_button.Enabled = true;
                    Burn_Ato_button.Visible = false;
                    Burn_Ato_button.Enabled = false;
                    Monitor_button.Visible = false;
                    Monitor_button.Enabled = false;

                    KeepSources_Checkbox.Visible = true;
                    KeepSources_Checkbox.Enabled = true;
                    nLited_Checkbox.Visible = true;
                    nLited_Checkbox.Enabled = true;
                    Advanced_Checkbox.Visible = true;
                    Advanced_Checkbox.Enabled = true;
                    NoSpaceCheck_Checkbox.Visible = true;
                    NoSpaceCheck_Checkbox.Enabled = true;

                    AKA_Add_Remove_Apps_button.Visible = false;
                    AKA_Add_Remove_Apps_button.Enabled = false;
                    AKA_Edit_Apps_Ini_button.Visible = false;
                    AKA_Edit_Apps_Ini_button.Enabled = false;
                    AKA_Add_Remove_Drivers_button.Visible = false;
                    AKA_Add_Remove_Drivers_button.Enabled = false;
                    AKA_Edit_winnt_sif_script_button.Visible = false;
                    AKA_Edit_winnt_sif_script_button.Enabled = false;
                    AKA_Edit_First_Logon_Ini_File_button.Visible = false;
                    AKA_Edit_First_Logon_Ini_File_button.Enabled = false;
                    AKA_Edit_Second_Ini_File_button.Visible = false;
                    AKA_Edit_Second_Ini_File_button.Enabled = false;
                    Run_Button2.Visible = false;
                    Run_Button2.Enabled = false;
                    AKAaaa_label.Visible = false;
                    AKAaaa_label.Enabled = false;
                    AKAbb_label.Visible = false;
                    AKAbb_label.Enabled = false;
                    AKAcc_label.Visible = false;
                    AKAcc_label.Enabled = false;
                    Browse_Output_button.Visible = false;
                    Browse_Output_button.Enabled = false;
                    Browse_I386_button.Visible = false;
                    Browse_I386_button.Enabled = false;
                    AKAc_button.Visible = false;
                    AKAc_button.Enabled = false;
                    Xa_Label.Visible = false;
                    Xa_Label.Enabled = false;
                    Xb_Label.Visible = false;
                    Xb_Label.Enabled = false;
                    Xc_TextBox.Visible = false;
                    Xc_TextBox.Enabled = false;
                    Xe_Label.Visible = false;
                    Xe_Label.Enabled = false;
                    Xf_Label.Visible = false;
                    Xf_Label.Enabled = false;
                    Xg_Label.Visible = false;
                    Xg_Label.Enabled = false;
                    Xh_Label.Visible = false;
                    Xh_Label.Enabled = false;
                    Xd_Label.Visible = false;

                    OuputTextBox.Visible = true;
                    OuputTextBox.Enabled = true;
                    OuputTextBox.Location = new Point(52, 265);
                    OuputTextBox.Size = new Size(600, 85);
                    string Msg;
                    Msg = "  * The Windows i386 directory you entered seems incomplete.\n\n    Please, correct it and try again.\n\n";
                    OUTPUT_Message(this, commonLib, Msg, false);
                    OuputTextBox.Text = Msg;
                    while (true) SLEEP(9999, false);
                }
            }
            OUTPUT_Message(this, commonLib, "  * Will use the [" + commonLib.GHash("I386DIR") + "] directory.", false);

            // ------------------------------------------------------
            OUTPUT_Message(this, commonLib, "", false);
            OUTPUT_Message(this, commonLib, "* Identifying Windows flavor", true);
            Cursor.Current = Cursors.WaitCursor;
            long txtsetupSif_size;
            int iis = 0;
            string WindowsFlavor;
            string xflavor;
            string sflavor;
            string lflavor;
            string lang;
            Match found;
            lang = "";
            txtsetupSif_size = 0;
            WindowsFlavor = "";
            xflavor = "";
            sflavor = "";
            lflavor = "";
            DirectoryInfo di = new DirectoryInfo(commonLib.GHash("I386DIR"));
            // The service pack level comes from an SP*.cab name; for example, SP2.cab gives
            // xflavor "2". With several such files, the last one enumerated wins.
            FileInfo[] sp = di.GetFiles("SP*.cab");
            foreach (FileInfo f in sp)
            {
                xflavor = f.Name;
                xflavor = xflavor.ToLower();
                xflavor = Regex.Replace(xflavor, "^sp", "");
                xflavor = Regex.Replace(xflavor, "\\.cab", "");
                OUTPUT_Message(this, commonLib, "  * SP = [" + xflavor + "]", false);
            }
            // The IIS cabs only hint at the edition: later, any IIS cab marks an undetermined XP
            // as PRO. IIS6 is checked second, so it overrides IIS5.
            sp = di.GetFiles("IIS5*.cab");
            if (sp.Length > 0)
            {
                iis = 5;
                OUTPUT_Message(this, commonLib, "  * IIS Version [" + iis + "]", false);
            }
            sp = di.GetFiles("IIS6*.cab");
            if (sp.Length > 0)
            {
                iis = 6;
                OUTPUT_Message(this, commonLib, "  * IIS Version [" + iis + "]", false);
            }
            // TXTSETUP.SIF is read line by line, trimmed and lowered. The wks_id or srv_id line
            // gives the Windows family and edition. A line that names mfc42loc.dll gives the
            // language.
            if (System.IO.File.Exists(commonLib.GHash("I386DIR") + "\\TXTSETUP.SIF"))
            {
                OUTPUT_Message(this, commonLib, "  * There's a TXTSETUP.SIF ...", false);
                FileInfo f = new FileInfo(commonLib.GHash("I386DIR") + "\\TXTSETUP.SIF");
                txtsetupSif_size = f.Length;
                OUTPUT_Message(this, commonLib, "    * Size: [" + txtsetupSif_size + "]", false);
                StreamReader filePointer = new StreamReader(commonLib.GHash("I386DIR") + "\\TXTSETUP.SIF");
                string readingLine = "";
                bool check = true;
                while (check == true)
                {
                    readingLine = filePointer.ReadLine();
                    if (readingLine == null)
                        check = false;
                    else
                    {
                        readingLine = Regex.Replace(readingLine, "^\\s*", "");
                        readingLine = Regex.Replace(readingLine, "\\s*$", "");
                        readingLine = readingLine.ToLower();
                        Match wks_id;
                        wks_id = Regex.Match(readingLine, "^wks_id\\s*\\=");
                        if (wks_id.Success)
                        {
                            // The tests run in order on the whole line, so a later match overrides
                            // an earlier one. An XP line sets the edition from "profe" or "famil";
                            // otherwise it leaves the edition empty for the IIS rule below.
                            found = Regex.Match(readingLine, "2000");
                            if (found.Success) { WindowsFlavor = "2K"; lflavor = "WKS"; }
                            found = Regex.Match(readingLine, "2003");
                            if (found.Success) { WindowsFlavor = "2K3"; lflavor = "WKS"; }
                            found = Regex.Match(readingLine, "xp");
                            if (found.Success)
                            {
                                WindowsFlavor = "XP";
                                Match profe;
                                profe = Regex.Match(readingLine, "profe");
                                if (profe.Success) lflavor = "PRO";
                                else
                                {
                                    Match famil;
                                    famil = Regex.Match(readingLine, "famil");
                                    if (famil.Success) lflavor = "HOME";
                                }
                            }
                        }
                        else
                        {
                            Match srv_id;
                            srv_id = Regex.Match(readingLine, "^srv_id\\s*\\=");
                            if (srv_id.Success)
                            {
                                // A server line sets the family from 2000 or 2003, and the edition
                                // to ADVSRV or ENT, or to SRV when neither word appears.
                                found = Regex.Match(readingLine, "2000");
                                if (found.Success) WindowsFlavor = "2K";
                                found = Regex.Match(readingLine, "2003");
                                if (found.Success) WindowsFlavor = "2003";
                                found = Regex.Match(readingLine, "advanced");
                                if (found.Success) lflavor = "ADVSRV";
                                found = Regex.Match(readingLine, "enterprise");
                                if (found.Success) lflavor = "ENT";
                                if (lflavor == "") lflavor = "SRV";
                            }
                            else
                            {
                                Match mfc42loc;
                                mfc42loc = Regex.Match(readingLine, "mfc42loc\\.dll");
                                if (mfc42loc.Success)
                                {
                                    OUTPUT_Message(this, commonLib, "     [" + readingLine + "]", false);
                                    // The language code is the text between "mfc42" and the first
                                    // ".dll ="; for example, the line "mfc42fra.dll =
                                    // 1,,,mfc42loc.dll" yields "fra". Codes not 2 or 3 characters
                                    // long are discarded. The loop does not stop, so the last
                                    // qualifying line wins.
                                    lang = readingLine;
                                    lang = Regex.Replace(lang, "^mfc42", "");
                                    lang = Regex.Replace(lang, "\\.dll\\s*\\=.*$", "");
                                    OUTPUT_Message(this, commonLib, "     [" + lang + "]", false);
                                    if (lang.Length != 2 && lang.Length != 3) lang = "";
                                    OUTPUT_Message(this, commonLib, "  * Lang = [" + lang + "]", false);
                                }
                            }
                        }
                    }
                }
                // The flavor fields are settled only after the whole file has been read, because
                // every matching line can overwrite them.
                filePointer.Close();

                // An XP tree without an edition word falls back on the IIS hint: any IIS cab means
                // PRO, none means HOME.
                if (WindowsFlavor == "XP" && lflavor == "")
                {
                    if (iis != 0) lflavor = "PRO"; else lflavor = "HOME";
                }
                // With no language found, the tree is treated as English. The chain maps
                // three-letter codes to the short codes used in download names. Codes outside the
                // list stay as found, in lower case; for example, "esp" gives ES while "nld" stays
                // "nld".
                if (lang == "") lang = "EN";

                if (lang.ToLower() == "fra") lang = "FR";
                else if (lang.ToLower() == "ara") lang = "AR";
                else if (lang.ToLower() == "cht") lang = "CHT";
                else if (lang.ToLower() == "chs") lang = "CHS";
                else if (lang.ToLower() == "deu") lang = "DE";
                else if (lang.ToLower() == "enu") lang = "EN";
                else if (lang.ToLower() == "esn" || lang.ToLower() == "esp") lang = "ES";
                else if (lang.ToLower() == "heb") lang = "HE";
                else if (lang.ToLower() == "ita") lang = "IT";
                else if (lang.ToLower() == "jpn") lang = "JA";
                else if (lang.ToLower() == "kor") lang = "KO";

                // Builds the flavor label as family-edition-language, plus -SP and the level when
                // one is known. For example, XP, PRO, FR and "2" give "XP-PRO-FR-SP2". A trailing
                // dash is trimmed.
                sflavor = WindowsFlavor + "-" + lflavor;
                sflavor = sflavor + "-" + lang;
                if (xflavor != "") sflavor = sflavor + "-SP" + xflavor;
                sflavor = Regex.Replace(sflavor, "\\-$", "");

                // Only XP trees continue; any other family stops the run, with the detected label
                // in the message. This check sits inside the TXTSETUP.SIF branch, so a tree
                // without that file leaves the flavor fields empty and goes on.
                if (WindowsFlavor.ToLower() != "xp")
                {
                    Run_Button.Enabled = true;
                    Quit_Button.Enabled = true;
                    AKAa_label.Visible = true;
                    AKAa_label.Enabled = true;
                    AKASerial_textbox.Visible = true;
                    AKAb_button.Visible = true;
                    AKAb_button.Enabled = true;
                    Burn_Ato_button.Visible = false;
                    Burn_Ato_button.Enabled = false;
                    Monitor_button.Visible = false;
                    Monitor_button.Enabled = false;

                    KeepSources_Checkbox.Visible = true;
                    KeepSources_Checkbox.Enabled = true;
                    nLited_Checkbox.Visible = true;
                    nLited_Checkbox.Enabled = true;
                    Advanced_Checkbox.Visible = true;
                    Advanced_Checkbox.Enabled = true;
                    NoSpaceCheck_Checkbox.Visible = true;
                    NoSpaceCheck_Checkbox.Enabled = true;

                    AKA_Add_Remove_Apps_button.Visible = false;
                    AKA_Add_Remove_Apps_button.Enabled = false;
                    AKA_Edit_Apps_Ini_button.Visible = false;
                    AKA_Edit_Apps_Ini_button.Enabled = false;
                    AKA_Add_Remove_Drivers_button.Visible = false;
                    AKA_Add_Remove_Drivers_button.Enabled = false;
                    AKA_Edit_winnt_sif_script_button.Visible = false;
                    AKA_Edit_winnt_sif_script_button.Enabled = false;
                    AKA_Edit_First_Logon_Ini_File_button.Visible = false;
                    AKA_Edit_First_Logon_Ini_File_button.Enabled = false;
                    AKA_Edit_Second_Ini_File_button.Visible = false;
                    AKA_Edit_Second_Ini_File_button.Enabled = false;
                    Run_Button2.Visible = false;
                    Run_Button2.Enabled = false;
                    AKAaaa_label.Visible = false;
                    AKAaaa_label.Enabled = false;
                    AKAbb_label.Visible = false;
                    AKAbb_label.Enabled = false;
                    AKAcc_label.Visible = false;
                    AKAcc_label.Enabled = false;
                    Browse_Output_button.Visible = false;
                    Browse_Output_button.Enabled = false;
                    Browse_I386_button.Visible = false;
                    Browse_I386_button.Enabled = false;
                    AKAc_button.Visible = false;
                    AKAc_button.Enabled = false;
                    Xa_Label.Visible = false;
                    Xa_Label.Enabled = false;
                    Xb_Label.Visible = false;
                    Xb_Label.Enabled = false;
                    Xc_TextBox.Visible = false;
                    Xc_TextBox.Enabled = false;
                    Xe_Label.Visible = false;
                    Xe_Label.Enabled = false;
                    Xf_Label.Visible = false;
                    Xf_Label.Enabled = false;
                    Xg_Label.Visible = false;
                    Xg_Label.Enabled = false;
                    Xh_Label.Visible = false;
                    Xh_Label.Enabled = false;
                    Xd_Label.Visible = false;

                    OuputTextBox.Visible = true;
                    OuputTextBox.Enabled = true;
                    OuputTextBox.Location = new Point(52, 265);
                    OuputTextBox.Size = new Size(600, 85);
                    string Msg;
                    Msg = "  * Your Windows is not an XP flavor !! We cannot proceed.\n    It's something else... maybe a \"" + sflavor + "\" flavor.\n\n    Well, find an XP version, then try again.\n\n";
                    OUTPUT_Message(this, commonLib, Msg, false);
                    OuputTextBox.Text = Msg;
                    while (true) SLEEP(9999, false);
                }
                OUTPUT_Message(this, commonLib, "  * Flavor: [" + sflavor + "]", false);

            }

            // ------------------------------------------------------
            OUTPUT_Message(this, commonLib, "  * Keep the flavor on a flat file", false);
            // The flavor label is kept in OUTDIR\flavor. Deleting the file first makes AppendText
            // write a fresh one-line file. The file is exempt from the later move to OUTDIR.tmp.
            if (System.IO.File.Exists(commonLib.GHash("OUTDIR") + "\\flavor")) System.IO.File.Delete(commonLib.GHash("OUTDIR") + "\\flavor");
            StreamWriter sw = System.IO.File.AppendText(commonLib.GHash("OUTDIR") + "\\flavor");
            sw.WriteLine(sflavor);
            sw.Close();

            // ------------------------------------------------------
            if (System.IO.Directory.Exists(commonLib.GHash("OUTDIR") + ".tmp"))
            {
                OUTPUT_Message(this, commonLib, "  * Removing preexisting " + commonLib.GHash("OUTDIR") + ".tmp", false);
                process.EnableRaisingEvents = false;
                process.StartInfo.WindowStyle = ProcessWindowStyle.Hidden; process.StartInfo.FileName = "cmd.exe";
                process.StartInfo.Arguments = "/c rd /S/Q \"" + commonLib.GHash("OUTDIR") + ".tmp\""; process.Start();
                process.WaitForExit();
            }
            if (!System.IO.Directory.Exists(commonLib.GHash("OUTDIR") + ".tmp"))
            {
                OUTPUT_Message(this, commonLib, "  * Creating " + commonLib.GHash("OUTDIR") + ".tmp", false);
                System.IO.Directory.CreateDirectory(commonLib.GHash("OUTDIR") + ".tmp");
            }


            // ------------------------------------------------------
            OUTPUT_Message(this, commonLib, "", false);
            OUTPUT_Message(this, commonLib, "* Download RELEASE sources.", true);
            Cursor.Current = Cursors.WaitCursor;
            int sizeI = 0;
            string getHTMLindex = "";

            int tryI = 0;
            bool force404I = false;
            // Fetches the RELEASE folder listing with up to 100 attempts of 5 s each plus a 1 s
            // pause, roughly ten minutes when the server never answers. A 404 sets the counter
            // straight to 100 and sets force404I, so the stop message can say that the URL itself
            // failed.
            while (getHTMLindex == "" && tryI < 100)
            {
                try
                {
                    if (commonLib.GHash("UseProxy") == "1")
                    {
                        WebProxy myProxy = new WebProxy("http://" + (commonLib.GHash("Proxy_Server").Length > 0 ? commonLib.GHash("Proxy_Server") : "null") + ":" + (commonLib.GHash("Proxy_Port").Length > 0 ? commonLib.GHash("Proxy_Port") : "80"), true);
                        myProxy.BypassProxyOnLocal = true;
                        myProxy.Credentials = new NetworkCredential((commonLib.GHash("Proxy_User").Length > 0 ? commonLib.GHash("Proxy_User") : "null"), (commonLib.GHash("Proxy_Passwd").Length > 0 ? commonLib.GHash("Proxy_Passwd") : "null"), (commonLib.GHash("Proxy_Domain").Length > 0 ? commonLib.GHash("Proxy_Domain") : "null"));
                        WebRequest ReqI = WebRequest.Create("http://downloads.example/RELEASE/");
                        ReqI.Proxy = myProxy;
                        ReqI.Timeout = 5000;
                        WebResponse resI = ReqI.GetResponse();
                        StreamReader sI = new StreamReader(resI.GetResponseStream(), System.Text.Encoding.ASCII);
                        getHTMLindex = sI.ReadToEnd();
                        sI.Close();
                        resI.Close();
                    }
                    else
                    {
                        WebRequest ReqI = WebRequest.Create("http://downloads.example/RELEASE/");
                        ReqI.Timeout = 5000;
                        WebResponse resI = ReqI.GetResponse();
                        StreamReader sI = new StreamReader(resI.GetResponseStream(), System.Text.Encoding.ASCII);
                        getHTMLindex = sI.ReadToEnd();
                        sI.Close();
                        resI.Close();
                    }
                }
                catch (WebException webEx)
                {
                    OUTPUT_Message(this, commonLib, "    Timeout (" + webEx.Message + "); try again / " + tryI, false);
                    Match found404;
                    found404 = Regex.Match(webEx.Message, "404");
                    if (found404.Success)
                    {
                        tryI = 100;
                        force404I = true;
                    }
                    else
                    {
                        SLEEP(10, true);
                        tryI++;
                    }
                }
            }
            // The counter equals 100 both after a 404 and after 100 failed attempts; either way
            // the run stops here.
            if (tryI == 100)
            {
                Run_Button.Enabled = true;
                Quit_Button.Enabled = true;
                AKAa_label.Visible = true;
                AKAa_label.Enabled = true;
                AKASerial_textbox.Visible = true;
                AKAb_button.Visible = true;
                AKAb_button.Enabled = true;
                Burn_Ato_button.Visible = false;
                Burn_Ato_button.Enabled = false;
                Monitor_button.Visible = false;
                Monitor_button.Enabled = false;

                KeepSources_Checkbox.Visible = true;
                KeepSources_Checkbox.Enabled = true;
                nLited_Checkbox.Visible = true;
                nLited_Checkbox.Enabled = true;
                Advanced_Checkbox.Visible = true;
                Advanced_Checkbox.Enabled = true;
                NoSpaceCheck_Checkbox.Visible = true;
                NoSpaceCheck_Checkbox.Enabled = true;

                AKA_Add_Remove_Apps_button.Visible = false;
                AKA_Add_Remove_Apps_button.Enabled = false;
                AKA_Edit_Apps_Ini_button.Visible = false;
                AKA_Edit_Apps_Ini_button.Enabled = false;
                AKA_Add_Remove_Drivers_button.Visible = false;
                AKA_Add_Remove_Drivers_button.Enabled = false;
                AKA_Edit_winnt_sif_script_button.Visible = false;
                AKA_Edit_winnt_sif_script_button.Enabled = false;
                AKA_Edit_First_Logon_Ini_File_button.Visible = false;
                AKA_Edit_First_Logon_Ini_File_button.Enabled = false;
                AKA_Edit_Second_Ini_File_button.Visible = false;
                AKA_Edit_Second_Ini_File_button.Enabled = false;
                Run_Button2.Visible = false;
                Run_Button2.Enabled = false;
                AKAaaa_label.Visible = false;
                AKAaaa_label.Enabled = false;
                AKAbb_label.Visible = false;
                AKAbb_label.Enabled = false;
                AKAcc_label.Visible = false;
                AKAcc_label.Enabled = false;
                Browse_Output_button.Visible = false;
                Browse_Output_button.Enabled = false;
                Browse_I386_button.Visible = false;
                Browse_I386_button.Enabled = false;
                AKAc_button.Visible = false;
                AKAc_button.Enabled = false;
                Xa_Label.Visible = false;
                Xa_Label.Enabled = false;
                Xb_Label.Visible = false;
                Xb_Label.Enabled = false;
                Xc_TextBox.Visible = false;
                Xc_TextBox.Enabled = false;
                Xe_Label.Visible = false;
                Xe_Label.Enabled = false;
                Xf_Label.Visible = false;
                Xf_Label.Enabled = false;
                Xg_Label.Visible = false;
                Xg_Label.Enabled = false;
                Xh_Label.Visible = false;
                Xh_Label.Enabled = false;
                Xd_Label.Visible = false;

                OuputTextBox.Visible = true;
                OuputTextBox.Enabled = true;
                OuputTextBox.Location = new Point(52, 265);
                OuputTextBox.Size = new Size(600, 85);
                string Msg;
                // force404I picks the message that blames the missing URL rather than the
                // connection.
                if (force404I)
                    Msg = "  * The http://downloads.example/RELEASE URL could not be fetched !!\n\n";
                else
                    Msg = "  * Internet connexion seems to be down.\n\n    Establish an Internet connection and try again.\n\n";
                OUTPUT_Message(this, commonLib, Msg, false);
                OuputTextBox.Text = Msg;
                while (true) SLEEP(9999, false);
            }
            // Only the first pass rebuilds the download list. On the second pass the listing is
            // fetched only as a check, and the arrays keep the first pass's entries and the
            // choices made in the apps dialog. This reset to "" and true must precede any scan of
            // the arrays, since a new string[] starts with null slots.
            if (!HasCustomized)
            {
                for (int j = 0; j < 300; j++)
                {
                    Files_to_Get[j] = "";
                    Flags_to_Get[j] = true;
                    Sizes_to_Get[j] = 0;
                    Sources_Before_Custo[j] = "";
                    Sources_After_Custo[j] = "";
                    Sources_Added_Custo[j] = "";
                }

                char[] c = new char[] { '\n' };
                // The listing is split into lines, and each line holding "a href" is taken as one
                // entry. Both the size and the name are cut from that line.
                string[] seper = getHTMLindex.Split(c);

                foreach (string s in seper)
                {
                    string s0 = s;

                    Match foundHref;
                    foundHref = Regex.Match(s0, "a href");
                    if (foundHref.Success)
                    {
                        long sizeNumerique = 0;

                        string szString = s0;

                        // The size is the last space-separated token of the line, such as "1.5M",
                        // "512K" or "300".
                        szString = Regex.Replace(szString, " *$", "");
                        szString = Regex.Replace(szString, "^.* ", "");
                        int KoMo = 1;
                        Match foundMo;

                        // A unit letter sets the multiplier (1,048,576 for M, 1,024 for K) and is
                        // then removed; a bare number counts as bytes.
                        foundMo = Regex.Match(szString, "M");
                        if (foundMo.Success) KoMo = 1024 * 1024;
                        foundMo = Regex.Match(szString, "K");
                        if (foundMo.Success) KoMo = 1024;

                        szString = Regex.Replace(szString, "K", "");
                        szString = Regex.Replace(szString, "M", "");

                        bool decimalPoint = false;
                        Match foundDP;
                        foundDP = Regex.Match(szString, "\\.");
                        // A decimal point is removed and the result divided by 10 afterwards,
                        // which assumes exactly one digit after the point. For "1.5M": 15 ×
                        // 1,048,576 = 15,728,640, then / 10 = 1,572,864 bytes. "512K" gives
                        // 524,288.
                        if (foundDP.Success)
                        {
                            decimalPoint = true;
                            szString = Regex.Replace(szString, "\\.", "");
                        }

                        // The same hand-made digit conversion as the free-space check: each digit
                        // is weighted by Power(10, digits to its right).
                        int nbChars = szString.Length;
                        foreach (byte p in szString)
                        {
                            nbChars--;
                            sizeNumerique = sizeNumerique + Power(10, nbChars) * (p - 48);
                        }
                        sizeNumerique = sizeNumerique * KoMo;
                        if (decimalPoint) sizeNumerique = sizeNumerique / 10;


                        // The name is the text between a href=" and the next double quote.
                        s0 = Regex.Replace(s0, "^.*a href=\"", "");
                        s0 = Regex.Replace(s0, "\".*$", "");

                        bool GET = true;
// ------------------------------------------------------
                        Match foundSlash;
                        // Any name containing a slash, such as a subfolder or a link elsewhere, is
                        // skipped. So is c.7z (or c.7z_), which this program builds itself.
                        foundSlash = Regex.Match(s0, "/");
                        if (foundSlash.Success) GET = false;
// ------------------------------------------------------
                        if (GET) if (s0.ToLower() == "c.7z_" || s0.ToLower() == "c.7z") GET = false;
// ------------------------------------------------------
                        Match foundMuixp;
                        // Language packs: for EN every sources_muixp file is kept; for any other
                        // language only sources_muixp.all.7z.
                        foundMuixp = Regex.Match(s0.ToLower(), "sources_muixp");
                        if (GET && foundMuixp.Success && s0.ToLower() != "sources_muixp.all.7z" && lang != "EN") GET = false;
// ------------------------------------------------------
                        Match foundGimp;
                        // The sources_gimp archives are skipped for the AR, CHS, CHT, HE, JA and
                        // KO languages.
                        foundGimp = Regex.Match(s0.ToLower(), "sources_gimp");
                        if (GET && foundGimp.Success) if (lang == "AR" || lang == "CHS" || lang == "CHT" || lang == "HE" || lang == "JA" || lang == "KO") GET = false;
// ------------------------------------------------------
                        Match foundPatchs;
                        // Patch archives are kept only as the shared sources_patchs.all.7z and the
                        // one for the current language, for example sources_patchs.fr.7z for FR.
                        foundPatchs = Regex.Match(s0.ToLower(), "sources_patchs");
                        if (GET && foundPatchs.Success && s0.ToLower() != "sources_patchs.all.7z" && s0.ToLower() != "sources_patchs." + lang.ToLower() + ".7z") GET = false;
// ------------------------------------------------------
                        Match foundMd5;
                        // .md5 entries are not listed separately, because DownloadFile fetches
                        // each file's .md5 next to it.
                        foundMd5 = Regex.Match(s0.ToLower(), "\\.md5$");
                        if (GET && foundMd5.Success) GET = false;
// ------------------------------------------------------
                        if (GET)
                        {
                            // Entries fill slots from 0 upward without gaps; the apps dialog
                            // relies on that when it stops at the first empty slot. Negative sizes
                            // are stored as 0, and every stored size adds to Total_to_Download.
                            Files_to_Get[sizeI] = s0;
                            Sizes_to_Get[sizeI] = (sizeNumerique > 0 ? sizeNumerique : 0);
                            Total_to_Download = Total_to_Download + Sizes_to_Get[sizeI];
                            sizeI++;
                        }
                    }
                }
                OUTPUT_Message(this, commonLib, "  * Total to Download: [" + Total_to_Download + "]", false);
            }

            // ------------------------------------------------------
            if (Advanced_Checkbox.Checked && !HasCustomized)
            {
                OUTPUT_Message(this, commonLib, "  * Advanced user. Will let customize.", true);
                // On the first Advanced pass, winnt.sif and oem.7z are fetched before anything
                // else so the user can edit them. An existing winnt.sif is never overwritten.
                if (System.IO.File.Exists(commonLib.GHash("OUTDIR") + "\\winnt.sif"))
                    OUTPUT_Message(this, commonLib, "  * Not overwriting existing [winnt.sif]", true);
                else
                {
                    OUTPUT_Message(this, commonLib, "  * Getting [winnt.sif] first!", false);
                    DownloadFile(this, commonLib, "http://downloads.example/RELEASE/winnt.sif", commonLib.GHash("OUTDIR"), "winnt.sif");
                }

                // oem.7z is downloaded when neither the archive nor $OEM$ exists, or when the
                // archive exists without $OEM$ but failed the 7zA test. && binds tighter than ||,
                // so an existing $OEM$ folder always blocks the download.
                if (!System.IO.File.Exists(commonLib.GHash("OUTDIR") + "\\oem.7z")
                && !System.IO.Directory.Exists(commonLib.GHash("OUTDIR") + "\\$OEM$")
                || System.IO.File.Exists(commonLib.GHash("OUTDIR") + "\\oem.7z")
                && !System.IO.Directory.Exists(commonLib.GHash("OUTDIR") + "\\$OEM$")
                && BAD_OEM7Z)
                {
                    OUTPUT_Message(this, commonLib, "  * Getting [oem.7z] first!", false);
                    DownloadFile(this, commonLib, "http://downloads.example/RELEASE/oem.7z", commonLib.GHash("OUTDIR"), "oem.7z");
                }

                // When both the archive and $OEM$ exist, the folder is removed so that the
                // extraction below replaces it instead of merging into it.
                if (System.IO.Directory.Exists(commonLib.GHash("OUTDIR") + "\\$OEM$")
                  && System.IO.File.Exists(commonLib.GHash("OUTDIR") + "\\oem.7z"))
                {
                    OUTPUT_Message(this, commonLib, "  * Removing [" + commonLib.GHash("OUTDIR") + "\\$OEM$]", false);
                    process.EnableRaisingEvents = false;
                    process.StartInfo.WindowStyle = ProcessWindowStyle.Hidden; process.StartInfo.FileName = "cmd.exe";
                    Command = "rd /S/Q \"" + commonLib.GHash("OUTDIR") + "\\$OEM$\"";
                    OUTPUT_Message(this, commonLib, "    * [" + Command + "]", false); process.StartInfo.Arguments = "/c " + Command; process.Start();
                    process.WaitForExit();
                    Application.DoEvents();
                }

                // ------------------------------------------------------
                OUTPUT_Message(this, commonLib, "    * Uncompress oem.7z", true);
                if (System.IO.File.Exists(commonLib.GHash("OUTDIR") + "\\oem.7z"))
                {
                    process.EnableRaisingEvents = false;
                    process.StartInfo.WindowStyle = ProcessWindowStyle.Hidden; process.StartInfo.FileName = "cmd.exe";
                    // 7zG extracts oem.7z into OUTDIR, which produces $OEM$. Instead of calling
                    // WaitForExit, the code waits 2.5 s and then polls once a second for any
                    // process named 7zG, for at most 1800 polls (about 30 minutes). A 7zG started
                    // elsewhere on the machine also keeps this loop waiting.
                    Command = commonLib.GHash("PPATH") + "cd /d \"" + commonLib.GHash("OUTDIR") + "\" & \"" + commonLib.GHash("ExeDir") + "\\7zG\" x -y oem.7z";
                    OUTPUT_Message(this, commonLib, "      [" + Command + "]", false); process.StartInfo.Arguments = "/c " + Command; process.Start();
                    SLEEP(25, true);

                    bool fin = false;
                    int th = 0; double tm = 0;
                    while (fin == false)
                    {
                        Process[] fg = Process.GetProcessesByName("7zG");
                        if (fg.Length > 0)
                        {
                            // Progress marks: each poll adds one "~ ", which OUTPUT_Message
                            // appends without a line break. Every 40 polls an empty line starts a
                            // new row. tm/40 equals its truncation exactly when tm is a multiple
                            // of 40, such as 40 or 80.
                            if (tm / 40 == (int)(tm / 40) && tm != 0) OUTPUT_Message(this, commonLib, "", true);
                            if (tm == 0) OUTPUT_Message(this, commonLib, "", true);
                            OUTPUT_Message(this, commonLib, "~ ", true);
                            SLEEP(10, true);
                            if ((th = th + 1) == 1800) fin = true;
                            ++tm;
                        }
                        else fin = true;
                    }

                    OUTPUT_Message(this, commonLib, "    * Removing [" + commonLib.GHash("OUTDIR") + "\\oem.7z]", false);
                    // The archive is deleted once extracted, and Run_Button2_Click later rebuilds
                    // oem.7z from the edited $OEM$. Deleting it before the snapshot below means
                    // the rebuilt archive will count as a file the user added.
                    System.IO.File.Delete(commonLib.GHash("OUTDIR") + "\\oem.7z");
                }
                else OUTPUT_Message(this, commonLib, "      No oem.7z. Safe if there was a preexisting $OEM$ folder.", false);

                // Shows the customization instructions in the enlarged box, then reveals the
                // editing buttons and the Generate the ISO button.
                OuputTextBox.Location = new Point(52, 250);
                OuputTextBox.Size = new Size(600, 200);
                OuputTextBox.Text = "Everything in the PelnoTor distribution can be customized.\n\nThe above buttons (Edit Apps, Edit 1st INI, Edit 2nd INI, Edit winnt.sif, Add/Remove Drivers) are just shortcuts to the "
            + commonLib.GHash("OUTDIR") + "\\$OEM$\\ folder, and you can use the Explorer to change things in this folder yourself.\n\n"
            + "Only the 'Select apps to download' button is really important, as it gives you the possibility to avoid downloads you don't need. Remember, though, that it costs nothing to download more, except time, and that even when taking everything, we won't fill a DVD.\n\n"
                    + "When everything has been done, click the 'Generate the ISO' button.";

                AKA_Add_Remove_Apps_button.Visible = true;
                AKA_Add_Remove_Apps_button.Enabled = true;
                AKA_Edit_Apps_Ini_button.Visible = true;
                AKA_Edit_Apps_Ini_button.Enabled = true;
                AKA_Add_Remove_Drivers_button.Visible = true;
                AKA_Add_Remove_Drivers_button.Enabled = true;
                AKA_Edit_winnt_sif_script_button.Visible = true;
                AKA_Edit_winnt_sif_script_button.Enabled = true;
                AKA_Edit_First_Logon_Ini_File_button.Visible = true;
                AKA_Edit_First_Logon_Ini_File_button.Enabled = true;
                AKA_Edit_Second_Ini_File_button.Visible = true;
                AKA_Edit_Second_Ini_File_button.Enabled = true;
                Run_Button2.Visible = true;
                Run_Button2.Enabled = true;

                // -----------------------
                OUTPUT_Message(this, commonLib, "    * Stating [" + commonLib.GHash("OUTDIR") + "] files and folders before user's custo", false);
                // Records the name of every folder and file directly in OUTDIR in
                // Sources_Before_Custo, folders first. Run_Button2_Click compares its own snapshot
                // with this one to find what the user added. The handler then waits until that
                // button re-enters it.
                DirectoryInfo SearchInDir = new DirectoryInfo(commonLib.GHash("OUTDIR"));
                DirectoryInfo[] foundSubDirs;
                FileInfo[] foundFiles;
                foundSubDirs = SearchInDir.GetDirectories("*");
                foundFiles = SearchInDir.GetFiles("*");
                int j = 0;
                foreach (DirectoryInfo f in foundSubDirs) Sources_Before_Custo[j++] = f.Name;
                foreach (FileInfo f in foundFiles) Sources_Before_Custo[j++] = f.Name;
                for (int k = 0; k < j; k++) OUTPUT_Message(this, commonLib, "      [" + Sources_Before_Custo[k] + "]", false);


                while (true) SLEEP(9999, false);
            }

            // Logs the selected downloads. Flags_to_Get is true unless the entry was unchecked in
            // the apps dialog.
            for (int j = 0; j < 300; j++) if (Files_to_Get[j] != "" && Flags_to_Get[j]) OUTPUT_Message(this, commonLib, "  * To get: [" + Files_to_Get[j] + "] [" + Flags_to_Get[j] + "] [" + Sizes_to_Get[j] + "]", false);
            // Downloads each selected file into OUTDIR. In Advanced mode, oem.7z and winnt.sif are
            // skipped because their customized copies were prepared on the first pass.
            for (int j = 0; j < 300; j++) if (Files_to_Get[j] != "" && Flags_to_Get[j])
                {
                    if (Advanced_Checkbox.Checked)
                        if (Files_to_Get[j].ToLower() == "oem.7z" || Files_to_Get[j].ToLower() == "winnt.sif")
                        {
                            OUTPUT_Message(this, commonLib, "  * Adv. user: not getting [" + Files_to_Get[j] + "] again", false);
                            continue;
                        }
                    OUTPUT_Message(this, commonLib, "  * Getting [" + Files_to_Get[j] + "]", false);
                    DownloadFile(this, commonLib, "http://downloads.example/RELEASE/" + Files_to_Get[j], commonLib.GHash("OUTDIR"), Files_to_Get[j]);
                }
            // ------------------------------------------------------
            OUTPUT_Message(this, commonLib, "", false);
            OUTPUT_Message(this, commonLib, "* Generating c.7z (might be long)", true);
            Cursor.Current = Cursors.WaitCursor;
            // c.7z is assembled in a fresh OUTDIR\i386, which is removed first so no files from a
            // previous run mix in.
            if (System.IO.Directory.Exists(commonLib.GHash("OUTDIR") + "\\i386"))
            {
                OUTPUT_Message(this, commonLib, "  * Removing [" + commonLib.GHash("OUTDIR") + "\\i386]", false);
                process.EnableRaisingEvents = false;
                process.StartInfo.WindowStyle = ProcessWindowStyle.Hidden; process.StartInfo.FileName = "cmd.exe";
                Command = "rd /S/Q \"" + commonLib.GHash("OUTDIR") + "\\i386\"";
                OUTPUT_Message(this, commonLib, "    * [" + Command + "]", false); process.StartInfo.Arguments = "/c " + Command; process.Start();
                process.WaitForExit();
                Application.DoEvents();
            }
            if (!System.IO.Directory.Exists(commonLib.GHash("OUTDIR") + "\\i386"))
            {
                OUTPUT_Message(this, commonLib, "  * Creating [" + commonLib.GHash("OUTDIR") + "\\i386]", false);
                System.IO.Directory.CreateDirectory(commonLib.GHash("OUTDIR") + "\\i386");
            }
            OUTPUT_Message(this, commonLib, "  * Creating [" + commonLib.GHash("OUTDIR") + "\\i386\\size.sif]", false);
            // Writes a size.sif with fixed values into the new i386 folder; the values are literal
            // text and are not computed from the copied files. This copy later moves with the i386
            // files into $win_nt$.~ls\i386.
            sw = System.IO.File.AppendText(commonLib.GHash("OUTDIR") + "\\i386\\size.sif");
            sw.WriteLine("[Data]");
            sw.WriteLine("Size = 522518528");
            sw.WriteLine("TotalFileCount = 5540");
            sw.WriteLine("TotalOptionalFileCount = 51");
            sw.WriteLine("TotalOptionalDirCount = 83");
            sw.WriteLine("ClusterSize = 32768");
            sw.WriteLine("Size_512 = 501984768");
            sw.WriteLine("Size_1024 = 503585792");
            sw.WriteLine("Size_2048 = 506716160");
            sw.WriteLine("Size_4096 = 513777664");
            sw.WriteLine("Size_8192 = 529342464");
            sw.WriteLine("Size_16384 = 564641792");
            sw.WriteLine("Size_32768 = 637960192");
            sw.Close();
            // These four subtrees are copied first, with xcopy /e /y. The "\." ending makes xcopy
            // treat the target as a folder without asking.
            string[] treeList = { "system32", "asms", "lang", "uniproc" };
            foreach (string tree in treeList)
            {
                OUTPUT_Message(this, commonLib, "  * Creating [" + commonLib.GHash("OUTDIR") + "\\i386\\" + tree + "]", false);
                System.IO.Directory.CreateDirectory(commonLib.GHash("OUTDIR") + "\\i386\\" + tree);
                OUTPUT_Message(this, commonLib, "  * Populating [" + commonLib.GHash("OUTDIR") + "\\i386\\" + tree + "]", false);
                process.EnableRaisingEvents = false;
                process.StartInfo.WindowStyle = ProcessWindowStyle.Hidden; process.StartInfo.FileName = "cmd.exe";

                Command = "xcopy \"" + commonLib.GHash("I386DIR") + "\\" + tree + "\\*\" \"" + commonLib.GHash("OUTDIR") + "\\i386\\" + tree + "\\.\" /e /y";
                OUTPUT_Message(this, commonLib, "    * [" + Command + "]", false); process.StartInfo.Arguments = "/c " + Command; process.Start();
                // As with the 7zG waits, completion is detected by polling for processes named
                // xcopy, at most 1800 one-second polls per copy.
                SLEEP(25, true);

                bool jt = false;
                int kt = 0;
                while (jt == false)
                {
                    Process[] fg = Process.GetProcessesByName("xcopy");
                    if (fg.Length > 0)
                    {
                        SLEEP(10, true);
                        if ((kt = kt + 1) == 1800) jt = true;
                    }
                    else jt = true;
                }
            }
            OUTPUT_Message(this, commonLib, "  * Populating [" + commonLib.GHash("OUTDIR") + "\\i386]", false);
            process.EnableRaisingEvents = false;
            process.StartInfo.WindowStyle = ProcessWindowStyle.Hidden; process.StartInfo.FileName = "cmd.exe";
            // Then the top-level i386 files are copied, without /e, so subfolders other than the
            // four above are not copied.
            Command = "xcopy \"" + commonLib.GHash("I386DIR") + "\\*\" \"" + commonLib.GHash("OUTDIR") + "\\i386\\.\" /y";
            OUTPUT_Message(this, commonLib, "    * [" + Command + "]", false); process.StartInfo.Arguments = "/c " + Command; process.Start();
            SLEEP(25, true);

            bool tp = false;
            int tq = 0;
            while (tp == false)
            {
                Process[] fg = Process.GetProcessesByName("xcopy");
                if (fg.Length > 0)
                {
                    SLEEP(10, true);
                    if ((tq = tq + 1) == 1800) tp = true;
                }
                else tp = true;
            }

            OUTPUT_Message(this, commonLib, "  * Identifying windows flavor of [" + commonLib.GHash("OUTDIR") + "\\i386]", false);

            // OUTDIR\tmp is recreated empty; it receives the extracted service pack and the boot
            // files.
            if (System.IO.Directory.Exists(commonLib.GHash("OUTDIR") + "\\tmp"))
            {
                process.EnableRaisingEvents = false;
                process.StartInfo.WindowStyle = ProcessWindowStyle.Hidden; process.StartInfo.FileName = "cmd.exe";
                Command = "rd /S/Q \"" + commonLib.GHash("OUTDIR") + "\\tmp\"";
                OUTPUT_Message(this, commonLib, "    * [" + Command + "]", false); process.StartInfo.Arguments = "/c " + Command; process.Start();
                process.WaitForExit();
                System.IO.Directory.CreateDirectory(commonLib.GHash("OUTDIR") + "\\tmp");
            }
            else
            {
                OUTPUT_Message(this, commonLib, "  * Creating [" + commonLib.GHash("OUTDIR") + "\\tmp]", false);
                System.IO.Directory.CreateDirectory(commonLib.GHash("OUTDIR") + "\\tmp");
            }
            // Reads the product id from the copied TXTSETUP.SIF: the value after "=" on the first
            // srv_id or wks_id line, with quotes and outer spaces removed and its case kept. For
            // example, wks_id = "Abc Def" gives Abc Def. It is later matched against the service
            // pack's own TXTSETUP.SIF files.
            string ProductType = "";
            if (System.IO.File.Exists(commonLib.GHash("OUTDIR") + "\\i386\\TXTSETUP.SIF"))
            {
                StreamReader filePointer = new StreamReader(commonLib.GHash("OUTDIR") + "\\i386\\TXTSETUP.SIF");
                string readingLine = "";
                bool check = true;
                // Reading stops as soon as ProductType is set, so only the first id line counts.
                while (check == true && ProductType == "")
                {
                    readingLine = filePointer.ReadLine();
                    if (readingLine == null)
                        check = false;
                    else
                    {
                        readingLine = Regex.Replace(readingLine, "^\\s*", "");
                        readingLine = Regex.Replace(readingLine, "\\s*$", "");
                        Match s1, s2;
                        s1 = Regex.Match(readingLine.ToLower(), "srv_id\\s*=");
                        s2 = Regex.Match(readingLine.ToLower(), "wks_id\\s*=");
                        if (s1.Success || s2.Success)
                        {
                            char[] c = new char[] { '=' };
                            string[] seper = readingLine.Split(c);
                            if (seper.Length > 0)
                            {
                                ProductType = seper[1];
                                ProductType = Regex.Replace(ProductType, "=", "");
                                ProductType = Regex.Replace(ProductType, "\"", "");
                                ProductType = Regex.Replace(ProductType, "^\\s*", "");
                                ProductType = Regex.Replace(ProductType, "\\s*$", "");
                            }
                        }
                    }
                }
                filePointer.Close();
            }
            else
            {
                // Without TXTSETUP.SIF the run ends here, through the exit overload of
                // OUTPUT_Message.
                OUTPUT_Message(this, commonLib, "  ! Cant find any TXTSETUP.SIF file. Wont work.", true);
                OUTPUT_Message(this, commonLib);
            }
            OUTPUT_Message(this, commonLib, "  * Flavor according to TXTSETUP.SIF: [" + ProductType + "]", false);
            OUTPUT_Message(this, commonLib, "  * Windows Flavor: [" + sflavor + "]", true);


            // ------------------------------------------------------
            OUTPUT_Message(this, commonLib, "  * Applying latest available SP", true);
            // Builds the service pack file name from the family and language; for example, XP with
            // FR gives windowsxp-kb835935-sp2-fra.exe. A language without a branch leaves the name
            // with no language part before .exe.
            string KB = "";
            string spx = "";
            if (WindowsFlavor == "XP")
            {
                KB = KB + "windowsxp-kb835935-sp2-";
                if (lang == "EN") KB = KB + "enu";
                else if (lang == "FR") KB = KB + "fra";
                else if (lang == "SP") KB = KB + "esn";
                else if (lang == "IT") KB = KB + "ita";
                else if (lang == "AR") KB = KB + "ara";
                else if (lang == "CHS") KB = KB + "chs";
                else if (lang == "CHT") KB = KB + "cht";
                else if (lang == "DE") KB = KB + "deu";
                else if (lang == "ES") KB = KB + "esn";
                else if (lang == "HE") KB = KB + "heb";
                else if (lang == "JA") KB = KB + "jpn";
                else if (lang == "KO") KB = KB + "kor";
            }
            else if (WindowsFlavor == "2K")
            {
                KB = KB + "w2ksp4_";
                if (lang == "EN") KB = KB + "en";
                else if (lang == "FR") KB = KB + "fr";
                else if (lang == "SP") KB = KB + "sp";
                else if (lang == "IT") KB = KB + "it";
                else if (lang == "AR") KB = KB + "ar";
                else if (lang == "CHS") KB = KB + "cn";
                else if (lang == "CHT") KB = KB + "tw";
                else if (lang == "DE") KB = KB + "de";
                else if (lang == "ES") KB = KB + "es";
                else if (lang == "HE") KB = KB + "he";
                else if (lang == "JA") KB = KB + "ja";
                else if (lang == "KO") KB = KB + "ko";
            }
            else if (WindowsFlavor == "2K3")
            {
                KB = KB + "WindowsServer2003-KB889101-SP1-x86-";
                if (lang == "EN") KB = KB + "enu";
                else if (lang == "FR") KB = KB + "fra";
                else if (lang == "SP") KB = KB + "esn";
                else if (lang == "IT") KB = KB + "ita";
                else if (lang == "AR") KB = KB + "ara";
                else if (lang == "CHS") KB = KB + "chs";
                else if (lang == "CHT") KB = KB + "cht";
                else if (lang == "DE") KB = KB + "deu";
                else if (lang == "ES") KB = KB + "esn";
                else if (lang == "HE") KB = KB + "heb";
                else if (lang == "JA") KB = KB + "jpn";
                else if (lang == "KO") KB = KB + "kor";
            }
            KB = KB + ".exe";
            // XP already at SP2 and 2000 already at SP4 need nothing. Any other level, including
            // an unknown one, goes on to the server's SP listing.
            if (WindowsFlavor == "XP" && xflavor == "2" || WindowsFlavor == "2K" && xflavor == "4") OUTPUT_Message(this, commonLib, "  * No need to apply any SP.", false);
            else
            {
                OUTPUT_Message(this, commonLib, "  * Get [" + KB + "] ... do we have it ?", false);
                bool KBfound = false;
                string getHTML2DIR = "";

                int try2 = 0;
                bool force404 = false;
                // Fetches the SP folder listing with the same retry scheme as the RELEASE listing:
                // 100 attempts, a 5 s timeout, a 1 s pause, and an immediate stop on 404.
                while (getHTML2DIR == "" && try2 < 100)
                {
                    try
                    {
                        if (commonLib.GHash("UseProxy") == "1")
                        {
                            WebProxy myProxy = new WebProxy("http://" + (commonLib.GHash("Proxy_Server").Length > 0 ? commonLib.GHash("Proxy_Server") : "null") + ":" + (commonLib.GHash("Proxy_Port").Length > 0 ? commonLib.GHash("Proxy_Port") : "80"), true);
                            myProxy.BypassProxyOnLocal = true;
                            myProxy.Credentials = new NetworkCredential((commonLib.GHash("Proxy_User").Length > 0 ? commonLib.GHash("Proxy_User") : "null"), (commonLib.GHash("Proxy_Passwd").Length > 0 ? commonLib.GHash("Proxy_Passwd") : "null"), (commonLib.GHash("Proxy_Domain").Length > 0 ? commonLib.GHash("Proxy_Domain") : "null"));
                            WebRequest Req2 = WebRequest.Create("http://downloads.example/RELEASE/SP/");
                            Req2.Proxy = myProxy;
                            Req2.Timeout = 5000;
                            WebResponse res2 = Req2.GetResponse();
                            StreamReader s2 = new StreamReader(res2.GetResponseStream(), System.Text.Encoding.ASCII);
                            getHTML2DIR = s2.ReadToEnd();
                            s2.Close();
                            res2.Close();
                        }
                        else
                        {
                            WebRequest Req2 = WebRequest.Create("http://downloads.example/RELEASE/SP/");
                            Req2.Timeout = 5000;
                            WebResponse res2 = Req2.GetResponse();
                            StreamReader s2 = new StreamReader(res2.GetResponseStream(), System.Text.Encoding.ASCII);
                            getHTML2DIR = s2.ReadToEnd();
                            s2.Close();
                            res2.Close();
                        }
                    }
                    catch (WebException webEx)
                    {
                        OUTPUT_Message(this, commonLib, "    Timeout (" + webEx.Message + "); try again / " + try2, false);
                        Match found404;
                        found404 = Regex.Match(webEx.Message, "404");
                        if (found404.Success)
                        {
                            try2 = 100;
                            force404 = true;
                        }
                        else
                        {
                            SLEEP(10, true);
                            try2++;
                        }
                    }
                }
                // As before, a counter of 100 means either a 404 or 100 failed attempts, and
                // force404 picks the message.
                if (try2 == 100)
                {
                    Run_Button.Enabled = true;
                    Quit_Button.Enabled = true;
                    AKAa_label.Visible = true;
                    AKAa_label.Enabled = true;
                    AKASerial_textbox.Visible = true;
                    AKAb_button.Visible = true;
                    AKAb_button.Enabled = true;
                    Burn_Ato_button.Visible = false;
                    Burn_Ato_button.Enabled = false;
                    Monitor_button.Visible = false;
                    Monitor_button.Enabled = false;

                    KeepSources_Checkbox.Visible = true;
                    KeepSources_Checkbox.Enabled = true;
                    nLited_Checkbox.Visible = true;
                    nLited_Checkbox.Enabled = true;
                    Advanced_Checkbox.Visible = true;
                    Advanced_Checkbox.Enabled = true;
                    NoSpaceCheck_Checkbox.Visible = true;
                    NoSpaceCheck_Checkbox.Enabled = true;

                    AKA_Add_Remove_Apps_button.Visible = false;
                    AKA_Add_Remove_Apps_button.Enabled = false;
                    AKA_Edit_Apps_Ini_button.Visible = false;
                    AKA_Edit_Apps_Ini_button.Enabled = false;
                    AKA_Add_Remove_Drivers_button.Visible = false;
                    AKA_Add_Remove_Drivers_button.Enabled = false;
                    AKA_Edit_winnt_sif_script_button.Visible = false;
                    AKA_Edit_winnt_sif_script_button.Enabled = false;
                    AKA_Edit_First_Logon_Ini_File_button.Visible = false;
                    AKA_Edit_First_Logon_Ini_File_button.Enabled = false;
                    AKA_Edit_Second_Ini_File_button.Visible = false;
                    AKA_Edit_Second_Ini_File_button.Enabled = false;
                    Run_Button2.Visible = false;
                    Run_Button2.Enabled = false;
                    AKAaaa_label.Visible = false;
                    AKAaaa_label.Enabled = false;
                    AKAbb_label.Visible = false;
                    AKAbb_label.Enabled = false;
                    AKAcc_label.Visible = false;
                    AKAcc_label.Enabled = false;
                    Browse_Output_button.Visible = false;
                    Browse_Output_button.Enabled = false;
                    Browse_I386_button.Visible = false;
                    Browse_I386_button.Enabled = false;
                    AKAc_button.Visible = false;
                    AKAc_button.Enabled = false;
                    Xa_Label.Visible = false;
                    Xa_Label.Enabled = false;
                    Xb_Label.Visible = false;
                    Xb_Label.Enabled = false;
                    Xc_TextBox.Visible = false;
                    Xc_TextBox.Enabled = false;
                    Xe_Label.Visible = false;
                    Xe_Label.Enabled = false;
                    Xf_Label.Visible = false;
                    Xf_Label.Enabled = false;
                    Xg_Label.Visible = false;
                    Xg_Label.Enabled = false;
                    Xh_Label.Visible = false;
                    Xh_Label.Enabled = false;
                    Xd_Label.Visible = false;

                    OuputTextBox.Visible = true;
                    OuputTextBox.Enabled = true;
                    OuputTextBox.Location = new Point(52, 265);
                    OuputTextBox.Size = new Size(600, 85);
                    string Msg;
                    if (force404)
                        Msg = "  * The http://downloads.example/RELEASE/SP/ URL could not be fetched!!\n\n";
                    else
                        Msg = "  * Internet connexion seems to be down.\n\n    Establish an Internet connection and try again.\n\n";

                    OUTPUT_Message(this, commonLib, Msg, false);
                    OuputTextBox.Text = Msg;
                    while (true) SLEEP(9999, false);
                }


                // Scans the listing for an href equal to the wanted name, ignoring case. spx keeps
                // the server's spelling and serves as the local file name for the extraction and
                // deletion below.
                char[] c = new char[] { '\n' };
                string[] seper = getHTML2DIR.Split(c);

                foreach (string s in seper)
                {
                    string s2 = s;

                    Match foundHref;
                    foundHref = Regex.Match(s2, "a href");
                    if (foundHref.Success)
                    {
                        s2 = Regex.Replace(s2, "^.*a href=\"", "");
                        s2 = Regex.Replace(s2, "\".*$", "");
                        if (s2.ToLower() == KB.ToLower())
                        {
                            OUTPUT_Message(this, commonLib, "    * Yes! Found [" + KB + "]->[" + s2 + "]", false);
                            KBfound = true;
                            spx = s2;
                        }
                    }
                }
                // Without a matching entry, no service pack is applied and the build goes on with
                // the tree as copied.
                if (KBfound)
                {
                    OUTPUT_Message(this, commonLib, "  * Getting [" + KB + "] to [" + commonLib.GHash("OUTDIR") + "]", false);
                    DownloadFile(this, commonLib, "http://downloads.example/RELEASE/SP/" + KB, commonLib.GHash("OUTDIR"), KB);
                    OUTPUT_Message(this, commonLib, "  * Applying Service Pack (might be long)", true);
                    OUTPUT_Message(this, commonLib, "    * Cabextracting it to [" + commonLib.GHash("OUTDIR") + "\\tmp\\.]", false);
                    process.EnableRaisingEvents = false;
                    process.StartInfo.WindowStyle = ProcessWindowStyle.Hidden; process.StartInfo.FileName = "cmd.exe";
                    // The console 7z extracts the service pack executable as an archive into
                    // OUTDIR\tmp. The wait polls for processes named 7z, as it does for 7zG.
                    Command = commonLib.GHash("PPATH") + "cd /d \"" + commonLib.GHash("OUTDIR") + "\\tmp\" & \"" + commonLib.GHash("ExeDir") + "\\7z\" x -y \"" + commonLib.GHash("OUTDIR") + "\\" + spx + "\"";
                    OUTPUT_Message(this, commonLib, "      * [" + Command + "]", false); process.StartInfo.Arguments = "/c " + Command; process.Start();
                    SLEEP(25, true);

                    bool fin3 = false;
                    int th3 = 0;
                    while (fin3 == false)
                    {
                        Process[] fg = Process.GetProcessesByName("7z");
                        if (fg.Length > 0)
                        {
                            SLEEP(10, true);
                            if ((th3 = th3 + 1) == 1800) fin3 = true;
                        }
                        else fin3 = true;
                    }

                    // With KeepSources unchecked, the downloaded package is deleted right after
                    // extraction.
                    if (!KeepSources_Checkbox.Checked)
                    {
                        OUTPUT_Message(this, commonLib, "      * Removing [" + commonLib.GHash("OUTDIR") + "\\" + spx + "]", false);
                        System.IO.File.Delete(commonLib.GHash("OUTDIR") + "\\" + spx);
                    }
                    else OUTPUT_Message(this, commonLib, "      * Keeping [" + commonLib.GHash("OUTDIR") + "\\" + spx + "]", false);

                    // Updated files from each of these five subfolders of the extracted tmp\i386
                    // are copied over the matching folder in the new i386, which is created when
                    // missing.
                    string[] newDirList = { "asms", "compdata", "lang", "system32", "uniproc" };
                    foreach (string newDir in newDirList)
                    {
                        if (!System.IO.Directory.Exists(commonLib.GHash("OUTDIR") + "\\i386\\" + newDir))
                        {
                            OUTPUT_Message(this, commonLib, "    * Creating [" + commonLib.GHash("OUTDIR") + "\\i386\\" + newDir + "]", false);
                            System.IO.Directory.CreateDirectory(commonLib.GHash("OUTDIR") + "\\i386\\" + newDir);
                        }
                        OUTPUT_Message(this, commonLib, "    * Updating [" + commonLib.GHash("OUTDIR") + "\\i386\\" + newDir + "]", false);
                        process.EnableRaisingEvents = false;
                        process.StartInfo.WindowStyle = ProcessWindowStyle.Hidden; process.StartInfo.FileName = "cmd.exe";
                        Command = "xcopy \"" + commonLib.GHash("OUTDIR") + "\\tmp\\i386\\" + newDir + "\\*\" \""
                        + commonLib.GHash("OUTDIR") + "\\i386\\" + newDir + "\\.\" /e /y";
                        OUTPUT_Message(this, commonLib, "      * [" + Command + "]", false); process.StartInfo.Arguments = "/c " + Command; process.Start();
                        SLEEP(25, true);

                        bool fin4 = false;
                        int th4 = 0;
                        while (fin4 == false)
                        {
                            Process[] fg = Process.GetProcessesByName("xcopy");
                            if (fg.Length > 0)
                            {
                                SLEEP(10, true);
                                if ((th4 = th4 + 1) == 1800) fin4 = true;
                            }
                            else fin4 = true;
                        }
                    }


                    OUTPUT_Message(this, commonLib, "    * Get some SP's i386/update files.", false);

                    process.EnableRaisingEvents = false;
                    process.StartInfo.WindowStyle = ProcessWindowStyle.Hidden; process.StartInfo.FileName = "cmd.exe";
                    // The sp*.cat files from the package's update folder go into the top of i386.
                    Command = "copy \"" + commonLib.GHash("OUTDIR") + "\\tmp\\i386\\update\\" + "sp*.cat\" \""
                    + commonLib.GHash("OUTDIR") + "\\i386\\.\" /y";
                    OUTPUT_Message(this, commonLib, "      * [" + Command + "]", false); process.StartInfo.Arguments = "/c " + Command; process.Start();
                    process.WaitForExit();


                    OUTPUT_Message(this, commonLib, "    * Get SP's i386/* files.", false);

                    process.EnableRaisingEvents = false;
                    process.StartInfo.WindowStyle = ProcessWindowStyle.Hidden; process.StartInfo.FileName = "cmd.exe";
                    // Then the package's top-level i386 files and its i386\new files are copied,
                    // each overwriting the older copies.
                    Command = "xcopy \"" + commonLib.GHash("OUTDIR") + "\\tmp\\i386\\" + "*\" \""
                    + commonLib.GHash("OUTDIR") + "\\i386\\.\" /y";
                    OUTPUT_Message(this, commonLib, "      * [" + Command + "]", false); process.StartInfo.Arguments = "/c " + Command; process.Start();
                    SLEEP(25, true);

                    tp = false;
                    while (tp == false)
                    {
                        Process[] fg = Process.GetProcessesByName("xcopy");
                        if (fg.Length > 0)
                        {
                            SLEEP(10, true);
                            if ((tq = tq + 1) == 1800) tp = true;
                        }
                        else tp = true;
                    }

                    OUTPUT_Message(this, commonLib, "    * Get SP's i386/new/* files.", false);

                    process.EnableRaisingEvents = false;
                    process.StartInfo.WindowStyle = ProcessWindowStyle.Hidden; process.StartInfo.FileName = "cmd.exe";
                    Command = "xcopy \"" + commonLib.GHash("OUTDIR") + "\\tmp\\i386\\new\\" + "*\" \""
                    + commonLib.GHash("OUTDIR") + "\\i386\\.\" /y";
                    OUTPUT_Message(this, commonLib, "      * [" + Command + "]", false); process.StartInfo.Arguments = "/c " + Command; process.Start();
                    SLEEP(25, true);

                    tp = false;
                    while (tp == false)
                    {
                        Process[] fg = Process.GetProcessesByName("xcopy");
                        if (fg.Length > 0)
                        {
                            SLEEP(10, true);
                            if ((tq = tq + 1) == 1800) tp = true;
                        }
                        else tp = true;
                    }

                    OUTPUT_Message(this, commonLib, "    * Add i386/i?/* files to SRC's i386/. dir", false);
                    // The package may carry edition-specific subfolders, each with its own
                    // TXTSETUP.SIF. A subfolder whose product id matches ProductType, ignoring
                    // case, has its files copied over i386; the others are only logged. Reading
                    // stops at the first id line, which here must start the line.
                    DirectoryInfo SearchInDir = new DirectoryInfo(commonLib.GHash("OUTDIR") + "\\tmp\\i386");
                    DirectoryInfo[] foundSubDirs;
                    foundSubDirs = SearchInDir.GetDirectories("*");
                    foreach (DirectoryInfo f in foundSubDirs)
                    {
                        if (System.IO.File.Exists(commonLib.GHash("OUTDIR") + "\\tmp\\i386\\" + f.Name + "\\TXTSETUP.SIF"))
                        {
                            string ProductTypeBis = "";
                            StreamReader filePointer = new StreamReader(commonLib.GHash("OUTDIR") + "\\tmp\\i386\\" + f.Name + "\\TXTSETUP.SIF");
                            string readingLine = "";
                            bool check = true;
                            while (check == true)
                            {
                                readingLine = filePointer.ReadLine();
                                if (readingLine == null)
                                    check = false;
                                else
                                {
                                    readingLine = Regex.Replace(readingLine, "^\\s*", "");
                                    readingLine = Regex.Replace(readingLine, "\\s*$", "");
                                    Match s1, s2;
                                    s1 = Regex.Match(readingLine.ToLower(), "^wks_id\\s*\\=");
                                    s2 = Regex.Match(readingLine.ToLower(), "^srv_id\\s*\\=");
                                    if (s1.Success || s2.Success)
                                    {
                                        char[] cEq = new char[] { '=' };
                                        string[] seperEq = readingLine.Split(cEq);
                                        if (seperEq.Length > 0)
                                        {
                                            ProductTypeBis = seperEq[1];
                                            ProductTypeBis = Regex.Replace(ProductTypeBis, "=", "");
                                            ProductTypeBis = Regex.Replace(ProductTypeBis, "\"", "");
                                            ProductTypeBis = Regex.Replace(ProductTypeBis, "^\\s*", "");
                                            ProductTypeBis = Regex.Replace(ProductTypeBis, "\\s*$", "");
                                            check = false;
                                        }
                                    }
                                }
                            }
                            filePointer.Close();
                            if (ProductTypeBis != "")
                            {
                                OUTPUT_Message(this, commonLib, "      * SIF says flavor is [" + ProductTypeBis + "]", false);
                                if (ProductType.ToLower() == ProductTypeBis.ToLower())
                                {
                                    OUTPUT_Message(this, commonLib, "        * Got it! move everything down", false);
                                    process.EnableRaisingEvents = false;
                                    process.StartInfo.WindowStyle = ProcessWindowStyle.Hidden; process.StartInfo.FileName = "cmd.exe";
                                    Command = "xcopy \"" + commonLib.GHash("OUTDIR") + "\\tmp\\i386\\" + f.Name + "\\*\" \""
                                    + commonLib.GHash("OUTDIR") + "\\i386\\.\" /y";
                                    OUTPUT_Message(this, commonLib, "          * [" + Command + "]", false); process.StartInfo.Arguments = "/c " + Command; process.Start();
                                    SLEEP(25, true);
                                    bool fin4 = false;
                                    int th4 = 0;
                                    while (fin4 == false)
                                    {
                                        Process[] fg = Process.GetProcessesByName("xcopy");
                                        if (fg.Length > 0)
                                        {
                                            SLEEP(10, true);
                                            if ((th4 = th4 + 1) == 1800) fin4 = true;
                                        }
                                        else fin4 = true;
                                    }
                                }
                                else OUTPUT_Message(this, commonLib, "        * Not out flavor", false);
                            }
                        }
                    }
                }
                else
                {
                    OUTPUT_Message(this, commonLib, "  * No SP to apply. Will do without.", false);
                }
            }
            // ------------------------------------------------------
            OUTPUT_Message(this, commonLib, "  * Creating wanted $win_nt$.~bt and $win_nt$.~ls directories", false);
            // Recreates the two setup staging folders empty, with an i386 folder inside
            // $win_nt$.~ls.
            if (System.IO.Directory.Exists(commonLib.GHash("OUTDIR") + "\\$win_nt$.~bt"))
            {
                process.EnableRaisingEvents = false;
                process.StartInfo.WindowStyle = ProcessWindowStyle.Hidden; process.StartInfo.FileName = "cmd.exe";
                Command = "rd /S/Q \"" + commonLib.GHash("OUTDIR") + "\\$win_nt$.~bt\"";
                OUTPUT_Message(this, commonLib, "    * [" + Command + "]", false); process.StartInfo.Arguments = "/c " + Command; process.Start();
                process.WaitForExit();
            }
            if (System.IO.Directory.Exists(commonLib.GHash("OUTDIR") + "\\$win_nt$.~ls"))
            {
                process.EnableRaisingEvents = false;
                process.StartInfo.WindowStyle = ProcessWindowStyle.Hidden; process.StartInfo.FileName = "cmd.exe";
                Command = "rd /S/Q \"" + commonLib.GHash("OUTDIR") + "\\$win_nt$.~ls\"";
                OUTPUT_Message(this, commonLib, "    * [" + Command + "]", false); process.StartInfo.Arguments = "/c " + Command; process.Start();
                process.WaitForExit();
            }
            System.IO.Directory.CreateDirectory(commonLib.GHash("OUTDIR") + "\\$win_nt$.~bt");
            System.IO.Directory.CreateDirectory(commonLib.GHash("OUTDIR") + "\\$win_nt$.~ls");
            System.IO.Directory.CreateDirectory(commonLib.GHash("OUTDIR") + "\\$win_nt$.~ls\\i386");

            OUTPUT_Message(this, commonLib, "    * Populating $win_nt$.~bt", false);
            string kdcom = "kdcom.dll";
            // The boot files archive is named after the detected flavor with a fixed -SP2, for
            // example XP-PRO-FR-SP2.7z. kdcom.dll is looked for next to it in the BT listing.
            string btFile = WindowsFlavor + "-" + lflavor + "-" + lang + "-SP2" + ".7z";
            string spraw = "";
            string kdcomraw = "";
            OUTPUT_Message(this, commonLib, "  * Get BTFile???.7z ... do we have it ?", false);

            bool KBfound1 = false;
            bool KBfound2 = false;
            string getHTML4DIR = "";

            int try3 = 0;
            bool force404b = false;
            // The same retry scheme again, this time for the BT listing.
            while (getHTML4DIR == "" && try3 < 100)
            {
                try
                {
                    if (commonLib.GHash("UseProxy") == "1")
                    {
                        WebProxy myProxy = new WebProxy("http://" + (commonLib.GHash("Proxy_Server").Length > 0 ? commonLib.GHash("Proxy_Server") : "null") + ":" + (commonLib.GHash("Proxy_Port").Length > 0 ? commonLib.GHash("Proxy_Port") : "80"), true);
                        myProxy.BypassProxyOnLocal = true;
                        myProxy.Credentials = new NetworkCredential((commonLib.GHash("Proxy_User").Length > 0 ? commonLib.GHash("Proxy_User") : "null"), (commonLib.GHash("Proxy_Passwd").Length > 0 ? commonLib.GHash("Proxy_Passwd") : "null"), (commonLib.GHash("Proxy_Domain").Length > 0 ? commonLib.GHash("Proxy_Domain") : "null"));
                        WebRequest Req4 = WebRequest.Create("http://downloads.example/RELEASE/BT/");
                        Req4.Proxy = myProxy;
                        Req4.Timeout = 5000;
                        WebResponse res4 = Req4.GetResponse();
                        StreamReader s4 = new StreamReader(res4.GetResponseStream(), System.Text.Encoding.ASCII);
                        getHTML4DIR = s4.ReadToEnd();
                        s4.Close();
                        res4.Close();
                    }
                    else
                    {
                        WebRequest Req4 = WebRequest.Create("http://downloads.example/RELEASE/BT/");
                        Req4.Timeout = 5000;
                        WebResponse res4 = Req4.GetResponse();
                        StreamReader s4 = new StreamReader(res4.GetResponseStream(), System.Text.Encoding.ASCII);
                        getHTML4DIR = s4.ReadToEnd();
                        s4.Close();
                        res4.Close();
                    }
                }
                catch (WebException webEx)
                {
                    OUTPUT_Message(this, commonLib, "    Timeout (" + webEx.Message + "); try again / " + try3, false);
                    Match found404;
                    found404 = Regex.Match(webEx.Message, "404");
                    if (found404.Success)
                    {
                        try3 = 100;
                        force404b = true;
                    }
                    else
                    {
                        SLEEP(10, true);
                        try3++;
                    }
                }
            }
            if (try3 == 100)
            {
                Run_Button.Enabled = true;
                Quit_Button.Enabled = true;
                AKAa_label.Visible = true;
                AKAa_label.Enabled = true;
                AKASerial_textbox.Visible = true;
                AKAb_button.Visible = true;
                AKAb_button.Enabled = true;
                Burn_Ato_button.Visible = false;
                Burn_Ato_button.Enabled = false;
                Monitor_button.Visible = false;
                Monitor_button.Enabled = false;

                KeepSources_Checkbox.Visible = true;
                KeepSources_Checkbox.Enabled = true;
                nLited_Checkbox.Visible = true;
                nLited_Checkbox.Enabled = true;
                Advanced_Checkbox.Visible = true;
                Advanced_Checkbox.Enabled = true;
                NoSpaceCheck_Checkbox.Visible = true;
                NoSpaceCheck_Checkbox.Enabled = true;

                AKA_Add_Remove_Apps_button.Visible = false;
                AKA_Add_Remove_Apps_button.Enabled = false;
                AKA_Edit_Apps_Ini_button.Visible = false;
                AKA_Edit_Apps_Ini_button.Enabled = false;
                AKA_Add_Remove_Drivers_button.Visible = false;
                AKA_Add_Remove_Drivers_button.Enabled = false;
                AKA_Edit_winnt_sif_script_button.Visible = false;
                AKA_Edit_winnt_sif_script_button.Enabled = false;
                AKA_Edit_First_Logon_Ini_File_button.Visible = false;
                AKA_Edit_First_Logon_Ini_File_button.Enabled = false;
                AKA_Edit_Second_Ini_File_button.Visible = false;
                AKA_Edit_Second_Ini_File_button.Enabled = false;
                Run_Button2.Visible = false;
                Run_Button2.Enabled = false;
                AKAaaa_label.Visible = false;
                AKAaaa_label.Enabled = false;
                AKAbb_label.Visible = false;
                AKAbb_label.Enabled = false;
                AKAcc_label.Visible = false;
                AKAcc_label.Enabled = false;
                Browse_Output_button.Visible = false;
                Browse_Output_button.Enabled = false;
                Browse_I386_button.Visible = false;
                Browse_I386_button.Enabled = false;
                AKAc_button.Visible = false;
                AKAc_button.Enabled = false;
                Xa_Label.Visible = false;
                Xa_Label.Enabled = false;
                Xb_Label.Visible = false;
                Xb_Label.Enabled = false;
                Xc_TextBox.Visible = false;
                Xc_TextBox.Enabled = false;
                Xe_Label.Visible = false;
                Xe_Label.Enabled = false;
                Xf_Label.Visible = false;
                Xf_Label.Enabled = false;
                Xg_Label.Visible = false;
                Xg_Label.Enabled = false;
                Xh_Label.Visible = false;
                Xh_Label.Enabled = false;
                Xd_Label.Visible = false;

                OuputTextBox.Visible = true;
                OuputTextBox.Enabled = true;
                OuputTextBox.Location = new Point(52, 265);
                OuputTextBox.Size = new Size(600, 85);
                string Msg;
                if (force404b)
                    Msg = "  * The http://downloads.example/RELEASE/BT/ URL could not be fetched!!\n\n";
                else
                    Msg = "  * Internet connexion seems to be down.\n\n    Establish an Internet connection and try again.\n\n";

                OUTPUT_Message(this, commonLib, Msg, false);
                OuputTextBox.Text = Msg;
                while (true) SLEEP(9999, false);
            }

            char[] cBT = new char[] { '\n' };
            string[] seperBT = getHTML4DIR.Split(cBT);

            foreach (string s in seperBT)
            {
                string s4 = s;

                Match foundHref;
                foundHref = Regex.Match(s4, "a href");
                if (foundHref.Success)
                {
                    s4 = Regex.Replace(s4, "^.*a href=\"", "");
                    s4 = Regex.Replace(s4, "\".*$", "");
                    // Every href is logged, so a missing archive can be traced in the log.
                    OUTPUT_Message(this, commonLib, "    * [" + s4 + "]", false);
                    if (s4.ToLower() == btFile.ToLower())
                    {
                        OUTPUT_Message(this, commonLib, "    * Yes! Found [" + btFile + "]->[" + s4 + "]", false);
                        KBfound1 = true;
                        spraw = s4;
                    }
                    else if (s4.ToLower() == kdcom.ToLower())
                    {
                        OUTPUT_Message(this, commonLib, "    * Yes! Found [" + kdcom + "]->[" + s4 + "]", false);
                        KBfound2 = true;
                        kdcomraw = s4;
                    }
                }
            }
            // Both files must be listed; otherwise the run ends with exit code 1. They are
            // downloaded into OUTDIR.
            if (KBfound1 && KBfound2)
            {
                OUTPUT_Message(this, commonLib, "  * Getting [" + btFile + "] to [" + commonLib.GHash("OUTDIR") + "]", false);
                DownloadFile(this, commonLib, "http://downloads.example/RELEASE/BT/" + btFile, commonLib.GHash("OUTDIR"), btFile);
                OUTPUT_Message(this, commonLib, "  * Getting [" + kdcom + "] to [" + commonLib.GHash("OUTDIR") + "]", false);
                DownloadFile(this, commonLib, "http://downloads.example/RELEASE/BT/" + kdcom, commonLib.GHash("OUTDIR"), kdcom);
            }
            else
            {
                OUTPUT_Message(this, commonLib, "  * ! Did not find " + btFile + " or/and " + kdcom + ". Can't proceed.", true);
                OUTPUT_Message(this, commonLib);
            }
            OUTPUT_Message(this, commonLib, "  * Uncompress [" + spraw + "]", false);
            process.EnableRaisingEvents = false;
            process.StartInfo.WindowStyle = ProcessWindowStyle.Hidden; process.StartInfo.FileName = "cmd.exe";
            // 7zG extracts the archive into tmp; the archive is referenced as ..\name from inside
            // OUTDIR\tmp. Progress marks start a new row every 20 polls.
            Command = commonLib.GHash("PPATH") + "cd /d \"" + commonLib.GHash("OUTDIR") + "\\tmp\" & \"" + commonLib.GHash("ExeDir") + "\\7zG\" x -y ..\\" + spraw;
            OUTPUT_Message(this, commonLib, "    * [" + Command + "]", false); process.StartInfo.Arguments = "/c " + Command; process.Start();
            SLEEP(25, true);

            bool fin5 = false;
            int th5 = 0;
            double tm5 = 0;
            while (fin5 == false)
            {
                Process[] fg = Process.GetProcessesByName("7zG");
                if (fg.Length > 0)
                {
                    if (tm5 / 20 == (int)(tm5 / 20) && tm5 != 0) OUTPUT_Message(this, commonLib, "", true);
                    if (tm5 == 0) OUTPUT_Message(this, commonLib, "", true);
                    OUTPUT_Message(this, commonLib, "~ ", true);
                    SLEEP(10, true);
                    if ((th5 = th5 + 1) == 1800) fin5 = true;
                    tm5 = tm5 + 1;
                }
                else fin5 = true;
            }

            OUTPUT_Message(this, commonLib, "  * Remove [" + spraw + "]", false);
            // The archive and any .md5 next to it are deleted after extraction.
            System.IO.File.Delete(commonLib.GHash("OUTDIR") + "\\" + spraw);
            if (System.IO.File.Exists(commonLib.GHash("OUTDIR") + "\\" + spraw + ".md5"))
            {
                OUTPUT_Message(this, commonLib, "  * Remove [" + spraw + ".md5]", false);
                System.IO.File.Delete(commonLib.GHash("OUTDIR") + "\\" + spraw + ".md5");
            }

            // The extracted content is expected in a folder named like the archive without .7z,
            // for example tmp\XP-PRO-FR-SP2. Everything in that folder goes into $win_nt$.~bt.
            string btFolder = commonLib.GHash("OUTDIR") + "\\tmp\\" + WindowsFlavor + "-" + lflavor + "-" + lang + "-SP2";
            process.EnableRaisingEvents = false;
            process.StartInfo.WindowStyle = ProcessWindowStyle.Hidden; process.StartInfo.FileName = "cmd.exe";
            Command = "xcopy \"" + btFolder + "\\*\" \"" + commonLib.GHash("OUTDIR") + "\\$win_nt$.~bt\\.\" /e /y";
            OUTPUT_Message(this, commonLib, "    * [" + Command + "]", false); process.StartInfo.Arguments = "/c " + Command; process.Start();
            process.WaitForExit();

            // For the 2000 family, kdcom.dll is also copied from tmp into $win_nt$.~bt.
            if (WindowsFlavor == "2K")
            {
                process.EnableRaisingEvents = false;
                process.StartInfo.WindowStyle = ProcessWindowStyle.Hidden; process.StartInfo.FileName = "cmd.exe";
                Command = "copy \"" + commonLib.GHash("OUTDIR") + "\\tmp\\" + kdcomraw + "\" " + commonLib.GHash("OUTDIR") + "\\$win_nt$.~bt\\.\" /y";
                OUTPUT_Message(this, commonLib, "    * [" + Command + "]", false); process.StartInfo.Arguments = "/c " + Command; process.Start();
                process.WaitForExit();
            }
            OUTPUT_Message(this, commonLib, "  * Populating $win_nt$.~ls", false);
            process.EnableRaisingEvents = false;
            process.StartInfo.WindowStyle = ProcessWindowStyle.Hidden; process.StartInfo.FileName = "cmd.exe";
            // Moves the size.sif found at the top of tmp into $win_nt$.~ls. The size.sif written
            // earlier stays among the i386 files.
            Command = "move /y \"" + commonLib.GHash("OUTDIR") + "\\tmp\\size.sif\" \"" + commonLib.GHash("OUTDIR") + "\\$win_nt$.~ls\\.\"";
            OUTPUT_Message(this, commonLib, "    * [" + Command + "]", false); process.StartInfo.Arguments = "/c " + Command; process.Start();
            process.WaitForExit();
            // Moves every folder and file of OUTDIR\i386 into $win_nt$.~ls\i386 with the bundled
            // mv.exe. mv.exe is started directly, with arguments and no /c, which is why FileName
            // is switched here.
            DirectoryInfo SearchInDir2 = new DirectoryInfo(commonLib.GHash("OUTDIR") + "\\i386");
            DirectoryInfo[] foundSubDirs2;
            FileInfo[] foundFiles2;

            foundSubDirs2 = SearchInDir2.GetDirectories("*");
            foundFiles2 = SearchInDir2.GetFiles("*");

            foreach (DirectoryInfo f in foundSubDirs2)
            {
                process.StartInfo.FileName = commonLib.GHash("ExeDir") + "\\mv.exe";
                Command = "\"" + commonLib.GHash("OUTDIR") + "\\i386\\" + f.Name + "\" \"" + commonLib.GHash("OUTDIR") + "\\$win_nt$.~ls\\i386\\.\"";
                OUTPUT_Message(this, commonLib, "    * [" + Command + "]", false); process.StartInfo.Arguments = Command; process.Start();
                process.WaitForExit();
                Application.DoEvents();
            }

            foreach (FileInfo f in foundFiles2)
            {
                process.StartInfo.FileName = commonLib.GHash("ExeDir") + "\\mv.exe";
                Command = "\"" + commonLib.GHash("OUTDIR") + "\\i386\\" + f.Name + "\" \"" + commonLib.GHash("OUTDIR") + "\\$win_nt$.~ls\\i386\\.\"";
                OUTPUT_Message(this, commonLib, "    * [" + Command + "]", false); process.StartInfo.Arguments = Command; process.Start();
                process.WaitForExit();
                Application.DoEvents();
            }

            // For each of asms, compdata, lang and system32 present in the extracted package, the
            // target folder is created when missing and xcopy runs from OUTDIR\i386 into it.
            if (System.IO.Directory.Exists(commonLib.GHash("OUTDIR") + "\\tmp\\i386"))
            {
                DirectoryInfo SearchInDir3 = new DirectoryInfo(commonLib.GHash("OUTDIR") + "\\tmp\\i386");
                DirectoryInfo[] foundSubDirs3;

                foundSubDirs3 = SearchInDir3.GetDirectories("*");

                foreach (DirectoryInfo f in foundSubDirs3)
                {
                    string f3 = f.Name.ToLower();
                    if (f3 == "asms" || f3 == "compdata" || f3 == "lang" || f3 == "system32")
                    {
                        if (!System.IO.Directory.Exists(commonLib.GHash("OUTDIR") + "\\$win_nt$.~ls\\i386\\" + f.Name)) System.IO.Directory.CreateDirectory(commonLib.GHash("OUTDIR") + "\\$win_nt$.~ls\\i386\\" + f.Name);
                        process.EnableRaisingEvents = false;
                        process.StartInfo.WindowStyle = ProcessWindowStyle.Hidden; process.StartInfo.FileName = "cmd.exe";
                        Command = "xcopy \"" + commonLib.GHash("OUTDIR") + "\\i386\\" + f.Name + "\\*\" \"" + commonLib.GHash("OUTDIR") +
                        "\\$win_nt$.~ls\\i386\\" + f.Name + "\\.\" /e /y";
                        OUTPUT_Message(this, commonLib, "    * [" + Command + "]", false); process.StartInfo.Arguments = "/c " + Command; process.Start();
                        SLEEP(25, true);
                        bool fin4 = false;
                        int th4 = 0;
                        while (fin4 == false)
                        {
                            Process[] fg = Process.GetProcessesByName("xcopy");
                            if (fg.Length > 0)
                            {
                                SLEEP(10, true);
                                if ((th4 = th4 + 1) == 1800) fin4 = true;
                            }
                            else fin4 = true;
                        }
                    }
                }
            }


            OUTPUT_Message(this, commonLib, "  * Adding boot.ini", false);

            // Writes a fresh boot.ini whose default entry is BOOTSECT.DAT in C:\$WIN_NT$.~BT,
            // labelled from the flavor, for example "Microsoft Windows XP PRO Setup".
            if (System.IO.File.Exists(commonLib.GHash("OUTDIR") + "\\boot.ini")) System.IO.File.Delete(commonLib.GHash("OUTDIR") + "\\boot.ini");
            sw = System.IO.File.AppendText(commonLib.GHash("OUTDIR") + "\\boot.ini");
            sw.WriteLine("[Boot Loader]");
            sw.WriteLine("Timeout=5");
            sw.WriteLine("Default=C:\\$WIN_NT$.~BT\\BOOTSECT.DAT");
            sw.WriteLine("[Operating Systems]");
            sw.WriteLine("C:\\$WIN_NT$.~BT\\BOOTSECT.DAT=\"Microsoft Windows " + WindowsFlavor + " " + lflavor + " Setup\"");
            sw.Close();

            OUTPUT_Message(this, commonLib, "  * Adding hpt3xx.sy_ from ~ls to ~bt (buggy)", false);
            // Copies hpt3xx.sy_ into $win_nt$.~bt when the ~ls tree has it; its absence is only
            // logged.
            if (System.IO.File.Exists(commonLib.GHash("OUTDIR") + "\\$win_nt$.~ls\\i386\\hpt3xx.sy_"))
            {
                process.EnableRaisingEvents = false;
                process.StartInfo.WindowStyle = ProcessWindowStyle.Hidden; process.StartInfo.FileName = "cmd.exe";
                Command = "copy \"" + commonLib.GHash("OUTDIR") + "\\$win_nt$.~ls\\i386\\hpt3xx.sy_\" \"" + commonLib.GHash("OUTDIR") + "\\$win_nt$.~bt\\.\" /y";
                OUTPUT_Message(this, commonLib, "    * [" + Command + "]", false); process.StartInfo.Arguments = "/c " + Command; process.Start();
                process.WaitForExit();
            }
            else OUTPUT_Message(this, commonLib, "    * Could not be found. Probably safe.", false);

            OUTPUT_Message(this, commonLib, "  * Adding TXTSETUP.SIF", false);
            // TXTSETUP.SIF goes to the top of OUTDIR, and setupldr.bin is copied there as $ldr$.
            // Both are packed into c.7z below and deleted afterwards.
            if (System.IO.File.Exists(commonLib.GHash("OUTDIR") + "\\$win_nt$.~ls\\i386\\TXTSETUP.SIF"))
            {
                process.EnableRaisingEvents = false;
                process.StartInfo.WindowStyle = ProcessWindowStyle.Hidden; process.StartInfo.FileName = "cmd.exe";
                Command = "copy \"" + commonLib.GHash("OUTDIR") + "\\$win_nt$.~ls\\i386\\TXTSETUP.SIF\" \"" + commonLib.GHash("OUTDIR") + "\\.\" /y";
                OUTPUT_Message(this, commonLib, "    * [" + Command + "]", false); process.StartInfo.Arguments = "/c " + Command; process.Start();
                process.WaitForExit();
            }
            else OUTPUT_Message(this, commonLib, "    * Could not be found. Probably safe.", false);


            OUTPUT_Message(this, commonLib, "  * Adding $ldr$", false);
            if (System.IO.File.Exists(commonLib.GHash("OUTDIR") + "\\$win_nt$.~ls\\i386\\setupldr.bin"))
            {
                process.EnableRaisingEvents = false;
                process.StartInfo.WindowStyle = ProcessWindowStyle.Hidden; process.StartInfo.FileName = "cmd.exe";
                Command = "copy \"" + commonLib.GHash("OUTDIR") + "\\$win_nt$.~ls\\i386\\setupldr.bin\" \"" + commonLib.GHash("OUTDIR") + "\\$ldr$\" /y";
                OUTPUT_Message(this, commonLib, "    * [" + Command + "]", false); process.StartInfo.Arguments = "/c " + Command; process.Start();
                process.WaitForExit();
            }
            else OUTPUT_Message(this, commonLib, "    * Could not be found. Probably safe.", false);

            // tmp and the emptied i386 are removed before packing, so they are not left behind in
            // OUTDIR.
            OUTPUT_Message(this, commonLib, "  * Final Cleansing", false);
            process.EnableRaisingEvents = false;
            process.StartInfo.WindowStyle = ProcessWindowStyle.Hidden; process.StartInfo.FileName = "cmd.exe";

            Command = "rd /S/Q \"" + commonLib.GHash("OUTDIR") + "\\tmp\"";
            OUTPUT_Message(this, commonLib, "    * [" + Command + "]", false); process.StartInfo.Arguments = "/c " + Command; process.Start();
            process.WaitForExit();

            Command = "rd /S/Q \"" + commonLib.GHash("OUTDIR") + "\\i386\"";
            OUTPUT_Message(this, commonLib, "    * [" + Command + "]", false); process.StartInfo.Arguments = "/c " + Command; process.Start();
            process.WaitForExit();


            OUTPUT_Message(this, commonLib, "  * Finally tarring c.7z", true);
            // A previous c.7z is deleted so that 7zG builds a new archive rather than adding to
            // the old one. The archive holds the two staging folders plus boot.ini, TXTSETUP.SIF
            // and $ldr$, recursed with -r and packed with -mx1.
            if (System.IO.File.Exists(commonLib.GHash("OUTDIR") + "\\c.7z"))
            {
                OUTPUT_Message(this, commonLib, "    Deleting preexisting c.7z", false);
                System.IO.File.Delete(commonLib.GHash("OUTDIR") + "\\c.7z");
            }
            process.EnableRaisingEvents = false;
            process.StartInfo.WindowStyle = ProcessWindowStyle.Hidden; process.StartInfo.FileName = "cmd.exe";
            Command = commonLib.GHash("PPATH") + "cd /d \"" + commonLib.GHash("OUTDIR") + "\"" + " & \"" + commonLib.GHash("ExeDir") + "\\7zG\" a -r -y -mx1 c.7z $win_nt$.~bt $win_nt$.~ls boot.ini TXTSETUP.SIF $ldr$";
            OUTPUT_Message(this, commonLib, "    * [" + Command + "]", false); process.StartInfo.Arguments = "/c " + Command; process.Start(); SLEEP(25, true);

            bool fin6 = false;
            int th6 = 0; double tm6 = 0;
            while (fin6 == false)
            {
                Process[] fg = Process.GetProcessesByName("7zG");
                if (fg.Length > 0)
                {
                    // Every 20 polls, the current size of c.7z is reported with an average rate of
                    // bytes / 1024 / polls so far. After 40 polls with 81,920,000 bytes written,
                    // that is 80,000 Ko / 40 = 2,000 Ko/s and 78 Mo. The tm6 != 0 test keeps the
                    // division from running with 0.
                    if (tm6 / 20 == (int)(tm6 / 20) && tm6 != 0)
                        if (System.IO.File.Exists(commonLib.GHash("OUTDIR") + "\\c.7z"))
                        {
                            FileInfo fi = new FileInfo(commonLib.GHash("OUTDIR") + "\\c.7z");
                            int koSec = (int)(fi.Length / 1024 / (int)tm6); String koSecs = koSec.ToString("#,#");
                            OUTPUT_Message(this, commonLib, (fi.Length / 1024 / 1024).ToString("#,#") + " Mo written (c.7z) -- " + koSecs + " Ko / s", true);
                        }
                        else OUTPUT_Message(this, commonLib, "", true);

                    if (tm6 == 0) OUTPUT_Message(this, commonLib, "", true);

                    OUTPUT_Message(this, commonLib, "~ ", true);
                    SLEEP(10, true);

                    if ((th6 = th6 + 1) == 1800) fin6 = true;
                    ++tm6;
                }
                else fin6 = true;
            }

            // Once c.7z exists, the staging folders and loose boot files are removed, followed by
            // every .md5 left in OUTDIR.
            OUTPUT_Message(this, commonLib, "  * Removing $win_nt$.* and co", false);
            Command = "rd /S/Q \"" + commonLib.GHash("OUTDIR") + "\\$win_nt$.~ls\"";
            OUTPUT_Message(this, commonLib, "    * [" + Command + "]", false); process.StartInfo.Arguments = "/c " + Command; process.Start();
            process.WaitForExit();

            Command = "rd /S/Q \"" + commonLib.GHash("OUTDIR") + "\\$win_nt$.~bt\"";
            OUTPUT_Message(this, commonLib, "    * [" + Command + "]", false); process.StartInfo.Arguments = "/c " + Command; process.Start();
            process.WaitForExit();

            string[] auxfilesList = { "boot.ini", "TXTSETUP.SIF", "$ldr$", "kdcom.dll" };
            foreach (string auxfile in auxfilesList)
            {
                if (System.IO.File.Exists(commonLib.GHash("OUTDIR") + "\\" + auxfile))
                    System.IO.File.Delete(commonLib.GHash("OUTDIR") + "\\" + auxfile);
            }


            Command = "del /f \"" + commonLib.GHash("OUTDIR") + "\\*.md5\"";
            OUTPUT_Message(this, commonLib, "    * [" + Command + "]", false); process.StartInfo.Arguments = "/c " + Command; process.Start();
            process.WaitForExit();


            // ------------------------------------------------------
            OUTPUT_Message(this, commonLib, "", false);
            OUTPUT_Message(this, commonLib, "* Keeping Windows Serial for further use", true);
            Cursor.Current = Cursors.WaitCursor;
            // serial.txt is rewritten from the serial box unless the box still holds text matching
            // "4. Enter"; in that case no file is written.
            if (System.IO.File.Exists(commonLib.GHash("OUTDIR") + "\\serial.txt")) System.IO.File.Delete(commonLib.GHash("OUTDIR") + "\\serial.txt");
            Match foundPrompt;
            foundPrompt = Regex.Match(AKASerial_textbox.Text, "4. Enter");
            if (!foundPrompt.Success)
            {
                sw = System.IO.File.AppendText(commonLib.GHash("OUTDIR") + "\\serial.txt");
                sw.WriteLine(AKASerial_textbox.Text);
                sw.Close();
            }


            // ------------------------------------------------------
            OUTPUT_Message(this, commonLib, "", false);
            OUTPUT_Message(this, commonLib, "* Moving unnecessary files to OUTDIR.tmp ...", false);
            Cursor.Current = Cursors.WaitCursor;

            // Moves everything in OUTDIR to OUTDIR.tmp except what the ISO needs: the selected
            // downloads, flavor, serial.txt, c.7z, repository.txt and, on the second pass,
            // whatever the user added. On that pass $OEM$ existed at the first snapshot and is
            // moved away, while oem.7z, rebuilt after the snapshot, counts as added and stays.
            DirectoryInfo SearchInDir1X = new DirectoryInfo(commonLib.GHash("OUTDIR"));
            DirectoryInfo[] foundSubDirs1X;
            FileInfo[] foundFiles1X;
            foundSubDirs1X = SearchInDir1X.GetDirectories("*");
            foundFiles1X = SearchInDir1X.GetFiles("*");

            foreach (DirectoryInfo fd in foundSubDirs1X)
            {
                bool mvBis = true;
                // A folder is kept only when it is listed in Sources_Added_Custo, compared without
                // case; every other folder goes.
                if (HasCustomized)
                {
                    for (int j = 0; j < 300; j++)
                        if (mvBis && Sources_Added_Custo[j] != "" && Sources_Added_Custo[j].ToLower() == fd.Name.ToLower()) mvBis = false;
                }

                if (mvBis)
                {
                    OUTPUT_Message(this, commonLib, "  * Move [" + fd + "]", false);
                    process.EnableRaisingEvents = false;
                    // Folders are moved with the bundled mv.exe, started directly. The file loop
                    // below uses cmd's move instead, so FileName differs between the two loops.
                    process.StartInfo.WindowStyle = ProcessWindowStyle.Hidden; process.StartInfo.FileName = commonLib.GHash("ExeDir") + "\\mv.exe";
                    string Command1 = "\"" + commonLib.GHash("OUTDIR") + "\\" + fd.Name + "\" \"" + commonLib.GHash("OUTDIR") + ".tmp\\.\"";
                    OUTPUT_Message(this, commonLib, "    [" + Command1 + "]", false);
                    process.StartInfo.Arguments = Command1; process.Start();
                    process.WaitForExit();
                }
                else OUTPUT_Message(this, commonLib, "  * Keep [" + fd + "]", false);
            }

            foreach (FileInfo fd2 in foundFiles1X)
            {
                string fd = fd2.Name;

                bool mvBis = true;
                // A file stays when it matches a selected download (an unchecked one is moved
                // away), one of the four fixed names, or an added entry.
                for (int j = 0; j < 300; j++)
                    if (Files_to_Get[j] != "" && Files_to_Get[j].ToLower() == fd.ToLower() && Flags_to_Get[j]) mvBis = false;
                if (fd.ToLower() == "flavor" || fd.ToLower() == "serial.txt" || fd.ToLower() == "c.7z" || fd.ToLower() == "repository.txt") mvBis = false;
                if (HasCustomized)
                {
                    for (int j = 0; j < 300; j++)
                        if (mvBis && Sources_Added_Custo[j] != "" && Sources_Added_Custo[j].ToLower() == fd.ToLower()) mvBis = false;
                }

                if (mvBis)
                {
                    OUTPUT_Message(this, commonLib, "  * Move [" + fd2 + "]", false);
                    process.EnableRaisingEvents = false;
                    process.StartInfo.WindowStyle = ProcessWindowStyle.Hidden; process.StartInfo.FileName = "cmd.exe";
                    string Command1 = "/c move \"" + commonLib.GHash("OUTDIR") + "\\" + fd + "\" \"" + commonLib.GHash("OUTDIR") + ".tmp\\.\"";
                    OUTPUT_Message(this, commonLib, "    [" + Command1 + "]", false);
                    process.StartInfo.Arguments = Command1;
                    process.Start(); process.WaitForExit();
                }
                else OUTPUT_Message(this, commonLib, "  * Keep [" + fd2 + "]", false);
            }

            // ------------------------------------------------------
            OUTPUT_Message(this, commonLib, "", false);
            OUTPUT_Message(this, commonLib, "* Generating the ISO", true);
            Cursor.Current = Cursors.WaitCursor;
            process.EnableRaisingEvents = false;
            process.StartInfo.WindowStyle = ProcessWindowStyle.Hidden; process.StartInfo.FileName = "cmd.exe";
            // mkisofs runs from inside OUTDIR and packs "." into DVD.iso with -r, using
            // isolinux.bin as a no-emulation boot image loaded as 4 sectors. isolinux.bin must
            // therefore be one of the files kept in OUTDIR.
            Command = commonLib.GHash("PPATH") + "cd /D \"" + commonLib.GHash("OUTDIR") + "\"" + " & mkisofs -r -b isolinux.bin -no-emul-boot -boot-load-size 4 -o DVD.iso .";
            OUTPUT_Message(this, commonLib, "  * [" + Command + "]", false); process.StartInfo.Arguments = "/c " + Command; process.Start(); SLEEP(10, true);

            // Waits by polling for mkisofs processes, for up to 3600 one-second polls (about an
            // hour), reporting the size and rate every 20 polls as for c.7z.
            bool fin2 = false;
            int th2 = 0; double tm2 = 0;
            while (fin2 == false)
            {
                Process[] fg = Process.GetProcessesByName("mkisofs");
                if (fg.Length > 0)
                {
                    if (tm2 / 20 == (int)(tm2 / 20) && tm2 != 0)
                        if (System.IO.File.Exists(commonLib.GHash("OUTDIR") + "\\DVD.iso"))
                        {
                            FileInfo fi = new FileInfo(commonLib.GHash("OUTDIR") + "\\DVD.iso");
                            int koSec = (int)(fi.Length / 1024 / (int)tm2); String koSecs = koSec.ToString("#,#");
                            OUTPUT_Message(this, commonLib, (fi.Length / 1024 / 1024).ToString("#,#") + " Mo written (DVD.iso) -- " + koSecs + " Ko / s", true);
                        }
                        else OUTPUT_Message(this, commonLib, "", true);

                    if (tm2 == 0) OUTPUT_Message(this, commonLib, "", true);
                    OUTPUT_Message(this, commonLib, "~ ", true);
                    SLEEP(10, true);

                    if ((th2 = th2 + 1) == 3600) fin2 = true;
                    ++tm2;
                }
                else fin2 = true;
            }

            // Without KeepSources, every top-level file except DVD.iso is deleted, including c.7z,
            // flavor and serial.txt. Folders in OUTDIR are left alone.
            if (!KeepSources_Checkbox.Checked)
            {
                OUTPUT_Message(this, commonLib, "* Cleansing of downloaded sources.", false);
                DirectoryInfo SearchInDir1 = new DirectoryInfo(commonLib.GHash("OUTDIR"));
                FileInfo[] foundFiles1;
                foundFiles1 = SearchInDir1.GetFiles("*");

                foreach (FileInfo f in foundFiles1)
                {
                    if (f.Name.ToLower() != "dvd.iso") System.IO.File.Delete(commonLib.GHash("OUTDIR") + "\\" + f.Name);
                }
            }
            else OUTPUT_Message(this, commonLib, "* No cleansing of downloaded sources.", false);

            // ------------------------------------------------------
            OUTPUT_Message(this, commonLib, "", true);
            OUTPUT_Message(this, commonLib, "* ALL DONE, ENJOY! Burn [" + commonLib.GHash("OUTDIR") + "\\DVD.iso]", true);

            if (System.IO.File.Exists(commonLib.GHash("OUTDIR") + "\\DVD.iso"))
            {
                FileInfo fi = new FileInfo(commonLib.GHash("OUTDIR") + "\\DVD.iso");
                // ISO_SIZE is the image size in Mo: bytes divided by 1,048,576 and truncated. For
                // example, 734,003,200 bytes gives 700, which is within the 800 limit, so the burn
                // button is enabled.
                ISO_SIZE = (int)(fi.Length / 1024 / 1024);
                OUTPUT_Message(this, commonLib, "", true);
                OUTPUT_Message(this, commonLib, "  The size of the ISO is: " + ISO_SIZE + " Mo", true);
                if (ISO_SIZE <= 800) OUTPUT_Message(this, commonLib, "  Good news, you might be able to burn it on a CD, rather than on a DVD.", true);
            }
            else
            {
                OUTPUT_Message(this, commonLib, "  Oops! no ISO...", true);
                // No image means the run ends here with exit code 1.
                OUTPUT_Message(this, commonLib);
            }
            
            OuputTextBox.Size = new Size(600, 120);

            // After a build the burn button is always shown, but it is enabled only for images of
            // at most 800 Mo.
            if (ISO_SIZE != 0 && ISO_SIZE <= 800)
            {
                Burn_Ato_button.Enabled = true;
                Burn_Ato_button.Visible = true;
            }
            else
            {
                Burn_Ato_button.Enabled = false;
                Burn_Ato_button.Visible = true;
            }
            
            Monitor_button.Enabled= true;
            Monitor_button.Visible = true;
            // Only Quit and the two result buttons stay usable; the handler then waits in the same
            // endless SLEEP loop as the stop paths.
            Quit_Button.Enabled = true;

            while (true) SLEEP(9999, false);
            // ------------------------------------------------------
        }

        // ------------------------------------------------------
        //
        // Members used by the buttons
        //
        private CommonLib commonLib = new CommonLib();
        /// <summary>
        /// False on the first pass. Run_Button2_Click sets it before re-entering Run_Button_Click,
        /// which then keeps the log and skips the banner, the tool checks, the Advanced oem.7z
        /// handling, the listing parse and the customization stop. It also keeps the folders and
        /// files the user added.
        /// </summary>
        private bool HasCustomized = false;
        /// <summary>
        /// Set when the 7zA test reports oem.7z as unsupported. It suppresses the keep-file
        /// warnings and lets the Advanced step download oem.7z again.
        /// </summary>
        private bool BAD_OEM7Z = false;
        /// <summary>
        /// Names parsed from the RELEASE listing, packed from slot 0, with "" marking an empty
        /// slot. Slots start as null and become "" only in the first-pass reset, so every scan of
        /// these arrays relies on that reset having run.
        /// </summary>
        private string[] Files_to_Get = new string[300];
        /// <summary>
        /// The download choice for each entry, using the same index as Files_to_Get. It is true
        /// after the reset and changed only by the apps dialog.
        /// </summary>
        private bool[] Flags_to_Get = new bool[300];
        /// <summary>
        /// The listed size of each entry in bytes, as parsed from the listing and never negative.
        /// </summary>
        private long[] Sizes_to_Get = new long[300];
        /// <summary>
        /// Names directly in OUTDIR at the moment the first Advanced pass stopped for
        /// customization.
        /// </summary>
        private string[] Sources_Before_Custo = new string[300];
        /// <summary>
        /// Names directly in OUTDIR after Run_Button2_Click has rebuilt oem.7z.
        /// </summary>
        private string[] Sources_After_Custo = new string[300];
        /// <summary>
        /// Names in the second snapshot that are absent from the first, which is what customization
        /// added. These entries survive the move to OUTDIR.tmp.
        /// </summary>
        private string[] Sources_Added_Custo = new string[300];
        /// <summary>
        /// Sum in bytes of the listed sizes of all entries kept from the listing, whether selected
        /// or not; it is only logged.
        /// </summary>
        private long Total_to_Download = 0;
        /// <summary>
        /// Size of DVD.iso in Mo, 0 until a build finishes. The burn button needs a value from 1 to
        /// 800.
        /// </summary>
        private int ISO_SIZE = 0;

        public Form1()
        {
            InitializeComponent();
        }

        // ------------------------------------------------------
        //
        // LOAD: latest values from the registry
        //
        private void Form1_Load(object sender, System.EventArgs e)
        {
            // CreateSubKey opens the settings key, or creates it, with write access either way;
            // its existence is what lets Run_Button_Click open it for writing later. Missing text
            // values leave the boxes as designed. For a missing checkbox value Convert.ToString
            // gives "", which leaves the box unchecked.
            Microsoft.Win32.RegistryKey HKLM = Microsoft.Win32.Registry.LocalMachine.CreateSubKey(@"SOFTWARE\PELNOTOR\DVD Generator");
            if (HKLM.GetValue(@"Latest_Output_Directory") != null) output_textbox.Text = Convert.ToString(HKLM.GetValue(@"Latest_Output_Directory"));
            if (HKLM.GetValue(@"Latest_XP_Source") != null) i386_textbox.Text = Convert.ToString(HKLM.GetValue(@"Latest_XP_Source"));
            if (HKLM.GetValue(@"Latest_XP_Serial") != null) AKASerial_textbox.Text = Convert.ToString(HKLM.GetValue(@"Latest_XP_Serial"));
            Advanced_Checkbox.Checked = Convert.ToString(HKLM.GetValue(@"Advanced")) == "1";
            nLited_Checkbox.Checked = Convert.ToString(HKLM.GetValue(@"nLited")) == "1";
            NoSpaceCheck_Checkbox.Checked = Convert.ToString(HKLM.GetValue(@"NoSpaceCheck")) == "1";
            HKLM.Close();
        }

        // ------------------------------------------------------
        //
        // BROWSE buttons
        //
        private void Browse_Output_button_Click(object sender, System.EventArgs e)
        {
            FolderBrowserDialog folderBrowserDialog = new FolderBrowserDialog();
            // Cancelling the dialog leaves the path unchanged.
            if (folderBrowserDialog.ShowDialog() == DialogResult.OK) output_textbox.Text = folderBrowserDialog.SelectedPath;
        }

        private void Browse_I386_button_Click(object sender, System.EventArgs e)
        {
            FolderBrowserDialog folderBrowserDialog = new FolderBrowserDialog();
            if (folderBrowserDialog.ShowDialog() == DialogResult.OK) i386_textbox.Text = folderBrowserDialog.SelectedPath;
        }

        // ------------------------------------------------------
        //
        // ADVANCED USER buttons
        //
        private void AKA_Add_Remove_Apps_button_Click(object sender, System.EventArgs e)
        {
            // Builds a small modal dialog in code. It lists every download entry with its size in
            // Ko, checked according to Flags_to_Get; for example, 1,572,864 bytes shows as "1,536
            // Ko".
            Form appsForm = new Form();
            appsForm.Text = "Select apps to download";
            appsForm.ClientSize = new Size(400, 330);
            CheckedListBox appsList = new CheckedListBox();
            appsList.Location = new Point(10, 10);
            appsList.Size = new Size(380, 270);
            appsList.CheckOnClick = true;
            // Filling stops at the first empty slot, so list position j is slot j of the arrays.
            // The copy-back below relies on that correspondence.
            for (int j = 0; j < 300 && Files_to_Get[j] != ""; j++) appsList.Items.Add(Files_to_Get[j] + " (" + (Sizes_to_Get[j] / 1024).ToString("#,0") + " Ko)", Flags_to_Get[j]);
            Button okButton = new Button();
            okButton.Text = "OK";
            okButton.Location = new Point(310, 295);
            okButton.DialogResult = DialogResult.OK;
            appsForm.Controls.Add(appsList);
            appsForm.Controls.Add(okButton);
            appsForm.AcceptButton = okButton;
            // Only OK writes the check states back; closing the dialog any other way keeps the
            // previous choices.
            if (appsForm.ShowDialog(this) == DialogResult.OK)
                for (int j = 0; j < appsList.Items.Count; j++) Flags_to_Get[j] = appsList.GetItemChecked(j);
        }

        private void AKA_Edit_Apps_Ini_button_Click(object sender, System.EventArgs e)
        {
            // Opens Apps.ini in $OEM$ with Notepad without waiting. The file is edited in place,
            // before Run_Button2_Click repacks $OEM$ into oem.7z.
            Process.Start("notepad.exe", "\"" + commonLib.GHash("OUTDIR") + "\\$OEM$\\Apps.ini\"");
        }

        private void AKA_Edit_First_Logon_Ini_File_button_Click(object sender, System.EventArgs e)
        {
            // Same as the Apps.ini button, for FirstLogon.ini in $OEM$.
            Process.Start("notepad.exe", "\"" + commonLib.GHash("OUTDIR") + "\\$OEM$\\FirstLogon.ini\"");
        }

        private void AKA_Edit_Second_Ini_File_button_Click(object sender, System.EventArgs e)
        {
            // Same again, for Second.ini in $OEM$.
            Process.Start("notepad.exe", "\"" + commonLib.GHash("OUTDIR") + "\\$OEM$\\Second.ini\"");
        }

        private void AKA_Edit_winnt_sif_script_button_Click(object sender, System.EventArgs e)
        {
            // winnt.sif lives directly in OUTDIR, not in $OEM$, and is never overwritten by an
            // Advanced run once present.
            Process.Start("notepad.exe", "\"" + commonLib.GHash("OUTDIR") + "\\winnt.sif\"");
        }

        private void AKA_Add_Remove_Drivers_button_Click(object sender, System.EventArgs e)
        {
            // Opens the driver folder under $OEM$\$1 in Explorer, so drivers can be added or
            // removed by hand.
            Process.Start("explorer.exe", "\"" + commonLib.GHash("OUTDIR") + "\\$OEM$\\$1\\Drivers\"");
        }

        // ------------------------------------------------------
        //
        // GENERATE THE ISO button
        //
        private void Run_Button2_Click(object sender, System.EventArgs e)
        {
            // Repacks the edited $OEM$ into oem.7z with 7zG (recursive, -y) and waits by polling
            // for 7zG as elsewhere. It then works out what the user added and starts the second
            // pass.
            Process process = new Process();
            string Command;
            OUTPUT_Message(this, commonLib, "", true);
            OUTPUT_Message(this, commonLib, "* Compressing [" + commonLib.GHash("OUTDIR") + "\\$OEM$] back into oem.7z", true);
            process.EnableRaisingEvents = false;
            process.StartInfo.WindowStyle = ProcessWindowStyle.Hidden; process.StartInfo.FileName = "cmd.exe";
            Command = commonLib.GHash("PPATH") + "cd /d \"" + commonLib.GHash("OUTDIR") + "\" & \"" + commonLib.GHash("ExeDir") + "\\7zG\" a -r -y oem.7z $OEM$";
            OUTPUT_Message(this, commonLib, "    * [" + Command + "]", false); process.StartInfo.Arguments = "/c " + Command; process.Start();
            SLEEP(25, true);

            bool fin = false;
            int th = 0;
            while (fin == false)
            {
                Process[] fg = Process.GetProcessesByName("7zG");
                if (fg.Length > 0)
                {
                    SLEEP(10, true);
                    if ((th = th + 1) == 1800) fin = true;
                }
                else fin = true;
            }

            OUTPUT_Message(this, commonLib, "    * Stating [" + commonLib.GHash("OUTDIR") + "] files and folders after user's custo", false);
            DirectoryInfo SearchInDir = new DirectoryInfo(commonLib.GHash("OUTDIR"));
            int j = 0;
            // Takes the after-snapshot in the same order as the before-snapshot, folders first and
            // then files.
            foreach (DirectoryInfo f in SearchInDir.GetDirectories("*")) Sources_After_Custo[j++] = f.Name;
            foreach (FileInfo f in SearchInDir.GetFiles("*")) Sources_After_Custo[j++] = f.Name;
            int k = 0;
            // Each name from the second snapshot that is missing from Sources_Before_Custo, by
            // exact case-sensitive comparison, is recorded as added. Unused before-slots hold ""
            // and so never match a real name. oem.7z, deleted before the first snapshot and
            // rebuilt just now, is therefore always listed as added.
            for (int i = 0; i < j; i++)
                if (Array.IndexOf(Sources_Before_Custo, Sources_After_Custo[i]) < 0)
                {
                    Sources_Added_Custo[k++] = Sources_After_Custo[i];
                    OUTPUT_Message(this, commonLib, "      Added: [" + Sources_After_Custo[i] + "]", false);
                }

            // HasCustomized must be set before the call so that the second pass skips the
            // first-pass-only steps. Run_Button_Click runs nested inside this click, which itself
            // runs inside the first pass's SLEEP loop. Neither pass returns, and the program ends
            // only through an exit call.
            HasCustomized = true;
            Run_Button_Click(sender, e);
        }

        // ------------------------------------------------------
        //
        // BURN button
        //
        private void Burn_Ato_button_Click(object sender, System.EventArgs e)
        {
            string drive = "";
            // Uses the first drive of type CDRom, for example "E:\". With no such drive, the click
            // only logs a message and returns.
            foreach (DriveInfo d in DriveInfo.GetDrives()) if (drive == "" && d.DriveType == DriveType.CDRom) drive = d.Name;
            if (drive == "")
            {
                OUTPUT_Message(this, commonLib, "* No CD/DVD drive found to burn [" + commonLib.GHash("OUTDIR") + "\\DVD.iso]", true);
                return;
            }
            OUTPUT_Message(this, commonLib, "* Burning [" + commonLib.GHash("OUTDIR") + "\\DVD.iso] on [" + drive + "]", true);
            Process process = new Process();
            process.EnableRaisingEvents = false;
            process.StartInfo.WindowStyle = ProcessWindowStyle.Hidden; process.StartInfo.FileName = "cmd.exe";
            // dvdburn receives the drive without its trailing backslash, for example "E:", and the
            // ISO path. Its output is appended to the log through LPATH.
            string Command = commonLib.GHash("PPATH") + "\"" + commonLib.GHash("ExeDir") + "\\dvdburn\" \"" + drive.TrimEnd('\\') + "\" \"" + commonLib.GHash("OUTDIR") + "\\DVD.iso\"" + commonLib.GHash("LPATH");
            OUTPUT_Message(this, commonLib, "  * [" + Command + "]", false); process.StartInfo.Arguments = "/c " + Command; process.Start();
            process.WaitForExit();
            // The exit code is cmd.exe's, which carries that of the last command it ran, here
            // dvdburn; 0 is taken as success.
            if (process.ExitCode == 0) OUTPUT_Message(this, commonLib, "  * DVD.iso has been burnt.", true);
            else OUTPUT_Message(this, commonLib, "  * dvdburn failed [" + process.ExitCode + "]", true);
        }

        // ------------------------------------------------------
        //
        // QUIT button
        //
        private void Quit_Button_Click(object sender, System.EventArgs e)
        {
            // Environment.Exit ends the process at once with code 0, even while a pass is waiting
            // in its SLEEP loop. Since the handlers never return, this is the normal way out.
            Environment.Exit(0);
        }

        // ------------------------------------------------------
        //
        // Log file and OuputTextBox
        //
        public static void OUTPUT_Message(Form1 form, CommonLib commonLib, string message, bool show)
        {
            // Opens, appends and closes the log on every call, so the file is complete even when
            // the program exits abruptly. The path needs the LogFile key, which is set early in
            // Run_Button_Click. With show set, the text also goes to the box with a line break,
            // except the "~ " progress mark, so the marks build up on one line.
            StreamWriter sw = System.IO.File.AppendText(Environment.GetEnvironmentVariable("temp") + "\\" + Environment.MachineName + "." + commonLib.GHash("LogFile"));
            sw.WriteLine(message);
            sw.Close();
            if (show) form.OuputTextBox.AppendText(message == "~ " ? message : message + "\r\n");
        }

        // The end of the program
        public static void OUTPUT_Message(Form1 form, CommonLib commonLib)
        {
            // Logs the end time and exits with code 1. It is used for stops that cannot be retried
            // from the window: a declined DVD.iso prompt, a missing TXTSETUP.SIF, missing boot
            // files, or no image.
            OUTPUT_Message(form, commonLib, "* End: " + DateTime.Now, true);
            Environment.Exit(1);
        }

        // ------------------------------------------------------
        //
        // Get url as folder\name with wget, checked against its .md5 when the server has one
        //
        public static void DownloadFile(Form1 form, CommonLib commonLib, string url, string folder, string name)
        {
            Process process = new Process();
            string Command;
            string Proxy = "";
            if (commonLib.GHash("UseProxy") == "1")
            {
                // wget gets the proxy through -e options, for example "-e use_proxy=on -e
                // http_proxy=proxy.lan:8080 ". Credentials are added only when Proxy_User is not
                // the text "null".
                Proxy = "-e use_proxy=on -e http_proxy=" + commonLib.GHash("Proxy_Server") + ":" + commonLib.GHash("Proxy_Port") + " ";
                if (commonLib.GHash("Proxy_User") != "null") Proxy += "--proxy-user=\"" + commonLib.GHash("Proxy_User") + "\" --proxy-password=\"" + commonLib.GHash("Proxy_Passwd") + "\" ";
            }
            bool good = false;
            int tryD = 0;
            // Up to five attempts. Each one fetches the file and the file's .md5 from the same URL
            // plus ".md5" into folder with wget -q -O, appends the output to the log, and then
            // decides whether the result is good.
            while (!good && tryD < 5)
            {
                tryD++;
                string[] suffixes = { "", ".md5" };
                foreach (string suffix in suffixes)
                {
                    process.EnableRaisingEvents = false;
                    process.StartInfo.WindowStyle = ProcessWindowStyle.Hidden; process.StartInfo.FileName = "cmd.exe";
                    Command = commonLib.GHash("PPATH") + "cd /d \"" + folder + "\" & \"" + commonLib.GHash("ExeDir") + "\\wget\" -q " + Proxy + "-O \"" + name + suffix + "\" \"" + url + suffix + "\"" + commonLib.GHash("LPATH");
                    OUTPUT_Message(form, commonLib, "    * [" + Command + "]", false); process.StartInfo.Arguments = "/c " + Command; process.Start();
                    process.WaitForExit();
                }
                FileInfo md5 = new FileInfo(folder + "\\" + name + ".md5");
                // A non-empty .md5 is checked with md5sum -c from inside folder, and the attempt
                // is good only when that exits with 0. An empty .md5 is removed, and the attempt
                // is then good if the file exists at all. The method returns nothing; after five
                // attempts it simply stops.
                if (md5.Exists && md5.Length > 0)
                {
                    Command = commonLib.GHash("PPATH") + "cd /d \"" + folder + "\" & \"" + commonLib.GHash("ExeDir") + "\\md5sum\" -c \"" + name + ".md5\"" + commonLib.GHash("LPATH");
                    OUTPUT_Message(form, commonLib, "    * [" + Command + "]", false); process.StartInfo.Arguments = "/c " + Command; process.Start();
                    process.WaitForExit();
                    good = process.ExitCode == 0;
                    if (!good) OUTPUT_Message(form, commonLib, "    Bad md5 for [" + name + "]; try again / " + tryD, false);
                }
                else
                {
                    if (md5.Exists) md5.Delete();
                    good = System.IO.File.Exists(folder + "\\" + name);
                }
                // DoEvents keeps the window repainting between attempts.
                Application.DoEvents();
            }
        }

        // ------------------------------------------------------
        //
        // Wait for tenths of a second, the window staying live
        //
        public static void SLEEP(int tenths, bool busy)
        {
            // Waits tenths × 100 ms while pumping messages every 10 ms, so the window stays
            // responsive and other clicks can run inside this call. SLEEP(25, true) waits 2.5 s
            // with the wait cursor; SLEEP(9999, false) waits about 1000 s with the normal cursor,
            // and the endless stop loops repeat it.
            DateTime end = DateTime.Now.AddMilliseconds(tenths * 100);
            while (DateTime.Now < end)
            {
                // The cursor is set on every round so that it stays as requested for the whole
                // wait.
                Cursor.Current = busy ? Cursors.WaitCursor : Cursors.Default;
                Application.DoEvents();
                System.Threading.Thread.Sleep(10);
            }
        }

        /// <summary>
        /// Integer power by repeated multiplication, where n = 0 gives 1. It is used with x = 10 to
        /// weight digits; for example, Power(10, 3) = 1000. Results beyond the range of a long are
        /// not checked.
        /// </summary>
        public static long Power(int x, int n)
        {
            long p = 1;
            for (int i = 0; i < n; i++) p = p * x;
            return p;
        }

        // ------------------------------------------------------
        //
        // user32.dll
        //
        [System.Runtime.InteropServices.DllImport("user32.dll")]
        private static extern IntPtr GetSystemMenu(IntPtr hWnd, bool bRevert);
        [System.Runtime.InteropServices.DllImport("user32.dll")]
        private static extern int GetMenuItemCount(IntPtr hMenu);
        /// <summary>
        /// RemoveMenu removes a system-menu item; Run_Button_Click calls it by position for the
        /// last two items.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("user32.dll")]
        private static extern int RemoveMenu(IntPtr hMenu, int nPosition, int wFlags);
        [System.Runtime.InteropServices.DllImport("user32.dll")]
        private static extern int SetWindowPos(IntPtr hWnd, IntPtr hWndInsertAfter, int X, int Y, int cx, int cy, int uFlags);

        /// <summary>
        /// Puts the window in the topmost z-order band. HWND_TOPMOST is the insert-after value, and
        /// NOMOVE with NOSIZE makes SetWindowPos ignore the zero coordinates and size, so only the
        /// z-order changes.
        /// </summary>
        private static void GeneratorTopMost(IntPtr hWnd)
        {
            IntPtr HWND_TOPMOST = new IntPtr(-1);
            int SWP_NOSIZE = 0x0001, SWP_NOMOVE = 0x0002;
            SetWindowPos(hWnd, HWND_TOPMOST, 0, 0, 0, 0, SWP_NOMOVE | SWP_NOSIZE);
        }
    }
}

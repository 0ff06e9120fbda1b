/*
 * Each test prepares an installation with the setup stub, sometimes edits the copied config or the
 * registry files on disk, then starts the tool and judges it by the collected standard output,
 * where an uninstaller run shows up as a command line such as "unins000.exe /VERYSILENT". Start
 * collects the output of every process it launches, setup included, into one buffer. Tests with
 * windows find them by title and press keys until they close.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using Xunit;

namespace RDA.UninstallerPatchTool.Tests
{
    /// <summary>
    /// Runs the built tool as its users do, under Mono in a child process, each test against its
    /// own registry store and its own copy of the exe and its .config. Windows are answered with
    /// xdotool, so the tests run under Xvfb.
    /// </summary>
    public class ProgramTests : IDisposable
    {
        private const string Tool = "RDA.UninstallerPatchTool.exe";
        private const string Title = "RDA Uninstall";
        /// <summary>
        /// Resolved against the test assembly's folder, so it depends on how deep the build output
        /// sits.
        /// </summary>
        private static readonly string Stubs = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../../stubs"));
        /// <summary>
        /// Registry keys are laid out as directories under MONO_REGISTRY_PATH, so a test can move
        /// an entry by moving its directory.
        /// </summary>
        private static readonly string EntryPath = @"LocalMachine/software/microsoft/windows/currentversion/uninstall/{f8f9f1ac-5cb0-4dbb-87fa-1a6bc4ea02e5}_is1";
        private static readonly string EntryPath64bit = @"LocalMachine/software/wow6432node/microsoft/windows/currentversion/uninstall/{f8f9f1ac-5cb0-4dbb-87fa-1a6bc4ea02e5}_is1";

        /// <summary>
        /// xUnit creates a new instance for each test, so each test gets its own folder, removed
        /// again in Dispose.
        /// </summary>
        private readonly string dir = Path.Combine(Path.GetTempPath(), "rda-" + Guid.NewGuid().ToString("N"));
        private readonly StringBuilder output = new StringBuilder();

        public ProgramTests()
        {
            // HOME points here, and Mono keeps the CurrentUser registry under home/.mono/registry.
            Directory.CreateDirectory(Path.Combine(dir, "home"));
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, Tool), Path.Combine(dir, Tool));
            // The copy lets SetConfig and the tool's own saves change settings without touching
            // the build output.
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, Tool + ".config"), ConfigFile);
        }

        public void Dispose()
        {
            Directory.Delete(dir, true);
        }

        private string ConfigFile => Path.Combine(dir, Tool + ".config");

        private string UninstallerOutput => output.ToString().Trim();

        private Process Start(string file, string arguments)
        {
            // Redirecting output and setting environment variables both require UseShellExecute to
            // be false.
            ProcessStartInfo startInfo = new ProcessStartInfo(file, arguments) { UseShellExecute = false, RedirectStandardOutput = true };
            startInfo.EnvironmentVariables["HOME"] = Path.Combine(dir, "home");
            // The LocalMachine keys, such as EntryPath, live under this folder.
            startInfo.EnvironmentVariables["MONO_REGISTRY_PATH"] = Path.Combine(dir, "registry");
            startInfo.EnvironmentVariables["SystemDrive"] = "C:";
            Process process = Process.Start(startInfo);
            // The lock is needed because output lines arrive on other threads; the null Data sent
            // at end of stream adds an empty line that Trim removes.
            process.OutputDataReceived += (sender, e) => { lock (output) output.AppendLine(e.Data); };
            process.BeginOutputReadLine();
            return process;
        }

        private static void Exits(Process process)
        {
            // The timed wait does not wait for redirected output, so the untimed call that follows
            // lets the last lines reach the buffer.
            Assert.True(process.WaitForExit(60000), "the tool did not exit");
            process.WaitForExit();
            Assert.Equal(0, process.ExitCode);
        }

        private void Setup(string profile, string version = "1.0.13")
        {
            // The quotes keep the profile path together as one argument.
            Exits(Start(Path.Combine(Stubs, "setup"), "'" + profile + "' " + version));
        }

        private void SetConfig(string key, string value)
        {
            // Only the value of an existing key is replaced, for example value="" becomes
            // value="1234" for SmartID; a key missing from the file leaves it unchanged.
            File.WriteAllText(ConfigFile, Regex.Replace(File.ReadAllText(ConfigFile), "key=\"" + key + "\" value=\"[^\"]*\"", "key=\"" + key + "\" value=\"" + value + "\""));
        }

        private Process RunTool(string option = "")
        {
            return Start("mono", Path.Combine(dir, Tool) + " " + option);
        }

        private static string Xdotool(string arguments)
        {
            // timeout caps each call at 30 seconds; any failure, including a window that no longer
            // exists, gives null.
            Process process = Process.Start(new ProcessStartInfo("timeout", "30 xdotool " + arguments) { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true });
            string text = process.StandardOutput.ReadToEnd();
            process.WaitForExit();
            return process.ExitCode == 0 ? text.Trim() : null;
        }

        private static string WaitForWindow()
        {
            // --sync blocks until a window with the title appears; only the first match is used.
            string window = Xdotool("search --sync --name \"" + Title + "\"");
            Assert.NotNull(window);
            return window.Split('\n')[0];
        }

        /// <summary>
        /// Presses the key in the window until the window is gone.
        /// </summary>
        private static void Press(string window, string key)
        {
            // At most 30 tries, about 30 seconds; the sleep comes before each key so the window
            // can take input.
            for (int i = 0; i < 30 && Xdotool("getwindowname " + window) != null; i++)
            {
                Thread.Sleep(1000);
                Xdotool("key --window " + window + " " + key);
            }
        }

        [Fact]
        public void NotInstalledOrOtherVersion_DoesNotUninstall()
        {
            Exits(RunTool(Constants.OptionSilent));
            Setup(@"C:\Users\alice", "1.0.11");
            Exits(RunTool(Constants.OptionSilent));
            Assert.Equal("", UninstallerOutput);
        }

        [Fact]
        public void Silent_InstalledUnderWow6432Node_UninstallsVerySilently()
        {
            Setup(@"C:\Users\alice", "1.0.12");
            Directory.CreateDirectory(Path.GetDirectoryName(Path.Combine(dir, "registry", EntryPath64bit)));
            // The parent directories must exist before the entry can be moved under Wow6432Node.
            Directory.Move(Path.Combine(dir, "registry", EntryPath), Path.Combine(dir, "registry", EntryPath64bit));

            Exits(RunTool(Constants.OptionSilent));

            Assert.Equal("unins000.exe /VERYSILENT", UninstallerOutput);
            Assert.False(Directory.Exists(Path.Combine(dir, "registry", EntryPath64bit)));
        }

        [Fact]
        public void Silent_OnlyDesktopInPlace_Uninstalls()
        {
            Setup(@"D:\Users\alice");
            string folders = Path.Combine(dir, "home/.mono/registry/CurrentUser/software/microsoft/windows/currentversion/explorer/user shell folders/values.xml");
            // Only the Desktop value is moved back to C:, while the other folders stay on D:.
            File.WriteAllText(folders, File.ReadAllText(folders).Replace(@"D:\Users\alice\Desktop", @"C:\Users\alice\Desktop"));

            Exits(RunTool(Constants.OptionSilent));

            Assert.Equal("unins000.exe /VERYSILENT", UninstallerOutput);
        }

        [Fact]
        public void Silent_FoldersMoved_OpensRepairWindowOnlyOnce()
        {
            Setup(@"D:\Users\alice");
            Process tool = RunTool(Constants.OptionSilent);
            // Escape triggers the form's CancelButton, Close.
            Press(WaitForWindow(), "Escape");
            Exits(tool);
            Assert.Contains("key=\"PatchUninstall\" value=\"false\"", File.ReadAllText(ConfigFile));

            Exits(RunTool(Constants.OptionSilent));
            Assert.Equal("", UninstallerOutput);
        }

        [Theory]
        [InlineData("SmartID", "1234")]
        [InlineData("CacheActivityStatusControl", "TRUE")]
        public void Silent_SystemManagedByRDA_TakesRepairPath(string key, string value)
        {
            Setup(@"C:\Users\alice");
            SetConfig(key, value);
            // With PatchUninstall already false, no output shows that neither uninstall mode ran.
            SetConfig(Constants.PatchUninstallStr, "false");
            Exits(RunTool(Constants.OptionSilent));
            Assert.Equal("", UninstallerOutput);
        }

        [Fact]
        public void NoOption_FoldersInPlace_NoticeThenUninstallThenFinishNotice()
        {
            Setup(@"C:\Users\alice");
            Process tool = RunTool();
            string notice = WaitForWindow();
            Assert.Equal("", UninstallerOutput);
            // Return confirms the notice, which shares the window title, and starts the silent
            // uninstall.
            Press(notice, "Return");
            string finishNotice = WaitForWindow();
            Assert.Equal("unins000.exe /VERYSILENT", UninstallerOutput);
            Press(finishNotice, "Return");
            Exits(tool);
        }

        [Fact]
        public void NoOption_FoldersMoved_RepairWindowUninstallsWithItsInterface()
        {
            Setup(@"D:\Users\alice");
            Process tool = RunTool();
            // Return triggers the form's AcceptButton, Uninstall, which runs the uninstaller
            // without /VERYSILENT.
            Press(WaitForWindow(), "Return");
            Exits(tool);
            Assert.Equal("unins000.exe", UninstallerOutput);
        }
    }
}

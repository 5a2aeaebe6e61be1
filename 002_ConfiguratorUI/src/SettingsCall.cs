using System;
using System.Diagnostics;
using System.IO;
using System.Security.Principal;
using Microsoft.Win32;

namespace ConfiguratorUI
{
    /// <summary>
    /// The Windows configuration steps. Each runs inside Task.Run, touches no WPF and catches its
    /// own exceptions, which count as a failure. Success is -1 for Admin and 1 for the others.
    /// </summary>
    public static class SettingsCall
    {
        /// <summary>
        /// Adds the current user to the local Administrators group, whatever its name in this
        /// Windows language, and returns -1 when the user is a member afterwards.
        /// </summary>
        public static int Admin()
        {
            try
            {
                string group = new SecurityIdentifier(WellKnownSidType.BuiltinAdministratorsSid, null).Translate(typeof(NTAccount)).Value.Split('\\')[1];

                // The group names local users alone and domain users with their domain.
                string user = Environment.UserDomainName == Environment.MachineName ? Environment.UserName : Environment.UserDomainName + "\\" + Environment.UserName;

                // This fails when the user is already a member, so membership is read afterwards.
                RunCommand("net", $"localgroup \"{group}\" \"{user}\" /add");

                return RunCommand("cmd", $"/c net localgroup \"{group}\" | findstr /i /x /c:\"{user}\"") == 0 ? -1 : 0;
            }
            catch (Exception)
            {
                return 0;
            }
        }

        /// <summary>
        /// Searches for updates that are not installed through the Windows Update Agent. A
        /// ResultCode of 2 means the search completed.
        /// </summary>
        public static int Update()
        {
            try
            {
                dynamic session = Activator.CreateInstance(Type.GetTypeFromProgID("Microsoft.Update.Session"));
                dynamic result = session.CreateUpdateSearcher().Search("IsInstalled=0 and Type='Software'");

                return result.ResultCode == 2 ? 1 : 0;
            }
            catch (Exception)
            {
                return 0;
            }
        }

        /// <summary>
        /// Allows every program under the vendor's install folder, the parent of the plugin folder
        /// that NCneticNppSetup copies from, through Windows Firewall both ways.
        /// </summary>
        public static int Firewall()
        {
            try
            {
                string[] programs = Directory.GetFiles("C:\\Program Files (x86)\\Quatelio", "*.exe", SearchOption.AllDirectories);
                bool allAdded = programs.Length > 0;

                foreach (string program in programs)
                {
                    foreach (string direction in new[] { "in", "out" })
                    {
                        allAdded &= RunCommand("netsh", $"advfirewall firewall add rule name=\"{Path.GetFileNameWithoutExtension(program)}\" dir={direction} action=allow program=\"{program}\" enable=yes") == 0;
                    }
                }

                return allAdded ? 1 : 0;
            }
            catch (Exception)
            {
                return 0;
            }
        }

        /// <summary>
        /// Activates the High performance scheme (SCHEME_MIN) and never lets the PC sleep,
        /// hibernate or turn off its disks or monitor while on AC power.
        /// </summary>
        public static int Power()
        {
            try
            {
                bool allSet = RunCommand("powercfg", "/setactive SCHEME_MIN") == 0;

                foreach (string timeout in new[] { "standby", "hibernate", "disk", "monitor" })
                {
                    allSet &= RunCommand("powercfg", $"/change {timeout}-timeout-ac 0") == 0;
                }

                return allSet ? 1 : 0;
            }
            catch (Exception)
            {
                return 0;
            }
        }

        /// <summary>
        /// G code needs '.' as the decimal symbol and ',' as the list separator. The clock is then
        /// synchronized with its time server.
        /// </summary>
        public static int TimeAndRegion()
        {
            try
            {
                using (RegistryKey international = Registry.CurrentUser.OpenSubKey("Control Panel\\International", true))
                {
                    international.SetValue("sDecimal", ".");
                    international.SetValue("sList", ",");
                }

                return RunCommand("w32tm", "/resync") == 0 ? 1 : 0;
            }
            catch (Exception)
            {
                return 0;
            }
        }

        /// <summary>
        /// Looks for notepad++.exe in the two folders that NCneticNppSetup checks.
        /// </summary>
        public static int Notepad()
        {
            try
            {
                return File.Exists("C:\\Program Files\\Notepad++\\notepad++.exe") || File.Exists("C:\\Program Files (x86)\\Notepad++\\notepad++.exe") ? 1 : 0;
            }
            catch (Exception)
            {
                return 0;
            }
        }

        /// <summary>
        /// Opens the ten G code file extensions with Notepad++ for the current user.
        /// </summary>
        public static int Extension()
        {
            try
            {
                foreach (string extension in new[] { "nc", "cnc", "tap", "ngc", "gcode", "gc", "g", "mpf", "eia", "iso" })
                {
                    using (RegistryKey key = Registry.CurrentUser.CreateSubKey("Software\\Classes\\." + extension))
                    {
                        key.SetValue("", "Notepad++_file");
                    }
                }

                return 1;
            }
            catch (Exception)
            {
                return 0;
            }
        }

        /// <summary>
        /// Lets administrators run the CNC programs without a consent prompt.
        /// </summary>
        public static int UACSettings()
        {
            try
            {
                using (RegistryKey key = Registry.LocalMachine.OpenSubKey("SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Policies\\System", true))
                {
                    key.SetValue("ConsentPromptBehaviorAdmin", 0, RegistryValueKind.DWord);
                }

                return 1;
            }
            catch (Exception)
            {
                return 0;
            }
        }

        /// <summary>
        /// Runs a command without a window, waits for it and returns its exit code.
        /// </summary>
        private static int RunCommand(string fileName, string arguments)
        {
            using (Process process = Process.Start(new ProcessStartInfo(fileName, arguments) { UseShellExecute = false, CreateNoWindow = true }))
            {
                process.WaitForExit();
                return process.ExitCode;
            }
        }
    }
}

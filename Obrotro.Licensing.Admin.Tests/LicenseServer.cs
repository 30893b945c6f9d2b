/*
 * Gives each test a private copy of the sample data under stubs/wslnativeclient/sample in a new
 * temp folder and runs pwsh scripts that import the built module, with that folder passed in
 * OBROTRO_LICENSING_DATA. Each Run starts a separate pwsh process, so only what is written to the
 * data folder carries from one call to the next, never pwsh variables. Tests create an instance in
 * a using block so Dispose deletes the copy.
 */
using System;
using System.Diagnostics;
using System.IO;

namespace Obrotro.Licensing.Admin.Tests
{
    /// <summary>
    /// A copy of the stand-in license server's sample data, and pwsh runs that import the built module against it
    /// </summary>
    public sealed class LicenseServer : IDisposable
    {
        public const string Address = "localhost:8082";

        /// <summary>
        /// Found once by walking up from the test binaries to the folder holding
        /// Obrotro.Licensing.Admin.csproj.
        /// </summary>
        private static readonly string Root = FindRoot();

        /// <summary>
        /// A new GUID in the name keeps tests that run in parallel from sharing a folder.
        /// </summary>
        public string DataFolder { get; } = Path.Combine(Path.GetTempPath(), "obrotro-licensing-" + Guid.NewGuid().ToString("N"));

        public LicenseServer()
        {
            CopyFolder(Path.Combine(Root, "stubs", "wslnativeclient", "sample"), DataFolder);
        }

        /// <summary>Runs a script after Import-Module in a new pwsh and returns its output, trimmed</summary>
        public string Run(string script)
        {
            // The name of the test binaries' parent folder is taken as the build configuration: a
            // base directory ending in Debug/net10.0 gives Debug, so the module is loaded from
            // bin/Debug/net10.0 under the project root.
            string configuration = new DirectoryInfo(Path.TrimEndingDirectorySeparator(AppContext.BaseDirectory)).Parent.Name;
            string module = Path.Combine(Root, "bin", configuration, "net10.0", "Obrotro.Licensing.Admin.dll");
            var start = new ProcessStartInfo(Pwsh())
            {
                RedirectStandardOutput = true,
                RedirectStandardError = true,
            };
            // ArgumentList passes each argument without shell quoting; $ErrorActionPreference =
            // 'Stop' makes cmdlet errors terminating, so they reach the catch in Error or end pwsh
            // with a non-zero exit code.
            foreach (string argument in new[] { "-NoProfile", "-NonInteractive", "-Command", "$ErrorActionPreference = 'Stop'; Import-Module '" + module + "'; " + script })
            {
                start.ArgumentList.Add(argument);
            }
            // Points this pwsh process at this instance's copy of the data.
            start.Environment["OBROTRO_LICENSING_DATA"] = DataFolder;
            // No color codes and a C locale keep the output plain and free of culture-dependent
            // formatting.
            start.Environment["NO_COLOR"] = "1";
            start.Environment["LANG"] = start.Environment["LC_ALL"] = "C.UTF-8";
            using (var process = Process.Start(start))
            {
                // Standard error is read asynchronously while standard output is read to its end,
                // so neither pipe can fill up and stall the process.
                var error = process.StandardError.ReadToEndAsync();
                string output = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                if (process.ExitCode != 0)
                {
                    // Both streams go into the message so a failing script shows its pwsh error.
                    throw new InvalidOperationException("pwsh failed: " + output + error.Result);
                }
                // Trim drops the trailing newline, so a single value compares as a plain string.
                return output.Trim();
            }
        }

        /// <summary>Runs a script and returns its output lines</summary>
        public string[] RunLines(string script)
        {
            // Carriage returns are removed first so Windows line endings split the same way; empty
            // output gives one empty string, not an empty array.
            return Run(script).Replace("\r", string.Empty).Split('\n');
        }

        /// <summary>Runs a command that must fail and returns the status it failed with</summary>
        public string Error(string command)
        {
            // Out-Null discards normal output so only the exception message is printed; a command
            // that succeeds prints 'no error', which fails the caller's comparison.
            return Run("try { " + command + " | Out-Null; 'no error' } catch { $_.Exception.Message }");
        }

        public string Data(string file)
        {
            // file is relative to the data folder, for example licenses/incoming.lic.
            return File.ReadAllText(Path.Combine(DataFolder, file));
        }

        public void SetData(string file, string content)
        {
            File.WriteAllText(Path.Combine(DataFolder, file), content);
        }

        public void Dispose()
        {
            // Deletes the copy with everything written into it during the test.
            Directory.Delete(DataFolder, true);
        }

        private static string Pwsh()
        {
            string tool = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".dotnet", "tools", "pwsh");
            // A PWSH environment variable wins, then a pwsh installed as a .NET global tool in the
            // user's profile, then whatever pwsh the PATH finds.
            return Environment.GetEnvironmentVariable("PWSH") ?? (File.Exists(tool) ? tool : "pwsh");
        }

        private static string FindRoot()
        {
            var folder = new DirectoryInfo(AppContext.BaseDirectory);
            while (!File.Exists(Path.Combine(folder.FullName, "Obrotro.Licensing.Admin.csproj")))
            {
                folder = folder.Parent;
            }
            return folder.FullName;
        }

        private static void CopyFolder(string from, string to)
        {
            Directory.CreateDirectory(to);
            foreach (string file in Directory.GetFiles(from))
            {
                // Files are copied first, then each subfolder recursively into a folder of the
                // same name.
                File.Copy(file, Path.Combine(to, Path.GetFileName(file)));
            }
            foreach (string folder in Directory.GetDirectories(from))
            {
                CopyFolder(folder, Path.Combine(to, Path.GetFileName(folder)));
            }
        }
    }
}

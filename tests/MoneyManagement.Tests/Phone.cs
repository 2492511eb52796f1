using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace MoneyManagement.Tests
{
    /// <summary>
    /// Starts the app through the phone stand-in host, on a new data folder, feeds it commands and
    /// returns the screens it printed: the start first, then one a command.
    /// </summary>
    static class Phone
    {
        public static List<string> Run(params string[] commands)
        {
            return RunIn(null, commands);
        }

        /// <summary>The same, with the phone set to a culture such as de-DE.</summary>
        public static List<string> RunIn(string culture, params string[] commands)
        {
            string data = Path.Combine(Path.GetTempPath(), "MoneyManagement.Tests", Guid.NewGuid().ToString("N"));
            var start = new ProcessStartInfo("dotnet", "\"" + typeof(PhoneHost.Program).Assembly.Location + "\"")
            {
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
            };
            start.Environment["XDG_DATA_HOME"] = data;
            if (culture != null)
                start.Environment["LC_ALL"] = culture.Replace('-', '_') + ".UTF-8";
            using (Process host = Process.Start(start))
            {
                host.StandardInput.Write(string.Join("\n", commands) + "\n");
                host.StandardInput.Close();
                var error = host.StandardError.ReadToEndAsync();
                string output = host.StandardOutput.ReadToEnd();
                host.WaitForExit();
                Assert.True(host.ExitCode == 0, output + error.Result);
                Directory.Delete(data, true);
                List<string> screens = ("\n" + output.TrimEnd('\n')).Split("\n== ").Skip(1).ToList();
                Assert.Equal(commands.Length + 1, screens.Count);
                return screens;
            }
        }
    }
}

using System;
using System.Diagnostics;
using System.IO;

namespace Tests
{
    /// <summary>Runs the app once on the phone stand-in with the given touch-screen lines.</summary>
    static class Phone
    {
        /// <summary>Answers the first start's two prompts: run under the lock screen, and the warning.</summary>
        public const string FirstStart = "ok; ok; ";

        public static string NewData()
        {
            return Directory.CreateTempSubdirectory("phone-data-").FullName;
        }

        /// <summary>
        /// The phone's output. Without a news server the requests go to a closed local port.
        /// </summary>
        public static string Run(string data, string input, string page = null, string proxy = "http://127.0.0.1:1")
        {
            var start = new ProcessStartInfo("dotnet")
            {
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
                WorkingDirectory = AppContext.BaseDirectory,
            };
            start.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "Launcher.dll"));
            if (page != null) start.ArgumentList.Add(page);
            start.Environment["PHONE_DATA"] = data;
            start.Environment["ALSOFT_DRIVERS"] = "null";
            start.Environment["http_proxy"] = proxy;
            using (var process = Process.Start(start))
            {
                process.ErrorDataReceived += (s, e) => { };
                process.BeginErrorReadLine();
                process.StandardInput.Write(input.Replace("; ", "\n") + "\n");
                process.StandardInput.Close();
                var output = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                return output;
            }
        }

        /// <summary>The line of a `show` that names the element, from the last `show`.</summary>
        public static string Shown(string output, string name)
        {
            var screen = output.Substring(output.LastIndexOf("> show", StringComparison.Ordinal));
            foreach (var line in screen.Split('\n'))
                if (line.TrimStart().StartsWith(name + ":")) return line.Trim();
            return null;
        }
    }
}

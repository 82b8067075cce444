using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;

namespace torneTec.Tests.CmdLoaderVeos
{
    /// <summary>
    /// Starts the programs (CmdLoader, the VEOS kernel stand-in) with mono, as a user would,
    /// in their own home folder (settings, recent hardware, logs) and kernel port.
    /// </summary>
    public sealed class CmdLoaderRun : IDisposable
    {
        private static int nextPort = 21600 + Process.GetCurrentProcess().Id % 300;
        private Process kernel;

        public CmdLoaderRun()
        {
            Home = Path.Combine(Path.GetTempPath(), "p2-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Home);
            Port = nextPort++;
        }

        public string Home { get; private set; }

        public int Port { get; private set; }

        /// <summary>The product log of the programs (every message).</summary>
        public string ProductLog => string.Join("\n", Directory.GetFiles(Path.Combine(Home, "data", "torneTec", "Logs")).Select(File.ReadAllText));

        /// <summary>The result of a run on another thread.</summary>
        public (int ExitCode, string Output, string StandardOutput) Result { get; set; }

        private Dictionary<string, string> Environment => new Dictionary<string, string>
        {
            ["HOME"] = Home,
            ["XDG_DATA_HOME"] = Path.Combine(Home, "data"),
            ["XDG_CONFIG_HOME"] = Path.Combine(Home, "config"),
            ["VEOS_KERNEL_PORT"] = Port.ToString(),
            ["MONO_IOMAP"] = "all",
        };

        private ProcessStartInfo StartInfo(string program, string arguments)
        {
            var start = new ProcessStartInfo("mono", "\"" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, program) + "\" " + arguments) { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true, WorkingDirectory = Home };
            foreach (var variable in Environment)
                start.EnvironmentVariables[variable.Key] = variable.Value;
            return start;
        }

        /// <summary>Runs the program to its end: its exit code, its console output (standard output, then error) and its standard output alone.</summary>
        public (int ExitCode, string Output, string StandardOutput) Run(string program, string arguments)
        {
            using (var process = Process.Start(StartInfo(program, arguments)))
            {
                var error = process.StandardError.ReadToEndAsync();
                string output = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                return (process.ExitCode, output + error.Result, output);
            }
        }

        public (int ExitCode, string Output, string StandardOutput) CmdLoader(string arguments) => Run("CmdLoader.exe", arguments);

        /// <summary>The kernel's simulation state (a client's HELLO).</summary>
        public string KernelState()
        {
            using (var client = new System.Net.Sockets.TcpClient("127.0.0.1", Port))
            using (var stream = client.GetStream())
            {
                var writer = new StreamWriter(stream) { AutoFlush = true, NewLine = "\n" };
                var reader = new StreamReader(stream);
                writer.WriteLine("HELLO");
                string line;
                while ((line = reader.ReadLine()) != null && !line.StartsWith("R "))
                {
                }
                return line?.Split(' ')[2];
            }
        }

        /// <summary>Starts the VEOS kernel stand-in and waits until it listens.</summary>
        public void StartKernel()
        {
            kernel = Process.Start(StartInfo("VeosKernel.exe", string.Empty));
            kernel.StandardOutput.ReadLine();
        }

        public void EndKernel()
        {
            if (kernel != null && !kernel.HasExited)
            {
                kernel.Kill();
                kernel.WaitForExit();
            }
        }

        /// <summary>Writes an .osa file into the home folder; message: an error message at 1 s.</summary>
        public string WriteOsa(string name, bool withErrorMessage = false)
        {
            string path = Path.Combine(Home, name + ".osa");
            File.WriteAllText(path, "<OfflineSimulationApplication Name=\"" + name + "\" BuildTime=\"2026-01-02T10:00:00\">"
                + "<ApplicationProcess Name=\"Ctrl\" Type=\"Controller\" ApplicationId=\"1\" Description=\"controller\" Author=\"dev\" BuildTime=\"2026-01-02T10:00:00\"/>"
                + "<ApplicationProcess Name=\"Plant\" Type=\"Environment\" ApplicationId=\"2\" Description=\"plant model\" Author=\"dev\" BuildTime=\"2026-01-02T10:00:00\"/>"
                + (withErrorMessage ? "<Message Severity=\"Error\" Time=\"1\">Overflow in the controller</Message>" : string.Empty)
                + "</OfflineSimulationApplication>");
            return path;
        }

        public void Dispose()
        {
            EndKernel();
            try { Directory.Delete(Home, true); } catch (IOException) { }
        }
    }
}

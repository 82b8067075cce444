// Stand-in for the VEOS simulation kernel, the separate simulator process that VEOS platforms
// reach by IP. It listens on 127.0.0.1 (port VEOS_KERNEL_PORT, else 21080) and keeps one
// simulation for all its clients until it ends. It loads an .osa file (see the README): the
// simulation time follows the clock times the acceleration factor while running, stops at the stop
// time, pauses at the break-at time; a step adds the single-step time; each <Message> of the .osa
// is sent to the clients when the simulation time reaches it.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Xml.Linq;

namespace VeosKernel
{
    public static class Kernel
    {
        private static readonly object sync = new object();
        private static readonly List<StreamWriter> clients = new List<StreamWriter>();
        private static XElement application;
        private static string state = "Unloaded";
        private static double simulationTime;
        // RealTimeAccelerationFactor, SingleStepTime, StopTime, PauseTime
        private static readonly double[] settings = { 1, 0.001, 0, 0 };
        private static readonly string[] settingNames = { "RealTimeAccelerationFactor", "SingleStepTime", "StopTime", "PauseTime" };
        private static List<XElement> pendingMessages = new List<XElement>();

        public static int Main(string[] args)
        {
            int port;
            if (!int.TryParse(Environment.GetEnvironmentVariable("VEOS_KERNEL_PORT"), out port))
                port = 21080;
            var listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            Console.WriteLine("VEOS kernel listening on 127.0.0.1:" + port);
            new Thread(Clock) { IsBackground = true }.Start();
            while (true)
            {
                var client = listener.AcceptTcpClient();
                new Thread(() => Serve(client)) { IsBackground = true }.Start();
            }
        }

        private static void Serve(TcpClient client)
        {
            var stream = client.GetStream();
            var writer = new StreamWriter(stream, new UTF8Encoding(false)) { AutoFlush = true, NewLine = "\n" };
            var reader = new StreamReader(stream, Encoding.UTF8);
            lock (sync) clients.Add(writer);
            try
            {
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    var parts = line.Split(' ');
                    lock (sync)
                    {
                        string reply;
                        try { reply = "R OK " + Execute(parts); }
                        catch (InvalidOperationException ex) { reply = "R ERR " + Encode(ex.Message); }
                        writer.WriteLine(reply);
                    }
                }
            }
            catch (IOException) { }
            lock (sync) clients.Remove(writer);
            client.Close();
        }

        private static string Execute(string[] command)
        {
            switch (command[0])
            {
                case "HELLO":
                    return state + " " + (application == null ? "-" : Encode(application.ToString(SaveOptions.DisableFormatting))) + " " + string.Join(" ", settings.Select(s => s.ToString("R", CultureInfo.InvariantCulture)));
                case "INIT":
                    var path = Decode(command[1]);
                    XElement osa;
                    try { osa = XElement.Load(path); }
                    catch (Exception ex) { throw new InvalidOperationException("The file '" + path + "' is no offline simulation application: " + ex.Message); }
                    if (osa.Name != "OfflineSimulationApplication" || osa.Attribute("Name") == null || !osa.Elements("ApplicationProcess").Any()
                        || osa.Elements("ApplicationProcess").Any(p => !new[] { "Controller", "Environment", "VEcu" }.Contains((string)p.Attribute("Type"))))
                        throw new InvalidOperationException("The file '" + path + "' is no offline simulation application.");
                    if (state != "Unloaded")
                        throw new InvalidOperationException("An application is loaded already: unload it first.");
                    osa.SetAttributeValue("Path", path);
                    application = osa;
                    state = "initialized";
                    Broadcast("INIT " + Encode(osa.ToString(SaveOptions.DisableFormatting)));
                    return Encode(osa.ToString(SaveOptions.DisableFormatting));
                case "LOAD":
                    Require("initialized");
                    SetState("Stopped", "Stop");
                    return "";
                case "START":
                    Require("Stopped", "Paused");
                    if (state == "Stopped")
                        Reset();
                    SetState("Running", state == "Paused" ? "Continue" : "Start");
                    return "";
                case "STOP":
                    Require("Running", "Paused", "Stopped");
                    SetState("Stopped", "Stop");
                    return "";
                case "PAUSE":
                    Require("Running");
                    SetState("Paused", "Pause");
                    return "";
                case "STEP":
                    Require("Stopped", "Paused");
                    if (state == "Stopped")
                        Reset();
                    Advance(settings[1]);
                    if (state == "Stopped")
                        SetState("Paused", "Pause");
                    return "";
                case "UNLOAD":
                    if (application == null)
                        throw new InvalidOperationException("No application is loaded.");
                    application = null;
                    SetState("Unloaded", "Unload");
                    return "";
                case "SET":
                    var index = Array.IndexOf(settingNames, command[1]);
                    double value;
                    if (index < 0 || !double.TryParse(command[2], NumberStyles.Float, CultureInfo.InvariantCulture, out value) || value < 0 || (index < 2 && value == 0))
                        throw new InvalidOperationException("Invalid simulation setting: " + string.Join(" ", command.Skip(1)));
                    settings[index] = value;
                    Broadcast("SETTING " + command[1] + " " + command[2]);
                    return "";
                case "TIME":
                    return simulationTime.ToString("R", CultureInfo.InvariantCulture);
                default:
                    throw new InvalidOperationException("Unknown command " + command[0]);
            }
        }

        private static void Require(params string[] states)
        {
            if (!states.Contains(state))
                throw new InvalidOperationException("The simulation is " + state + "; this needs it " + string.Join(" or ", states) + ".");
        }

        private static void Reset()
        {
            simulationTime = 0;
            pendingMessages = application.Elements("Message").OrderBy(m => (double?)m.Attribute("Time") ?? 0).ToList();
        }

        private static void SetState(string newState, string transition)
        {
            state = newState;
            Broadcast("STATE " + newState + " " + transition);
        }

        /// <summary>Adds to the simulation time, sends the messages it reaches, stops at the stop time and pauses at the break-at time.</summary>
        private static void Advance(double seconds)
        {
            var before = simulationTime;
            simulationTime += seconds;
            if (settings[2] > 0 && simulationTime >= settings[2])
                simulationTime = settings[2];
            foreach (var message in pendingMessages.Where(m => ((double?)m.Attribute("Time") ?? 0) <= simulationTime).ToList())
            {
                pendingMessages.Remove(message);
                Broadcast("MSG " + ((string)message.Attribute("Severity") ?? "Information") + " " + Encode(message.Value));
            }
            if (settings[2] > 0 && simulationTime >= settings[2])
                SetState("Stopped", "Stop");
            else if (settings[3] > before && simulationTime >= settings[3] && state == "Running")
                SetState("Paused", "Pause");
        }

        private static void Clock()
        {
            var last = DateTime.UtcNow;
            while (true)
            {
                Thread.Sleep(20);
                var now = DateTime.UtcNow;
                lock (sync)
                {
                    if (state == "Running")
                        Advance((now - last).TotalSeconds * settings[0]);
                }
                last = now;
            }
        }

        private static void Broadcast(string line)
        {
            foreach (var client in clients.ToList())
            {
                try { client.WriteLine(line); }
                catch (IOException) { clients.Remove(client); }
            }
        }

        private static string Encode(string text) { return Convert.ToBase64String(Encoding.UTF8.GetBytes(text)); }
        private static string Decode(string text) { return Encoding.UTF8.GetString(Convert.FromBase64String(text)); }
    }
}

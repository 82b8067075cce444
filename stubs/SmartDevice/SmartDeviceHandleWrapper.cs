// Stand-in: the native handle of a smart device's message channel that 012's SmartMessageAdaptor holds per
// subscribed platform. It reads the device's messages from the smart-device stand-in (SmartDevices).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using torneTec.InterfaceDefinitions.PlatformManagement;
using torneTec.Simulation;

namespace torneTec.PlatformManagement.MessageHandling
{
    public class SmartDeviceHandleWrapper : IDisposable
    {
        private static readonly List<SmartDeviceHandleWrapper> s_Open = new List<SmartDeviceHandleWrapper>();

        private bool m_Unplugged;

        /// <summary>The serial of the device, which its messages carry.</summary>
        public string Serial { get; private set; }

        /// <summary>Opens the channel of the device at the address (its bytes in the order of the address).</summary>
        public void Initialize(int ipAddress)
        {
            var address = new IPAddress((uint)ipAddress);
            var unit = SmartDevices.FindUnit(SimulatedHardware.Read(), address);
            if (unit == null)
            {
                throw new SubscribedFailedException("No device answers at " + address + ".");
            }
            Serial = (string)unit.Attribute("Serial") ?? address.ToString();
            lock (s_Open)
            {
                s_Open.Add(this);
            }
        }

        /// <summary>
        /// The new messages of all open devices, each with its device's serial; a device that has gone
        /// away sends one error message that it was unplugged.
        /// </summary>
        public static IEnumerable<KeyValuePair<EncodedPlatformMessage, string>> CollectPlatformMessages()
        {
            SmartDeviceHandleWrapper[] open;
            lock (s_Open)
            {
                open = s_Open.ToArray();
            }
            var result = SmartDevices.TakeMessages(open.Select(w => w.Serial)).Select(m => new KeyValuePair<EncodedPlatformMessage, string>(new EncodedPlatformMessage
            {
                ErrorClass = ErrorClass((string)m.Key.Attribute("Severity")),
                DisplayMode = MessageDisplayMode.ShowAndStore,
                MessageText = m.Key.Value,
                MainModuleNumber = 6,
                SubModuleNumber = 1849,
                MessageId = 100,
                ParameterList = new List<object> { m.Key.Value },
            }, m.Value)).ToList();
            var present = SmartDevices.Units(SimulatedHardware.Read()).Select(u => (string)u.Attribute("Serial")).ToList();
            foreach (var gone in open.Where(w => !w.m_Unplugged && !present.Contains(w.Serial)))
            {
                gone.m_Unplugged = true;
                result.Add(new KeyValuePair<EncodedPlatformMessage, string>(new EncodedPlatformMessage
                {
                    ErrorClass = MessageErrorClass.Error,
                    DisplayMode = MessageDisplayMode.ShowAndStore,
                    MessageText = "The device " + gone.Serial + " has been unplugged.",
                    MainModuleNumber = 6,
                    SubModuleNumber = 1849,
                    MessageId = 100,
                    ParameterList = new List<object> { "The device " + gone.Serial + " has been unplugged." },
                }, gone.Serial));
            }
            return result;
        }

        private static MessageErrorClass ErrorClass(string severity)
        {
            return Enum.TryParse(severity, true, out MessageErrorClass errorClass) ? errorClass
                : string.Equals(severity, "Info", StringComparison.OrdinalIgnoreCase) ? MessageErrorClass.Informational : MessageErrorClass.Error;
        }

        public void Dispose()
        {
            lock (s_Open)
            {
                s_Open.Remove(this);
            }
        }
    }
}

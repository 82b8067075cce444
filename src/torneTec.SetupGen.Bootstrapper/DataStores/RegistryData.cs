using Microsoft.Win32;

namespace torneTec.SetupGen.Bootstrapper.DataStores
{
    /// <summary>
    /// A registry value with its kind, as an ARP entry writes it.
    /// </summary>
    public class RegistryData
    {
        public RegistryData(RegistryValueKind kind, object value)
        {
            Kind = kind;
            Value = value;
        }

        public RegistryValueKind Kind { get; private set; }

        public object Value { get; private set; }
    }
}

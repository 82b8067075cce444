namespace torneTec.SetupGen.Helpers.Arp
{
    public class ArpEntry { }
    public class ArpMainEntry { }
}

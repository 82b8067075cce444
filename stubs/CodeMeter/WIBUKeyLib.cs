// Stand-in for the COM interop of the legacy WibuKey runtime (Interop.WIBUKeyLib), a licence
// server that can't be had here. No subsystem and no WibuKey box is attached: every cursor stands
// at its end, and remote programming, which needs a box, is refused.
using System.Runtime.InteropServices;

namespace Interop.WIBUKeyLib
{
    public class Wibukey
    {
        public Wibukey()
        {
            UsedSubsystem = new Cursor();
            UsedBoxEntry = new BoxEntry();
            UsedWibuBox = new WibuBox();
            UsedRemoteProgramming = new RemoteProgramming(this);
        }

        public bool WkBoxSimUsed { get; set; }

        public int FirmCode { get; set; }

        public Cursor UsedSubsystem { get; }

        public BoxEntry UsedBoxEntry { get; }

        public WibuBox UsedWibuBox { get; }

        public RemoteProgramming UsedRemoteProgramming { get; }

        public int LastErrorCode { get; internal set; }

        public string LastErrorText { get; internal set; } = string.Empty;
    }

    /// <summary>A cursor over an empty list: it always stands at its end.</summary>
    public class Cursor
    {
        public int MoveType { get; set; }

        public bool EOF => true;

        public void MoveFirst()
        {
        }

        public void MoveNext()
        {
        }
    }

    public class WibuBox : Cursor
    {
        public string SerialText => string.Empty;
    }

    public class BoxEntry : Cursor
    {
        public int FirmCode => 0;

        public int UserCode => 0;
    }

    public class RemoteProgramming
    {
        private readonly Wibukey owner;

        internal RemoteProgramming(Wibukey owner)
        {
            this.owner = owner;
        }

        public string ModifiedContextData => string.Empty;

        public string ModifyUpdateData { get; set; }

        public void AttachToWibuBox(int index)
        {
            Refuse();
        }

        public void Modify()
        {
            Refuse();
        }

        public void Detach()
        {
        }

        public void Destroy()
        {
        }

        private void Refuse()
        {
            owner.LastErrorCode = 5;
            owner.LastErrorText = "No WibuKey box found.";
            throw new COMException(owner.LastErrorText, unchecked((int)0x80040005));
        }
    }
}

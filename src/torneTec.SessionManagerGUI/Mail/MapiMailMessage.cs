using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using torneTec.SessionManagerGUI.Logging;

namespace torneTec.SessionManagerGUI.Mail
{
  /// <summary>
  /// A mail that the user's mail program (Simple MAPI, mapi32.dll) opens for sending. Where no MAPI is installed
  /// (or under Mono), ShowDialog logs the failure and returns false.
  /// </summary>
  internal class MapiMailMessage
  {
    private const int MapiDialog = 0x8;
    private const int MapiTo = 1;

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    private class MapiMessage
    {
      public int Reserved;
      public string Subject;
      public string NoteText;
      public string MessageType;
      public string DateReceived;
      public string ConversationID;
      public int Flags;
      public IntPtr Originator;
      public int RecipCount;
      public IntPtr Recips;
      public int FileCount;
      public IntPtr Files;
    }

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    private struct MapiRecipDesc
    {
      public int Reserved;
      public int RecipClass;
      public string Name;
      public string Address;
      public int EIDSize;
      public IntPtr EntryID;
    }

    [DllImport("MAPI32.DLL", CharSet = CharSet.Ansi)]
    private static extern int MAPISendMail(IntPtr session, IntPtr hwnd, MapiMessage message, int flags, int reserved);

    public List<string> Recipients { get; } = new List<string>();

    public string Subject { get; set; }

    public string Body { get; set; }

    public bool ShowDialog()
    {
      int size = Marshal.SizeOf(typeof(MapiRecipDesc));
      // At least one element is allocated, so the block is never zero-sized; with no recipients
      // RecipCount is 0 and the block stays unused.
      IntPtr recipients = Marshal.AllocHGlobal(size * Math.Max(1, this.Recipients.Count));
      try
      {
        foreach (var item in this.Recipients.Select((address, index) => new { address, index }))
        {
          // The memory is fresh, so there is no old structure to release (false). An address "a@b"
          // is sent as "SMTP:a@b".
          Marshal.StructureToPtr(new MapiRecipDesc { RecipClass = MapiTo, Name = item.address, Address = "SMTP:" + item.address }, recipients + item.index * size, false);
        }
        MapiMessage message = new MapiMessage { Subject = this.Subject, NoteText = this.Body, RecipCount = this.Recipients.Count, Recips = recipients };
        // MapiDialog lets the mail program show its compose window; the session and parent window
        // are left zero.
        int error = MAPISendMail(IntPtr.Zero, IntPtr.Zero, message, MapiDialog, 0);
        if (error != 0)
        {
          TraceLogger.LogError("The mail could not be handed to the mail program: MAPI error " + error + ".");
        }
        return error == 0;
      }
      catch (Exception exc)
      {
        // A missing mapi32.dll shows up as an exception from the call and ends here.
        TraceLogger.LogExceptionAsError("No mail program (MAPI) is available.", exc);
        return false;
      }
      finally
      {
        Marshal.FreeHGlobal(recipients);
      }
    }
  }
}

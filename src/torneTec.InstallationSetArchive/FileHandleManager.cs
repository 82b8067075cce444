/*
 * Reads and writes a text file encrypted with DES, keeping the key and IV as pinned strings only
 * for the span of each operation. Callers obtain an instance through FactorHandle and use the
 * IFileHandleManager methods; each call runs InitKey, builds the DES transform from the pinned
 * strings, then ClearKey zeroes and frees them. Dispose runs ClearKey again, which frees any
 * handles still allocated when an exception skipped the clearing inside a call.
 */
namespace torneTec.InstallationSetArchive
{
  using System;
  using System.Diagnostics;
  using System.IO;
  using System.Runtime.InteropServices;
  using System.Security.Cryptography;
  using System.Text;

  [DebuggerStepThrough]
  internal class FileHandleManager : IFileHandleManager, IDisposable
  {
    /// <summary>
    /// Handle of the pinned key string, stored with GCHandle.ToIntPtr; IntPtr.Zero means nothing is
    /// allocated.
    /// </summary>
    private IntPtr pKe;

    private IntPtr pIv;

    [DllImport("KERNEL32.DLL", EntryPoint = "RtlZeroMemory")]
    [DebuggerHidden]
    private static extern bool ZeroMemory(IntPtr destination, int length);

    /// <summary>
    /// Clears the memory through kernel32; where it does not load (Mono on Linux), in managed code.
    /// </summary>
    [DebuggerHidden]
    private static bool ClearMemory(IntPtr destination, int length)
    {
      try
      {
        return ZeroMemory(destination, length);
      }
      catch (Exception e) when (e is DllNotFoundException || e is EntryPointNotFoundException)
      {
        // The fallback overwrites the region with a fresh zero-filled array of the same length.
        Marshal.Copy(new byte[length], 0, destination, length);
        return true;
      }
    }

    [DebuggerHidden]
    internal static IFileHandleManager FactorHandle()
    {
      return new FileHandleManager();
    }

    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="FileHandleManager" /> class.
    /// </summary>
    [DebuggerHidden]
    private FileHandleManager()
    {
    }

    #endregion Constructors

    #region Methods

    [DebuggerHidden]
    string IFileHandleManager.PerformFromFile(string val1)
    {
      return this.PerformFrom(val1);
    }

    [DebuggerHidden]
    bool IFileHandleManager.PerformToFile(string val1, string val2)
    {
      return this.PerformTo(val1, val2);
    }

    [DebuggerHidden]
    void IDisposable.Dispose()
    {
      this.ClearKey();
    }

    /// <summary>
    /// Init the key and iv
    /// </summary>
    [DebuggerHidden]
    private void InitKey()
    {
      byte[] bblock = Encoding.Unicode.GetBytes("<DESKEY>");
      string sKey = Encoding.Unicode.GetString(bblock);
      bblock = Encoding.Unicode.GetBytes("<DES_IV>");
      string sIv = Encoding.Unicode.GetString(bblock);

      // Pinning keeps the string at a fixed address so ClearMemory can later overwrite it through
      // AddrOfPinnedObject; every call allocates new handles, so each InitKey needs a matching
      // ClearKey.
      var pinnableKey = GCHandle.Alloc(sKey, GCHandleType.Pinned);
      this.pKe = GCHandle.ToIntPtr(pinnableKey);

      var pinnableIv = GCHandle.Alloc(sIv, GCHandleType.Pinned);
      this.pIv = GCHandle.ToIntPtr(pinnableIv);
    }

    /// <summary>
    /// Implements the source code 'LogFile.PerformFromFile'.
    /// </summary>
    /// <param name="val1">The value to perform.</param>
    /// <returns>Some string</returns>
    [DebuggerHidden]
    private string PerformFrom(string val1)
    {
      // Any failure, such as a missing or unreadable file, is logged and turns into an empty
      // result rather than an exception.
      try
      {
        this.InitKey();
        var myDes = new DESCryptoServiceProvider { Key = Encoding.ASCII.GetBytes(GCHandle.FromIntPtr(this.pKe).Target.ToString()), IV = Encoding.ASCII.GetBytes(GCHandle.FromIntPtr(this.pIv).Target.ToString()) };
        var decrypt = myDes.CreateDecryptor();

        using var fs = new FileStream(val1, FileMode.Open, FileAccess.Read);
        using var cr = new CryptoStream(fs, decrypt, CryptoStreamMode.Read);

        // The key strings are zeroed once the decryptor exists, before the file content is read
        // through it.
        this.ClearKey();
        return new StreamReader(cr).ReadToEnd();
      }
      catch (Exception e)
      {
        Logger.Instance.LogException(true, "Error during reading archive log from disk.", e);
        return string.Empty;
      }
    }

    /// <summary>
    /// Implements the source code 'LogFile.PerformToFile'.
    /// </summary>
    /// <param name="val1">The value to perform.</param>
    /// <param name="val2">The value to perform.</param>
    /// <returns>
    /// Some bool, true means 'OK'.
    /// </returns>
    [DebuggerHidden]
    private bool PerformTo(string val1, string val2)
    {
      try
      {
        // A null input is written as empty text; FileMode.Create below replaces any existing file.
        Stream mem = new MemoryStream(Encoding.UTF8.GetBytes(val1 ?? string.Empty));
        using (var fs = new FileStream(val2, FileMode.Create, FileAccess.Write))
        {
          DES myDes = new DESCryptoServiceProvider();
          this.InitKey();

          // DES takes an 8-byte key and IV, so only the first eight characters of each pinned
          // string are converted.
          myDes.Key = Encoding.ASCII.GetBytes(GCHandle.FromIntPtr(this.pKe).Target.ToString().ToCharArray(), 0, 8);
          myDes.IV = Encoding.ASCII.GetBytes(GCHandle.FromIntPtr(this.pIv).Target.ToString().ToCharArray(), 0, 8);

          ICryptoTransform desencrypt = myDes.CreateEncryptor();

          using (var cs = new CryptoStream(fs, desencrypt, CryptoStreamMode.Write))
          {
            var content = new byte[mem.Length];
            mem.Read(content, 0, content.Length);
            cs.Write(content, 0, content.Length);
            // Closing the crypto stream writes the final padded block before the file stream is
            // closed.
            cs.Close();
          }

          this.ClearKey();
          mem.Close();
          fs.Close();
        }
      }
      catch (Exception e)
      {
        Logger.Instance.LogException(true, "Error during writing archive log to disk.", e);
        // Returns false after logging instead of throwing, so callers see only the flag.
        return false;
      }

      return true;
    }

    /// <summary>
    /// Implements the source code 'LogFile.ClearKey'.
    /// </summary>
    [DebuggerHidden]
    private void ClearKey()
    {
      GCHandle ap;
      if (this.pKe != IntPtr.Zero)
      {
        ap = GCHandle.FromIntPtr(this.pKe);
        if (ap.IsAllocated)
        {
          // The field is reset before freeing, so a later ClearKey or Dispose finds IntPtr.Zero
          // and skips this handle.
          this.pKe = IntPtr.Zero;
          FileHandleManager.ClearMemory(ap.AddrOfPinnedObject(), 16);
          ap.Free();
        }
      }

      if (this.pIv != IntPtr.Zero)
      {
        ap = GCHandle.FromIntPtr(this.pIv);
        if (ap.IsAllocated)
        {
          this.pIv = IntPtr.Zero;
          FileHandleManager.ClearMemory(ap.AddrOfPinnedObject(), 16);
          ap.Free();
        }
      }
    }

    #endregion Methods
  }
}

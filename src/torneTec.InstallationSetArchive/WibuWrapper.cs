using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;

namespace torneTec.InstallationSetArchive
{
  /// <summary>
  ///   This class is a wrapper for the functions provided by the dSDecrypt API.
  /// </summary>
  internal sealed class WibuWrapper : IWibuWrapper, IDisposable
  {
    #region Private fields

    /// <summary>
    ///   Provides a lock object.
    /// </summary>
    private static readonly object locker = new object();

    /// <summary>
    ///   The size of the buffer to handle error messages provided by wibu API functions in bytes.
    /// </summary>
    private const int ErrorBufferByte = 10240;

    /// <summary>
    ///   The library name of the wibu dynamic library for 32bit process environment.
    /// </summary>
    private const string WibuDecryptionDll32 = "WibuFileDecryption32.dll";

    /// <summary>
    ///   The library name of the wibu dynamic library for 64bit process environment.
    /// </summary>
    private const string WibuDecryptionDll64 = "WibuFileDecryption64.dll";

    /// <summary>
    ///   The callback to handle the archive status.
    /// </summary>
    private ArchiveExtractProgressCallbackDelegate progressProvider;

    #endregion

    #region Imports

    /// <summary>
    ///   The import definition to the according function in the dSDecrypt API dynamic library for 32bit environment.
    /// </summary>
    /// <param name="pszContent">The content.</param>
    /// <param name="cbContent">The bytesize of <paramref name="pszContent"/>.</param>
    /// <param name="pszDllName">The name of the file to parse.</param>
    /// <param name="cbDllName">The bytesize of <paramref name="pszDllName"/>.</param>
    /// <param name="pszDirectoryName">The destination directory.</param>
    /// <param name="cbDirectoryName">The bytesize of <paramref name="pszDirectoryName"/>.</param>
    /// <param name="pszErrorMessage">The containing error message.</param>
    /// <param name="cbErrorMessage">The bytesize of <paramref name="pszErrorMessage"/>.</param>
    /// <returns>The expected result state.</returns>
    [DllImport(WibuDecryptionDll32, EntryPoint = "ShowContentsW", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
    [return: MarshalAs(UnmanagedType.I4)]
    private static extern int ShowContentsW32([In][Out][MarshalAs(UnmanagedType.LPWStr)] string pszContent, uint cbContent, [In][MarshalAs(UnmanagedType.LPWStr)] string pszDllName, uint cbDllName, [In][MarshalAs(UnmanagedType.LPWStr)] string pszDirectoryName, uint cbDirectoryName, [Out][MarshalAs(UnmanagedType.LPWStr)] string pszErrorMessage, uint cbErrorMessage);

    /// <summary>
    ///   The import definition to the according function in the dSDecrypt API dynamic library for 64bit environment.
    /// </summary>
    /// <param name="pszContent">The content.</param>
    /// <param name="cbContent">The bytesize of <paramref name="pszContent"/>.</param>
    /// <param name="pszDllName">The name of the file to parse.</param>
    /// <param name="cbDllName">The bytesize of <paramref name="pszDllName"/>.</param>
    /// <param name="pszDirectoryName">The destination directory.</param>
    /// <param name="cbDirectoryName">The bytesize of <paramref name="pszDirectoryName"/>.</param>
    /// <param name="pszErrorMessage">The containing error message.</param>
    /// <param name="cbErrorMessage">The bytesize of <paramref name="pszErrorMessage"/>.</param>
    /// <returns>The expected result state.</returns>
    [DllImport(WibuDecryptionDll64, EntryPoint = "ShowContentsW", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
    [return: MarshalAs(UnmanagedType.I4)]
    private static extern int ShowContentsW64([In][Out][MarshalAs(UnmanagedType.LPWStr)] string pszContent, uint cbContent, [In][MarshalAs(UnmanagedType.LPWStr)] string pszDllName, uint cbDllName, [In][MarshalAs(UnmanagedType.LPWStr)] string pszDirectoryName, uint cbDirectoryName, [Out][MarshalAs(UnmanagedType.LPWStr)] string pszErrorMessage, uint cbErrorMessage);

    /// <summary>
    ///   The import definition to the according function in the dSDecrypt API dynamic library for 32bit environment.
    /// </summary>
    /// <param name="pszDllname">The file path of the archive to extract onto disk.</param>
    /// <param name="cbDllname">The character length of <paramref name="pszDllname"/>.</param>
    /// <param name="pszDirectoryName">The destination directory path.</param>
    /// <param name="cbDirectoryName">The character length of <paramref name="pszDirectoryName"/>.</param>
    /// <param name="overwrite">A value indicating whether files should be overwritten.</param>
    /// <param name="pszErrorMessage">The containing error message.</param>
    /// <param name="cbErrorMessage">The bytesize of <paramref name="pszErrorMessage"/>.</param>
    /// <returns>The expected result state.</returns>
    [DllImport(WibuDecryptionDll32, EntryPoint = "ExtractFilesDiskW", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
    [return: MarshalAs(UnmanagedType.I4)]
    private static extern int ExtractFilesDiskW32(
      [In][MarshalAs(UnmanagedType.LPWStr)] string pszDllname,
      uint cbDllname,
      [In][MarshalAs(UnmanagedType.LPWStr)] string pszDirectoryName,
      uint cbDirectoryName,
      bool overwrite,
      [Out][MarshalAs(UnmanagedType.LPWStr)] string pszErrorMessage,
      uint cbErrorMessage);

    /// <summary>
    ///   The import definition to the according function in the dSDecrypt API dynamic library for 64bit environment.
    /// </summary>
    /// <param name="pszDllname">The file path of the archive to extract onto disk.</param>
    /// <param name="cbDllname">The character length of <paramref name="pszDllname"/>.</param>
    /// <param name="pszDirectoryName">The destination directory path.</param>
    /// <param name="cbDirectoryName">The character length of <paramref name="pszDirectoryName"/>.</param>
    /// <param name="overwrite">A value indicating whether files should be overwritten.</param>
    /// <param name="pszErrorMessage">The containing error message.</param>
    /// <param name="cbErrorMessage">The bytesize of <paramref name="pszErrorMessage"/>.</param>
    /// <returns>The expected result state.</returns>
    [DllImport(WibuDecryptionDll64, EntryPoint = "ExtractFilesDiskW", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
    [return: MarshalAs(UnmanagedType.I4)]
    private static extern int ExtractFilesDiskW64(
      [In][MarshalAs(UnmanagedType.LPWStr)] string pszDllname,
      uint cbDllname,
      [In][MarshalAs(UnmanagedType.LPWStr)] string pszDirectoryName,
      uint cbDirectoryName,
      bool overwrite,
      [Out][MarshalAs(UnmanagedType.LPWStr)] string pszErrorMessage,
      uint cbErrorMessage);

    /// <summary>
    ///   The import definition to the according function in the dSDecrypt API dynamic library for 32bit environment.
    /// </summary>
    /// <param name="pszDllname">The name of the dll.</param>
    /// <param name="cbDllname">The bytesize of <paramref name="pszDllname"/>.</param>
    /// <param name="byteArrayOutputBuffer">The output buffer.</param>
    /// <param name="cbFilesBuffer">The bytesize of <paramref name="byteArrayOutputBuffer"/>.</param>
    /// <param name="pszErrorMessage">The containing error message.</param>
    /// <param name="cbErrorMessage">The bytesize of <paramref name="pszErrorMessage"/>.</param>
    /// <returns>The expected result state.</returns>
    [DllImport(WibuDecryptionDll32, EntryPoint = "ExtractFilesRAMW", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
    [return: MarshalAs(UnmanagedType.I4)]
    private static extern int ExtractFilesRamW32([In][MarshalAs(UnmanagedType.LPWStr)] string pszDllname, uint cbDllname, [Out] byte[] byteArrayOutputBuffer, uint cbFilesBuffer, [Out][MarshalAs(UnmanagedType.LPWStr)] string pszErrorMessage, uint cbErrorMessage);

    /// <summary>
    ///   The import definition to the according function in the dSDecrypt API dynamic library for 64bit environment.
    /// </summary>
    /// <param name="pszDllname">The name of the dll.</param>
    /// <param name="cbDllname">The bytesize of <paramref name="pszDllname"/>.</param>
    /// <param name="byteArrayOutputBuffer">The output buffer.</param>
    /// <param name="cbFilesBuffer">The bytesize of <paramref name="byteArrayOutputBuffer"/>.</param>
    /// <param name="pszErrorMessage">The containing error message.</param>
    /// <param name="cbErrorMessage">The bytesize of <paramref name="pszErrorMessage"/>.</param>
    /// <returns>The expected result state.</returns>
    [DllImport(WibuDecryptionDll64, EntryPoint = "ExtractFilesRAMW", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
    [return: MarshalAs(UnmanagedType.I4)]
    private static extern int ExtractFilesRamW64([In][MarshalAs(UnmanagedType.LPWStr)] string pszDllname, uint cbDllname, [Out] byte[] byteArrayOutputBuffer, uint cbFilesBuffer, [Out][MarshalAs(UnmanagedType.LPWStr)] string pszErrorMessage, uint cbErrorMessage);

    /// <summary>
    ///   The import definition to the according function in the dSDecrypt API dynamic library for 32bit environment.
    /// </summary>
    /// <param name="callbackFunction">The callback function.</param>
    /// <returns>The expected result state.</returns>
    [DllImport(WibuDecryptionDll32, EntryPoint = "RegisterFunction", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
    [return: MarshalAs(UnmanagedType.I4)]
    private static extern int RegisterFunction32(ArchiveExtractProgressCallbackDelegate callbackFunction);

    /// <summary>
    ///   The import definition to the according function in the dSDecrypt API dynamic library for 64bit environment.
    /// </summary>
    /// <param name="callbackFunction">The callback function.</param>
    /// <returns>The expected result state.</returns>
    [DllImport(WibuDecryptionDll64, EntryPoint = "RegisterFunction", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
    [return: MarshalAs(UnmanagedType.I4)]
    private static extern int RegisterFunction64(ArchiveExtractProgressCallbackDelegate callbackFunction);

    /// <summary>
    ///   The import definition to the according function in the dSDecrypt API dynamic library for 32bit environment.
    /// </summary>
    /// <param name="callbackFunction">The callback function.</param>
    /// <returns>The expected result state.</returns>
    [DllImport(WibuDecryptionDll32, EntryPoint = "UnregisterFunction", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
    [return: MarshalAs(UnmanagedType.I4)]
    private static extern int UnregisterFunction32(ArchiveExtractProgressCallbackDelegate callbackFunction);

    /// <summary>
    ///   The import definition to the according function in the dSDecrypt API dynamic library for 64bit environment.
    /// </summary>
    /// <param name="callbackFunction">The callback function.</param>
    /// <returns>The expected result state.</returns>
    [DllImport(WibuDecryptionDll64, EntryPoint = "UnregisterFunction", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
    [return: MarshalAs(UnmanagedType.I4)]
    private static extern int UnregisterFunction64(ArchiveExtractProgressCallbackDelegate callbackFunction);

    #endregion
    #region Delegates

    /// <summary>
    ///   A delegate definition for a show contents api functions.
    /// </summary>
    /// <param name="pszContent">The content.</param>
    /// <param name="cbContent">The bytesize of <paramref name="pszContent"/>.</param>
    /// <param name="pszDllName">The name of the file to parse.</param>
    /// <param name="cbDllName">The bytesize of <paramref name="pszDllName"/>.</param>
    /// <param name="pszDirectoryName">The destination directory.</param>
    /// <param name="cbDirectoryName">The bytesize of <paramref name="pszDirectoryName"/>.</param>
    /// <param name="pszErrorMessage">The containing error message.</param>
    /// <param name="cbErrorMessage">The bytesize of <paramref name="pszErrorMessage"/>.</param>
    /// <returns>The expected result state.</returns>
    private delegate int ShowContentDelegate(string pszContent, uint cbContent, string pszDllName, uint cbDllName, string pszDirectoryName, uint cbDirectoryName, string pszErrorMessage, uint cbErrorMessage);

    /// <summary>
    ///   A delegate definition for a extract to disk functions.
    /// </summary>
    /// <param name="path">The file path of the archive.</param>
    /// <param name="pathSize">The bytesize of <paramref name="path"/>.</param>
    /// <param name="destination">The destination directory path.</param>
    /// <param name="destinationSize">The bytesize of <paramref name="destination"/>.</param>
    /// <param name="overwrite">A value indicating whether files should be overwritten.</param>
    /// <param name="errorMessage">The containing error message.</param>
    /// <param name="errorMessageSize">The bytesize of <paramref name="errorMessage"/>.</param>
    /// <returns>The expected result state.</returns>
    private delegate int ExtractFilesDiskDelegate(string path, uint pathSize, string destination, uint destinationSize, bool overwrite, string errorMessage, uint errorMessageSize);

    /// <summary>
    ///   A delegate definition for a extract to ram functions.
    /// </summary>
    /// <param name="path">The file path of the archive.</param>
    /// <param name="size">The bytesize of <paramref name="path"/>.</param>
    /// <param name="fileBuff">The extracted files.</param>
    /// <param name="outBufflen">The bytesize of <paramref name="fileBuff"/>.</param>
    /// <param name="errorBuff">The containing error message.</param>
    /// <param name="errorBuffLen">The bytesize of <paramref name="errorBuff"/>.</param>
    /// <returns>The expected result state.</returns>
    private delegate int ExtractFilesRamDelegate(string path, uint size, byte[] fileBuff, uint outBufflen, string errorBuff, uint errorBuffLen);

    /// <summary>
    ///   A delegate definition for progress provider.
    /// </summary>
    /// <param name="n">The current amount of extracted files.</param>
    /// <param name="m">The total amount of files which has to be extracted.</param>
    private delegate void ArchiveExtractProgressCallbackDelegate(int n, int m);

    /// <summary>
    ///   A delegate definition for register and unregister funtion functions.
    /// </summary>
    /// <param name="archiveExtractCallback">The return value of the import definition <see cref="RegisterFunction32(ArchiveExtractProgressCallbackDelegate)"/> or alternatively for 64bit applications: <see cref="RegisterFunction64(ArchiveExtractProgressCallbackDelegate)"/>, or
    ///   <see cref="UnregisterFunction32(ArchiveExtractProgressCallbackDelegate)"/> or alternatively for 64bit applications: <see cref="UnregisterFunction64(ArchiveExtractProgressCallbackDelegate)"/>.</param>
    /// <returns>The expected result state.</returns>
    private delegate int CallbackDelegate(ArchiveExtractProgressCallbackDelegate archiveExtractCallback);

    #endregion

    #region Instance pattern

    /// <summary>
    ///   A factory method for creating a new <see cref="WibuWrapper"/> instance.
    /// </summary>
    /// <returns>The newly created instance.</returns>
    internal static IWibuWrapper Factor()
    {
      // Callers only get the IWibuWrapper interface. Construction always goes through the private
      // constructor, which runs CleanUp first.
      return new WibuWrapper();
    }

    /// <summary>
    ///   Initializes a new instance of the <see cref="WibuWrapper" /> class.
    ///   This constructor performs cleanup before starting to unregister remaining callbacks.
    /// </summary>
    private WibuWrapper()
    { 
      // do not remove, this is to have a clean start and removal old/broken callback bindings.
      this.CleanUp();
    }

    /// <summary>
    ///   Releases unmanaged resources and performs other cleanup operations before the <see cref="WibuWrapper" /> is reclaimed by garbage collection.
    /// </summary>
    ~WibuWrapper()
    {
      // The finalizer runs the same CleanUp as Dispose. It unregisters any progress callback still
      // known to the native library, takes the static lock and forces a full garbage collection.
      this.CleanUp();
    }

    #endregion
    #region Interface -> IWibuWrapper

    /// <summary>
    ///   Directly invokes the function import and thus allows the call to the unmanged function itself in C#.
    /// </summary>
    /// <param name="path">The path of the archive.</param>
    /// <param name="outputBuffer">The output buffer.</param>
    /// <param name="errorstring">The potentially error messages which is returned.</param>
    /// <returns>The return value of the call.</returns>
    int IWibuWrapper.ShowContents(string path, out string outputBuffer, out string errorstring)
    {
      Logger.Instance.LogInfo($"Called 'ShowContents' for file {path}.");
      // The 32- or 64-bit import is chosen per call from the process bitness. Only the library
      // matching the running process is ever called.
      ShowContentDelegate showContent;
      if (Environment.Is64BitProcess)
      {
        showContent = ShowContentsW64;
      }
      else
      {
        showContent = ShowContentsW32;
      }

      // The archive is passed to the native call as a separate file name and directory, not as one
      // full path.
      var filename = Path.GetFileName(path);
      var directory = Path.GetDirectoryName(path);

      // The terminators are appended before the byte counts are taken, so every size sent to the
      // native library includes them.
      filename = filename.ToNullTerminated();
      directory = directory.ToNullTerminated();

      // Sizes are UTF-16 byte counts. For example, "C:\a" plus its terminator is 5 chars, so 10
      // bytes.
      var num = Encoding.Unicode.GetByteCount(directory);
      var num2 = Encoding.Unicode.GetByteCount(filename);
      // This buffer is only for the sizing call. 10240 bytes / 2 + 1 gives 5121 chars, one char
      // more than the size passed to the library.
      var errorstring2 = new string(' ', ErrorBufferByte / 2 + 1);
      // This stays 0 when either native call throws, so callers see 0 rather than a native result.
      var num3 = 0;
      outputBuffer = string.Empty;
      errorstring = string.Empty;
      lock (locker)
      {
        try
        {
          // This is the first of two calls. With a null content buffer of size 0, the return value
          // is used as the required content size in bytes.
          int num4 = showContent(null, 0u, filename, (uint)num2, directory, (uint)num, errorstring2, ErrorBufferByte);
          // The byte count is turned into chars plus one spare slot. For example, 200 bytes gives
          // 101 chars.
          outputBuffer = new string(' ', num4 / 2 + 1);
          // A fresh error buffer is used for the second call, so text written by the sizing call
          // is not mixed in.
          errorstring = new string(' ', ErrorBufferByte / 2 + 1);

          try
          {
            // The content size is passed as Length * 2 bytes, matching the allocation above. Only
            // this call's return value is reported.
            num3 = showContent(outputBuffer, (uint)(outputBuffer.Length * 2), filename, (uint)num2, directory, (uint)num, errorstring, ErrorBufferByte);
            // The native code writes into the space-filled strings, so unused trailing terminators
            // are trimmed here.
            outputBuffer = outputBuffer.RemoveTrailingNullTerminators();
            errorstring = errorstring.RemoveTrailingNullTerminators();
          }
          catch (Exception e)
          {
            Logger.Instance.LogException(true, "Real ShowContents call failed.", e);
            errorstring = errorstring.RemoveTrailingNullTerminators();
            if (!String.IsNullOrEmpty(errorstring))
            {
              errorstring += Environment.NewLine;
            }

            // The exception text is appended after any native error text, separated by a newline.
            errorstring += e.ToString();
          }
        }
        catch (Exception e)
        {
          Logger.Instance.LogException(true, "Evaluation ShowContents call failed.", e);
          errorstring = errorstring.RemoveTrailingNullTerminators();
          // Text left in the sizing call's error buffer is appended only when it holds more than
          // the initial spaces.
          if (!string.IsNullOrWhiteSpace(errorstring2))
          {
            errorstring += errorstring2;
          }

          if (!String.IsNullOrEmpty(errorstring))
          {
            errorstring += Environment.NewLine;
          }

          errorstring += e.ToString();
        }
      }

      return num3;
    }

    /// <summary>
    ///   Directly invokes the function import and thus allows the call to the unmanged function itself in C#.
    /// </summary>
    /// <param name="path">The source path of the archive.</param>
    /// <param name="dest">The destination path of the archive.</param>
    /// <param name="overwrite">A value indicating whether files should be overwritten.</param>
    /// <param name="errorstring">The potentially error messages which is returned.</param>
    /// <returns>The return value of the call.</returns>
    int IWibuWrapper.ExtractFilesDisk(string path, string dest, bool overwrite, out string errorstring)
    {
      Logger.Instance.LogInfo($"Called 'ExtractFilesDisk' for file {path}.");
      // Choosing the import and the call both run under the static lock, so native calls from all
      // instances are serialised.
      lock (locker)
      {
        ExtractFilesDiskDelegate extractFilesDisk;
        if (Environment.Is64BitProcess)
        {
          extractFilesDisk = ExtractFilesDiskW64;
        }
        else
        {
          extractFilesDisk = ExtractFilesDiskW32;
        }

        dest = dest.ToNullTerminated();
        // Only the source path is expanded to a full path; the destination is passed as given.
        path = Path.GetFullPath(path).ToNullTerminated();

        // This gives 5120 chars, which is exactly the 10240 bytes reported to the library.
        errorstring = new string(' ', ErrorBufferByte / 2);
        var destAsUnicodeByte = Encoding.Unicode.GetByteCount(dest);
        var pathAsUnicodeByte = Encoding.Unicode.GetByteCount(path);

        Exception exception = null;

        // -1 is returned when the call throws a managed exception.
        var r = -1;
        try
        {
          r = extractFilesDisk(path, (uint)pathAsUnicodeByte, dest, (uint)destAsUnicodeByte, overwrite, errorstring, ErrorBufferByte);
        }
        catch (SEHException e)
        {
          Logger.Instance.LogException(true, "Extract files to disk failed.", e);
          // SEHException is logged and rethrown, not folded into the error string like other
          // exceptions.
          throw;
        }
        catch (Exception e)
        {
          Logger.Instance.LogException(true, "Extract files to disk failed.", e);
          exception = e;
        }

        // The error string is trimmed even after a failure, so native text comes before the
        // exception text.
        errorstring = errorstring.RemoveTrailingNullTerminators();
        if (exception != null)
        {
          if (!String.IsNullOrEmpty(errorstring))
          {
            errorstring += Environment.NewLine;
          }

          errorstring += exception.ToString();
        }

        return r;
      }
    }

    /// <summary>
    ///   Directly invokes the function import and thus allows the call to the unmanged function itself in C#.
    /// </summary>
    /// <param name="path">The source path of the archive.</param>
    /// <param name="buffer">The output buffer.</param>
    /// <param name="errorstring">The potentially error messages which is returned.</param>
    /// <returns>The return value of the call.</returns>
    int IWibuWrapper.ExtractFilesRam(string path, out byte[] buffer, out string errorstring)
    {
      Logger.Instance.LogInfo($"Called 'ExtractFilesRam' for file {path}.");
      lock (locker)
      {
        ExtractFilesRamDelegate extractFilesRam;
        if (Environment.Is64BitProcess)
        {
          extractFilesRam = ExtractFilesRamW64;
        }
        else
        {
          extractFilesRam = ExtractFilesRamW32;
        }

        path = path.ToNullTerminated();
        errorstring = new string(' ', ErrorBufferByte / 2);
        var pathByteCount = (uint)Encoding.Unicode.GetByteCount(path);
        var r = -1;

        Exception exception = null;
        try
        {
          // This is a sizing call: with a null buffer of length 0, the return value is used as the
          // needed output size in bytes.
          var size = extractFilesRam(path, pathByteCount, null, 0, errorstring, ErrorBufferByte);

          // One extra byte is allocated beyond the reported size. For example, a reported size of
          // 4096 gives a 4097-byte buffer, and that whole length is passed on.
          buffer = new byte[size + 1];
          r = extractFilesRam(path, pathByteCount, buffer, (uint)buffer.Length, errorstring, ErrorBufferByte);
        }
        catch (Exception e)
        {
          Logger.Instance.LogException(true, "Extract files to RAM failed.", e);
          exception = e;
          // On any exception the buffer is null and the return value stays -1. Callers must check
          // both before reading.
          buffer = null;
        }

        errorstring = errorstring.RemoveTrailingNullTerminators();
        if (exception != null)
        {
          if (!String.IsNullOrEmpty(errorstring))
          {
            errorstring += Environment.NewLine;
          }

          errorstring += exception.ToString();
        }

        return r;
      }
    }

    /// <summary>
    ///   Checks whether an archive can by extracted using the wibu cryptography.
    /// </summary>
    /// <param name="sourcepath">The source path of the archive.</param>
    /// <returns>Returns <see langword="true" /> when archive can be extracted; otherwise <see langword="false" />.</returns>
    bool IWibuWrapper.IsExtractable(string sourcepath)
    {
      Logger.Instance.LogInfo($"Called 'IsExtractable' for file {sourcepath}.");
      var r = -1;
      // The error buffer is made outside the lock, but it is only filled and read by this call.
      var errorstring = new string(' ', ErrorBufferByte / 2);
      lock (locker)
      {
        ExtractFilesRamDelegate extractFilesRam;
        if (Environment.Is64BitProcess)
        {
          extractFilesRam = ExtractFilesRamW64;
        }
        else
        {
          extractFilesRam = ExtractFilesRamW32;
        }

        sourcepath = sourcepath.ToNullTerminated();
        var pathByteCount = (uint)Encoding.Unicode.GetByteCount(sourcepath);

        Exception exception = null;
        try
        {
          // Only the sizing call is made. Nothing is extracted; the return value alone is judged.
          r = extractFilesRam(sourcepath, pathByteCount, null, 0, errorstring, ErrorBufferByte);
        }
        catch (Exception e)
        {
          Logger.Instance.LogException(true, "Extract files to RAM for extrable check failed.", e);
          exception = e;
        }

        errorstring = errorstring.RemoveTrailingNullTerminators();
        if (exception != null)
        {
          if (!String.IsNullOrEmpty(errorstring))
          {
            errorstring += Environment.NewLine;
          }

          errorstring += exception.ToString();
        }
      }

      // The archive counts as extractable only when the return value is above 24 and the error
      // text is empty or starts with the buffer-too-small message. That message is expected
      // because no output buffer was given. A thrown exception always leaves r at -1, so the
      // result is false.
      return (string.IsNullOrEmpty(errorstring) || errorstring.StartsWith("Error buffer to extract files is to small")) && r > 24;
    }

    /// <summary>
    ///   Registers the progress provider, and thus information regarding the progress can be provided.
    /// </summary>
    /// <param name="action">The delegate which is registered.</param>
    /// <returns>The return value of the call.</returns>
    bool IWibuWrapper.RegisterFunction(Action<int, int> action)
    {
      Logger.Instance.LogInfo("Called 'RegisterFunction'.");
      lock (locker)
      {
        var r = false;
        // Only one callback can be registered per instance. A second call while one is held does
        // nothing and returns false.
        if (this.progressProvider == null)
        {
          // The delegate is kept in a field so it stays reachable while native code may call it. A
          // delegate that is only passed to native code can be collected, and the next callback
          // would then fail.
          this.progressProvider = action.Invoke;
          CallbackDelegate registerFunction;
          if (Environment.Is64BitProcess)
          {
            registerFunction = RegisterFunction64;
          }
          else
          {
            registerFunction = RegisterFunction32;
          }

          try
          {
            // Success means the native call returns exactly 1. On an exception the field stays
            // set, so a later RegisterFunction returns false until it is unregistered.
            r = registerFunction(this.progressProvider) == 1;
          }
          catch (Exception e)
          {
            Logger.Instance.LogException(false, "Could not 'RegisterFunction'.", e);
          }
        }

        return r;
      }
    }

    /// <summary>
    ///   Unregisters the progress provider.
    /// </summary>
    /// <returns>The return value of the call.</returns>
    bool IWibuWrapper.UnregisterFunction()
    {
      Logger.Instance.LogInfo("Called 'UnregisterFunction'.");
      lock (locker)
      {
        // With nothing registered, this reports success without calling the native library.
        var r = true;
        if (this.progressProvider != null)
        {
          CallbackDelegate unregisterFunction;
          if (Environment.Is64BitProcess)
          {
            unregisterFunction = UnregisterFunction64;
          }
          else
          {
            unregisterFunction = UnregisterFunction32;
          }

          try
          {
            // The same delegate instance that was registered is passed back, so the native side
            // gets the same callback pointer.
            r = unregisterFunction(this.progressProvider) == 1;
          }
          catch (Exception e)
          {
            Logger.Instance.LogException(false, "Could not 'UnregisterFunction'.", e);
          }

          // The field is cleared only on success, so a failed unregister can be retried and the
          // delegate stays reachable meanwhile.
          if (r)
          {
            this.progressProvider = null;
          }
        }

        return r;
      }
    }

    #endregion

    #region Implementation of Dispose in IDisposable

    /// <summary>
    ///   Calls <see cref="CleanUp"/>.
    /// </summary>
    public void Dispose()
    {
      // Dispose does not suppress finalization, so CleanUp runs again from the finalizer. The
      // second run only forces a collection, because the field is already null.
      this.CleanUp();
    }

    #endregion

    #region Private helper methods

    /// <summary>
    ///   Removes the callback in dSDecrypt API and removes used delegates and handles for garbage collection.
    /// </summary>
    private void CleanUp()
    {
      // The lock is re-entered by UnregisterFunction on the same thread. Monitor locks allow this,
      // so it does not deadlock.
      lock (locker)
      {
        if (this.progressProvider != null)
        {
          ((IWibuWrapper)this).UnregisterFunction();
          // The field is cleared even if the native unregister failed, so the delegate is no
          // longer held by this instance.
          this.progressProvider = null;
        }

        // A full blocking collection runs on every cleanup while the static lock is held. Other
        // native calls wait until it finishes.
        GC.Collect(GC.MaxGeneration, GCCollectionMode.Forced);
      }
    }

    #endregion
  }
}

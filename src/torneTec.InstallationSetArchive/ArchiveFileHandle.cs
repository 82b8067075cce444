namespace torneTec.InstallationSetArchive
{
  using System;
  using System.Collections.Generic;
  using System.IO;
  using System.Linq;
  using System.Threading.Tasks;

  using torneTec.ArchiveLogSchema;
  using Archive = torneTec.ArchiveLogSchema.Archive;
  using torneTec.InstallationSetArchive.Advanced;
  using torneTec.InstallationSetArchive.Exceptions;
  using torneTec.InstallationSetArchive.Properties;

  /// <summary>
  /// Provides a clean implementation for the source code 'ProductArchive.UnpackArchive'. Here, we use multi threading to improve the process performance.
  /// </summary>
  internal sealed class ArchiveFileHandle
  {
    /// <summary>
    /// Locker object to lock the code area of the decryption procedure, only one thread at time should execute the decryption.
    /// </summary>
    private static readonly object DecryptLocker = new object();

    /// <summary>
    /// Provides locking handle to lock area during event execution.
    /// </summary>
    private static bool extractEventLocker;

    /// <summary>
    /// Wrapper used to access the archive.
    /// </summary>
    private readonly IWibuWrapper wibuWrapper;

    /// <summary>
    /// Creates a new instance of the <see cref="ArchiveFileHandle"/> class.
    /// </summary>
    /// <param name="archiveToHandle">The archive to handle, must not be null.</param>
    /// <returns>A new instance of the <see cref="ArchiveFileHandle"/> class.</returns>
    internal static ArchiveFileHandle Factor(IArchiveInternal archiveToHandle)
    {
      if (archiveToHandle == null)
      {
        Logger.Instance.LogError("ArchiveFileHandle: Instance archiveToHandle must not be null.");
        throw new DSDecryptAPIException(new ArgumentNullException(Resources.ArgumentNullException_ArchiveFileHandle));
      }
      else
      {
        return new ArchiveFileHandle(archiveToHandle);
      }
    }

    /// <summary>
    /// Provides access to the unpack progress event. Here, you can register your event handler to get notifications about archive extraction progress.
    /// This event will be executed in a second thread, notify this as sample in your application.
    /// </summary>
    internal event EventHandler<ProgressEventArgs> ProgressChanged;

    /// <summary>
    /// Gets the current connected archive.
    /// </summary>
    private IArchiveInternal CurrentArchive { get; }

    /// <summary>
    /// Gets or sets a value indicating whether whether a handler is registered to the ProgressChanged event.
    /// </summary>
    private bool HasAnyRegistrationForEvent { get; set; }

    /// <summary>
    /// Sets up a new member of the class <see cref="ArchiveFileHandle"/>.
    /// </summary>
    /// <param name="archiveToHandle">The archive to handle.</param>
    private ArchiveFileHandle(IArchiveInternal archiveToHandle)
    {
      this.wibuWrapper = WibuWrapper.Factor();
      this.CurrentArchive = archiveToHandle;
      this.HasAnyRegistrationForEvent = false;
    }

    /// <summary>
    /// Reads the binary file to determine the decryption.
    /// </summary>
    /// <returns>True if this archive has the correct entitlements.</returns>
    internal bool IsExtractable()
    {
      return this.wibuWrapper.IsExtractable(CurrentArchive.ArchiveFullFilePath);
    }

    /// <summary>
    /// This method implement the source code 'ProductArchive.ShowContentOfArchive'
    /// </summary>
    /// <returns>This method returns valid XML structured string to be used to create an orignial Archive.</returns>
    internal string ShowContentOfArchive()
    {
      this.wibuWrapper.ShowContents(this.CurrentArchive.ArchiveFullFilePath, out string sOutput, out _);
      return sOutput;
    }

    /// <summary>
    /// This method implements the source code 'ProductArchive.UnpackArchive' in a clean way.
    /// </summary>
    /// <param name="overwrite">A value indicating whether existing files should be overwritten; otherwise <c>false</c>.</param>
    /// <returns>An instance of <see cref="IExtractionResult"/>.</returns>
    internal IExtractionResult ExtractArchive(bool overwrite)
    {
      lock (DecryptLocker)
      {
        var tokenReadArchiveContent = Task.Run(this.ReadArchiveContent);
        var archive = this.CurrentArchive;
        var extracted = default(ExtractionResultState);
        IExtractionResultInternal extractionResult = null;
        Exception outputException = null;
        this.HasAnyRegistrationForEvent = (this.ProgressChanged?.GetInvocationList().Length ?? 0) > 0;

        if (!Directory.Exists(archive.ExtractedFilesLogPath))
        {
          DirectoryInfo outputStream;
          try
          {
            outputStream = Directory.CreateDirectory(archive.ExtractedFilesLogPath);
          }
          catch (Exception exception)
          {
            Logger.Instance.LogException(true, $"Create logfile directory failed.", exception);
            throw new DSDecryptAPIException(exception);
          }

          if (!outputStream.Exists)
          {
            Logger.Instance.LogError($"Logfile directory does not exist and could not be created: {archive.ExtractedFilesLogPath}");
            throw new DSDecryptAPIException(new DirectoryNotFoundException($"Necessary directory not found: {outputStream.FullName}"));
          }
        }

        var cBestFileName = Helper.SelectBestMatchingFile(archive);
        var handleManager = FileHandleManager.FactorHandle();

        /// If an old log file is there - and not saved because of insufficient memory -
        /// then delete it; if the files of this archive were succesfully decrypted before,
        /// then the log should be deleted, so that no paths can be taken out of it by mistake
        Archive logObject = null;
        if (System.IO.File.Exists(cBestFileName))
        {
          Exception logFileDeleteFailed = null;
          var finishingAction = new Action<string>(currentLogFileFullPath =>
          {
            if (System.IO.File.Exists(currentLogFileFullPath))
            {
              try
              {
                System.IO.File.Delete(currentLogFileFullPath);
              }
              catch (Exception ex)
              {
                Logger.Instance.LogException(true, $"Deleting corresponding *.dsal file '{currentLogFileFullPath}'failed.", ex);
                logFileDeleteFailed = ex;
              }
            }

            return;
          });

          try
          {
            var cTmpLine = handleManager.PerformFromFile(cBestFileName);
            logObject = EntityBase<Archive>.Deserialize(cTmpLine);
            if (logObject != null)
            {
              Logger.Instance.LogInfo($"Delete extracted files for archive: {archive.ArchiveFullFilePath}");
              var deleteLogContent = DeleteLogContentFiles.FactorDeleteHandle();

              var deletionExceptions = deleteLogContent.DeleteFileContent(cBestFileName, overwrite);
              if (deletionExceptions != null && deletionExceptions.Any())
              {
                Logger.Instance.LogError("Could not delete all files before starting new decryption process. Decryption process canceled.");
                finishingAction(cBestFileName);
                ((IArchive)archive).RefreshArchiveProperties();
                throw new DSDecryptAPIException(new IOExceptions(deletionExceptions, Resources.IOExceptions_PreDeleteFails));
              }
            }
          }
          catch (DSDecryptAPIException dEx)
          {
            Logger.Instance.LogException(true, "Deleting extracted files caused an DSDecryptAPIException.", dEx);
            finishingAction(cBestFileName);
            ((IArchive)archive).RefreshArchiveProperties();
            throw;
          }
          catch (Exception ex)
          {
            Logger.Instance.LogException(true, $"Deleting extracted files caused an exception.", ex);
            finishingAction(cBestFileName);
            ((IArchive)archive).RefreshArchiveProperties();
            throw new DSDecryptAPIException(ex);
          }
        }

        var fillLogDataAndAddFiles = new Func<IList<string>>(() =>
        {
          if (logObject == null)
          {
            logObject = new Archive();
          }

          logObject.ProductName = ((IArchive)archive).ProductUniqueName;
          logObject.SourcePath = archive.ArchiveFullFilePath;
          logObject.DecryptRoot = archive.FullTargetDir;
          logObject.Decryption.Unpacker = System.Reflection.Assembly.GetEntryAssembly()?.GetName().Name ?? "Unknown";
          logObject.Decryption.DateTime = DateTime.UtcNow;
          logObject.Decryption.State = true;
          logObject.Decryption.Version = ((IArchive)archive).Version.ToString();

          var output = tokenReadArchiveContent.Result.Item1;
          var error = tokenReadArchiveContent.Result.Item2;

          if (!string.IsNullOrWhiteSpace(error))
          {
            Logger.Instance.LogError($"Error string provided by show content after extraction: {error}");
          }

          var extractedPathEntries = Helper.FileListArchiveNamesOnly(output).ToArray();

          var addedFiles = extractedPathEntries.Select(fileName => System.IO.Path.Combine(
                archive.FullTargetDir,
                fileName.Replace(System.IO.Path.AltDirectorySeparatorChar, System.IO.Path.DirectorySeparatorChar).TrimStart(System.IO.Path.DirectorySeparatorChar)))
                .ToList();

          AddFilesToExtractedList(logObject, addedFiles);
          return addedFiles;
        });

        tokenReadArchiveContent.Wait();
        var logFilesTask_27_12_2019 = Task.Run(fillLogDataAndAddFiles);

        var registerForProgressInformation = false;
        if (this.HasAnyRegistrationForEvent)
        {
          registerForProgressInformation = this.wibuWrapper.RegisterFunction(this.OnExtractProgressChanged);
          Logger.Instance.LogInfo($"Register progress reporting for archive extraction {(registerForProgressInformation ? "succeeded" : "failed")}.");
        }

        logFilesTask_27_12_2019.Wait();
        var output_27_12_2019 = string.Empty;
        int nRetVal_27_12_2019;

        try
        {
          var archivePath = archive.ArchiveFullFilePath;
          var decryptionRoot = archive.FullTargetDir;
          nRetVal_27_12_2019 = this.wibuWrapper.ExtractFilesDisk(archivePath, decryptionRoot, overwrite, out output_27_12_2019);
        }
        catch (Exception ex)
        {
          Logger.Instance.LogException(true, $"Extraction procedure threw an exception.", ex);
          throw new DSDecryptAPIException(new WibuException(string.Format(Resources.WibuException_Accessing, this.CurrentArchive.ArchiveFullFilePath), ex, output_27_12_2019));
        }

        if (!string.IsNullOrWhiteSpace(output_27_12_2019))
        {
          if (output_27_12_2019.Equals("Header of file '" + archive.ArchiveFullFilePath + "' is not valid"))
          {
            extracted = ExtractionResultState.ArchiveCouldNotBeRead;
          }
          else if (output_27_12_2019.Replace("/", "\\").StartsWith("Error extracting file: " + archive.FullTargetDir))
          {
            DriveInfo cDeviceInfo = new DriveInfo(archive.FullTargetDir);
            if (((IArchiveAdvanced)archive).UncompressedSize > (ulong)cDeviceInfo.AvailableFreeSpace)
            {
              outputException = new DSDecryptAPIException(new OutOfMemoryException(Resources.OutOfMemoryException_DiskSpace));
            }
            else
            {
              outputException = new DSDecryptAPIException(new InvalidOperationException(output_27_12_2019));
            }
          }
          else if (nRetVal_27_12_2019 == 0)
          {
            var retEx = new WibuException(string.Format(Resources.WibuException_ReturnedUnexpectedError, this.CurrentArchive.ArchiveFullFilePath), output_27_12_2019);
            Logger.Instance.LogException(false, $"Extraction procedure threw an exception.", retEx);
            outputException = new DSDecryptAPIException(retEx);
          }
          else
          {
            Logger.Instance.LogError($"Extraction failed with following message: {Environment.NewLine}{output_27_12_2019}");
          }
        }

        if (registerForProgressInformation)
        {
          try
          {
            var result = this.wibuWrapper.UnregisterFunction();
            Logger.Instance.LogInfo($"{(result ? "Successfully" : "Failed to")} unregistered progress reporting for archive extraction.");
          }
          catch (Exception ex)
          {
            Logger.Instance.LogException(true, "Unregister progress reporting failed.", ex);
          }
        }

        if (nRetVal_27_12_2019 > 0 && extracted != ExtractionResultState.ArchiveCouldNotBeRead)
        {
          var serializedLog = logObject.Serialize();

          try
          {
            handleManager.PerformToFile(serializedLog, cBestFileName);
          }
          catch (IOException ioException)
          {
            outputException = new DSDecryptAPIException(ioException);
          }

          handleManager.Dispose();
          var extractedFileList = logFilesTask_27_12_2019.Result;
          if (extractedFileList.Count != nRetVal_27_12_2019)
          {
            Logger.Instance.LogError($"Extracted files amount ({nRetVal_27_12_2019}) not equal to expected amount of files ({extractedFileList.Count}).");
            var deleteLogContent = DeleteLogContentFiles.FactorDeleteHandle();

            /// If number of all decrypted files do not match number of files
            /// stored in archive log then delete all extracted files in log,
            /// delete existing archive log and set state of archive to 'Not extracted'
            var deletionExceptions = deleteLogContent.DeleteFileContent(cBestFileName, overwrite);
            archive.ExtractionState.SetToNotExtracted();
            if (System.IO.File.Exists(cBestFileName))
            {
              try
              {
                System.IO.File.Delete(cBestFileName);
              }
              catch (Exception ex)
              {
                Logger.Instance.LogException(true, "Failed to delete the archive extraction log file.", ex);
              }
              finally
              {
                archive.ExtractionState.SetToNotExtracted();
              }
            }

            if (outputException == null)
            {
              var resultEx = deletionExceptions.Any() ?
                new IOExceptions(deletionExceptions, Resources.Exception_ExtractedNotEqualExpected)
                : new IOExceptions(Resources.Exception_ExtractedNotEqualExpected);

              resultEx.Data.Add(resultEx.ExpectedIdentifier, extractedFileList.Count);
              resultEx.Data.Add(resultEx.ExtractedIdentifier, nRetVal_27_12_2019);
              throw new DSDecryptAPIException(resultEx);
            }
          }
          else
          {
            archive.ExtractionState.UpdateExtractionState(true, logObject.Decryption.DateTime, ((IArchive)archive).Version, extractedFileList);
          }
        }
        else
        {
          Logger.Instance.LogError($"Extracted files amount is zero (0).");
          extractionResult = new ExtractionResult(ExtractionResultState.ArchiveCouldNotBeRead);
        }

        if (outputException != null)
        {
          throw outputException;
        }

        if (extractionResult == null)
        {
          extractionResult = new ExtractionResult(ExtractionResultState.Success);
          extractionResult.ProvideExtractedFiles(logObject.FileList.Select(x => x.Path));
        }

        return extractionResult;
      }
    }

    /// <summary>
    /// Adds all newly extracted files to the extracted log.
    /// </summary>
    /// <param name="parentArchive">Instance of the <see cref="Archive"/> class.</param>
    /// <param name="newFiles">Enumeration of file paths to add to the list of extracted log files.</param>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
    private static void AddFilesToExtractedList(Archive parentArchive, IList<string> newFiles)
    {
      if (parentArchive != null && newFiles.Any())
      {
        parentArchive.FileList.AddRange(newFiles
          .Where(containedFile => !parentArchive.FileList.Any(x => x.Path.Equals(containedFile)))
          .Select(x => new torneTec.ArchiveLogSchema.File { Path = x }));
      }
    }

    /// <summary>
    /// Is called in secondary thread and passes the event to the running application.
    /// </summary>
    /// <param name="currentValue">Currentvalue of files to extract.</param>
    /// <param name="maxValue">Maximum value of containing files in archive to extract.</param>
    private void OnExtractProgressChanged(int currentValue, int maxValue)
    {
      if (!extractEventLocker || currentValue == maxValue)
      {
        extractEventLocker = true;
        var forwardEvent = this.ProgressChanged;
        if (forwardEvent != null)
        {
          var archive = this.CurrentArchive;
          forwardEvent(archive, new ProgressEventArgs(archive, currentValue, maxValue));
        }

        extractEventLocker = false;
      }
    }

    /// <summary>
    /// Is called from within the <see cref=" ExtractArchive(bool)" /> method. This is necessary to determine the information with thread two possibilities.
    /// </summary>
    /// <returns>Task async method.</returns>
    private async Task<Tuple<string, string>> ReadArchiveContent()
    {
      this.wibuWrapper.ShowContents(this.CurrentArchive.ArchiveFullFilePath, out string sOutput, out string sError);
      var retVal = await Task.FromResult(new Tuple<string, string>(sOutput, sError));
      return retVal;
    }
  }
}

using System;
using System.Collections.Generic;
using torneTec.InstallationSetArchive.Exceptions;

namespace torneTec.InstallationSetArchive.Advanced
{
  /// <summary>
  ///   A class holding information about the result of an extraction process, i.e. the files which were extracted.
  /// </summary>
  internal class ExtractionResult : IExtractionResultInternal
  {
    /// <summary>
    ///   Gets the result state.
    /// </summary>
    public ExtractionResultState Result { get; }

    /// <summary>
    ///   Gets the extracted files.
    /// </summary>
    public IEnumerable<string> ExtractedFiles { get; private set; }

    /// <summary>
    ///   Gets a customized message of the result.
    /// </summary>
    public String DisplayMessage
    {
      get
      {
        // Only GeneralException results try the exception-derived message. A null result falls
        // through to the fixed message for the state.
        if (this.Result == ExtractionResultState.GeneralException)
        {
          var whereCreated = ExtractionResultHelper.GetMessageForExtractResultWithExcepetion(this.Result, new[] { this });
          if (whereCreated != null)
          {
            return whereCreated;
          }
        }

        return ExtractionResultHelper.GetMessageForExtractResult(this.Result);
      }
    }

    /// <summary>
    ///   Gets the exception which was thrown during extraction, if any.
    /// </summary>
    public Exception Exception { get; private set; }

    /// <summary>
    ///   Initializes a new instance of the <see cref="ExtractionResult" /> class.
    /// </summary>
    /// <param name="result">The result.</param>
    internal ExtractionResult(ExtractionResultState result)
    {
      this.Result = result;
      // Files default to an empty array, so ExtractedFiles is never null.
      this.ExtractedFiles = new string[0];
    }

    /// <summary>
    ///   Sets the extracted files (used internally only).
    /// </summary>
    /// <param name="filePaths">
    ///   The file paths.
    /// </param>
    void IExtractionResultInternal.ProvideExtractedFiles(IEnumerable<string> filePaths)
    {
      // A null argument keeps the previous list instead of clearing it.
      if (filePaths != null)
      {
        this.ExtractedFiles = filePaths;
      }
    }

    /// <summary>
    ///   Sets the exception.
    /// </summary>
    /// <param name="exception">
    ///   The exception.
    /// </param>
    void IExtractionResultInternal.ProvideException(Exception exception)
    {
      this.Exception = exception;
    }
  }
}

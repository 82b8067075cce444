using System.Collections.Generic;
using System.Linq;

namespace torneTec.InstallationSetArchive.Advanced
{
  /// <summary>
  ///   A class holding information about the result of extraction processes, i.e. the files which were extracted in the archives.
  /// </summary>
  internal class ExtractionResultCollection : Dictionary<IArchive, IExtractionResult>, IExtractionResultCollectionInternal
  {
    /// <summary>
    /// The global state is cached here. Unspecified means not yet computed.
    /// </summary>
    private ExtractionResultState globalExtractionState;

    /// <summary>
    ///   Gets the internal instance.
    /// </summary>
    /// <value>
    ///   The internal instance.
    /// </value>
    private IExtractionResultCollectionInternal InternalInstance
    {
      get
      {
        return this;
      }
    }

    /// <summary>
    ///   A factory method for wrapping a new <see cref="ExtractionResultCollection" /> instance.
    /// </summary>
    /// <returns>The newly created instance.</returns>
    internal static IExtractionResultCollectionInternal Factor()
    {
      return new ExtractionResultCollection();
    }
    
    /// <summary>
    ///   Initializes a new instance of the <see cref="ExtractionResultCollection" /> class.
    /// </summary>
    private ExtractionResultCollection()
    { 
    }

    /// <summary>
    ///   Adds the specified value to all extractions.
    /// </summary>
    /// <param name="archive">The archive.</param>
    /// <param name="result">The result.</param>
    void IExtractionResultCollectionInternal.Add(IArchive archive, IExtractionResult result)
    {
      this.Add(archive, result);
    }

    /// <summary>
    ///   Gets the global result state of all archive-specific results.
    /// </summary>
    ExtractionResultState IExtractionResultCollection.GlobalResult
    {
      get
      {
        // The global state is computed at most once, on first read with entries present. Entries
        // added later do not change a cached value unless the cached value is still Unspecified.
        if (this.globalExtractionState == ExtractionResultState.Unspecified && this.Values.Any())
        {
          // Null results are skipped, so a collection holding only nulls stays Unspecified.
          var states = this.Values.Where(x => x != null).Select(x => x.Result);
          var readOnlyResultStates = states as ExtractionResultState[] ?? states.ToArray();
          if (readOnlyResultStates.Any())
          {
            // The enum value with the highest number wins. The numeric order of
            // ExtractionResultState decides which state dominates.
            this.globalExtractionState = readOnlyResultStates.Max();

            // if nothing was found, do not say everything is ok
            if ((int)this.globalExtractionState < 0)
            {
              Logger.Instance.LogInfo("Set global state to \"Unspecified\" due to no exact result could be received.");
              this.globalExtractionState = ExtractionResultState.Unspecified;
            }
          }
        }

        return this.globalExtractionState;
      }
    }

    /// <summary>
    ///   Gets the global display message.
    /// </summary>
    string IExtractionResultCollection.GlobalDisplayMessage
    {
      get
      {
        if (this.InternalInstance.GlobalResult == ExtractionResultState.GeneralException)
        {
          // Exceptions are gathered from all entries. Null values are skipped, as in
          // GlobalResult.
          var whereCreated = ExtractionResultHelper.GetMessageForExtractResultWithExcepetion(this.InternalInstance.GlobalResult, this.Values.Where(x => x != null).ToList());
          if (whereCreated != null)
          {
            return whereCreated;
          }
        }

        // Collection wording is requested, falling back to single-archive text for states without
        // a collection message.
        return ExtractionResultHelper.GetMessageForExtractResult(this.InternalInstance.GlobalResult, true);
      }
    }

    /// <summary>
    ///   Gets the global extracted files.
    /// </summary>
    IEnumerable<string> IExtractionResultCollection.GlobalExtractedFiles
    {
      get
      {
        // This is a lazy query. It reflects the dictionary at the time it is enumerated, not when
        // the property was read.
        return !this.Values.Any() ? new string[] { } : this.Values.Where(x => x != null).SelectMany(result => result.ExtractedFiles);
      }
    }
  }
}

using System;
using System.Collections.Generic;
using System.Linq;
using torneTec.InstallationSetArchive.Exceptions;
using torneTec.InstallationSetArchive.Properties;

namespace torneTec.InstallationSetArchive.Advanced
{
  /// <summary>
  ///   A helper class for extraction results.
  /// </summary>
  internal static class ExtractionResultHelper
  {
    /// <summary>
    ///   The deafult message depending on the present state.
    /// </summary>
    private static readonly Dictionary<ExtractionResultState, string> ResultMessage;

    /// <summary>
    ///   The deafult message depending on the present state for collections.
    /// </summary>
    private static readonly Dictionary<ExtractionResultState, string> ResultMessageCollection;

    /// <summary>
    ///   Initializes the <see cref="ExtractionResultHelper" /> class.
    /// </summary>
    static ExtractionResultHelper()
    {
      // Every state has a single-archive message. Only ForcedUpToDate and NothingExtracted have
      // collection wording.
      ResultMessage = new Dictionary<ExtractionResultState, string>();
      ResultMessageCollection = new Dictionary<ExtractionResultState, string>();

      if (ResultMessage.Count == 0)
      {
        ResultMessage.Add(ExtractionResultState.Unspecified, Resources.UnspecifiedResultState);
        ResultMessage.Add(ExtractionResultState.CompleteExtracted, Resources.AllDecrypted);
        ResultMessage.Add(ExtractionResultState.ForcedUpToDate, Resources.ExtractionUpToDate);
        ResultMessage.Add(ExtractionResultState.NothingExtracted, Resources.NothingDecryptedLicense);
        ResultMessage.Add(ExtractionResultState.NotSelected, Resources.NoArchiveSelectedToExtract);
        ResultMessage.Add(ExtractionResultState.GeneralException, Resources.GeneralExceptionDisplayMessage);
      }

      if (ResultMessageCollection.Count == 0)
      {
        ResultMessageCollection.Add(ExtractionResultState.ForcedUpToDate, Resources.ExtractionUpToDateCollection);
        ResultMessageCollection.Add(ExtractionResultState.NothingExtracted, Resources.NothingDecryptedLicenseCollection);
      }
    }

    /// <summary>
    ///   Gets the message for a extract result sate taking into account whether the message is for a collection or
    ///   not.
    /// </summary>
    /// <param name="state">The state to receive the message for.</param>
    /// <param name="isCollectionRequesting">A value indicating whether the evaluation is for a collection.</param>
    /// <returns>The message.</returns>
    internal static string GetMessageForExtractResult(ExtractionResultState state, bool isCollectionRequesting = false)
    {
      var message = (string)null;

      // take a specific message for a collection when requesting a collction message
      if (isCollectionRequesting)
      {
        // A state with no collection entry, or a blank one, falls through to the single-archive
        // table.
        message = ResultMessageCollection.TryGetValue(state, out var messageDeterminedByCollection) ? messageDeterminedByCollection : (string)null;
      }

      // take default if nothing was found
      if (string.IsNullOrWhiteSpace(message))
      {
        // A state missing from both tables yields an empty string, never null.
        message = ResultMessage.TryGetValue(state, out var messageDeterminedBySingleEvaluation) ? messageDeterminedBySingleEvaluation : String.Empty; // default message
      }

      return message;
    }
    
    /// <summary>
    ///   Gets the message for extract result with exception.
    /// </summary>
    /// <param name="state">The state.</param>
    /// <param name="results">The results.</param>
    /// <returns>The message.</returns>
    internal static string GetMessageForExtractResultWithExcepetion(ExtractionResultState state, IEnumerable<IExtractionResult> results)
    {
      var exceptions = results.Where(x => x.Exception != null).ToList();

      if (!exceptions.Any())
      {
        // A null return tells callers to use the state's fixed message instead.
        return null;
      }

      DSDecryptAPIException mostImportant = null;

      // select the most important exception, i.e. the one with the highest priority
      foreach (var e in exceptions)
      {
        // Only DSDecryptAPIException takes part in the choice. Other exception types are ignored
        // here.
        if (e.Exception is DSDecryptAPIException apiException)
        {
          if (mostImportant == null)
          {
            mostImportant = apiException;
          }
          else
          {
            // A lower PriorityOrder value wins. On a tie, the first one found is kept.
            if (mostImportant.PriorityOrder > apiException.PriorityOrder)
            {
              mostImportant = apiException;
            }
          }
        }
      }

      // If exceptions exist but none is a DSDecryptAPIException, the general display message is
      // returned instead of null.
      return mostImportant?.Message ?? Resources.GeneralExceptionDisplayMessage;
    }
  }
}

using System;
using System.Collections.Generic;

namespace torneTec.Common.XILAPIAccess.Wrapper.XIL;

/// <summary>
/// Keeps repeated errors from flooding the user: the first occurrence of an error is shown, the
/// second shows the count with the note that no more messages follow, and later ones are only
/// counted until the error is reset.
/// </summary>
public class ErrorHandler
{
    private readonly Dictionary<string, ErrorOccurrence> occurrences = new Dictionary<string, ErrorOccurrence>();

    public ErrorOccurrence HandleMessage(string error, Action showMessage, Action<int> showNoMoreMessages = null)
    {
        ErrorOccurrence occurrence;
        lock (occurrences)
        {
            if (!occurrences.TryGetValue(error ?? string.Empty, out occurrence))
            {
                occurrence = new ErrorOccurrence();
                occurrences.Add(error ?? string.Empty, occurrence);
            }

            occurrence.Last++;
        }

        if (occurrence.Last == 1)
        {
            showMessage?.Invoke();
        }
        else if (occurrence.Last == 2)
        {
            showNoMoreMessages?.Invoke(occurrence.Last);
        }

        return occurrence;
    }

    public void Reset(string error)
    {
        lock (occurrences)
        {
            occurrences.Remove(error ?? string.Empty);
        }
    }

    public void ResetAll()
    {
        lock (occurrences)
        {
            occurrences.Clear();
        }
    }
}

/// <summary>
/// How often an error occurred since it was last reset.
/// </summary>
public class ErrorOccurrence
{
    public int Last { get; internal set; }
}

using System;

namespace torneTec.InstallationManager.Interfaces
{
    public interface IStatusBar
    {
        /// <summary>
        /// showProgressBar selects whether a progress bar is shown. OnFinishedLongRunningTask ends
        /// the state started here.
        /// </summary>
        void OnStartLongRunningTask(bool showProgressBar);

        void OnFinishedLongRunningTask();

        #region Public Events, Properties

        /// <summary>
        /// Main row text. See AdditionalInfo for when it appears next to the information icon.
        /// </summary>
        string Info { get; set; }

        /// <summary>
        /// Information text.
        /// If both Info and AdditionalInfo are set, the Info text will be displayed next to an information icon for a given time span.
        /// </summary>
        string AdditionalInfo { get; set; }

        /// <summary>
        /// Adds Information to the status line.
        /// If both the info and additionalInfo are specified, the Info text will be displayed next to an information icon for a given time span.
        /// </summary>
        /// <param name="info">Text of the main info row.</param>
        /// <param name="additionalInfo">Text of the additional info. If Info and additionalInfo are set, the Info text will be displayed next to an information icon for a given time span.</param>
        void AddInfo(string info, string additionalInfo);

        /// <summary>
        /// Adds Information to the status line.
        /// </summary>
        /// <param name="info">Text of the main info row.</param>
        /// <param name="additionalInfo">Text of the additional info. If Info and additionalInfo are set, the Info text will be displayed next to an information icon for a given time span.</param>
        /// <param name="durance">Timespan to display Info next to the information icon.</param>
        void AddInfo(string info, string additionalInfo, int durance);

        /// <summary>
        /// Clears the status line.
        /// </summary>
        void Clear();

        Boolean IsLocked { get; set; }

        Boolean IsHighlighted { get; set; }

        #endregion
    }
}

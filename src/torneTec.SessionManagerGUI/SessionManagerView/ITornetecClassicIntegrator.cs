namespace torneTec.SessionManagerGUI.SessionManagerView {
    /// <summary>
    /// Contract for linking this tool into a classic installation;
    /// CanModifyTornetecClassicAccordingly should be checked before Integrate or Disintegrate.
    /// </summary>
    interface ITornetecClassicIntegrator {
        // ------------------------------------------------------------------------------------------------
        #region Integration
        bool CanModifyTornetecClassicAccordingly();

        void Integrate();

        void Disintegrate();

        bool IsIntegrated();

        #endregion Integration
        // ------------------------------------------------------------------------------------------------
    }
}

namespace torneTec.Common
{
  public unsafe partial class DSCCOMWizardWrapper
  {
    /// <summary>
    /// Releases the native wizard, if there is one.
    /// </summary>
    void ph()
    {
      Module1.Release(m_pWizard);
      m_pWizard = null;
    }
  }
}

using System.Collections.Generic;
using System.Windows.Forms;

namespace torneTec.Common
{
  public unsafe partial class DSCPropSheetWizardWrapper
  {
    /// <summary>
    /// Creates the property sheet wizard with its pages.
    /// </summary>
    /// <param name="mode">The show mode of the wizard.</param>
    /// <param name="title">The title of the wizard.</param>
    /// <param name="propertyPages">The pages (controls, their Text is the page title) by priority;
    /// the page with the highest priority comes first. The map is emptied.</param>
    public void CreateWizard(WrWizardMode mode, string title, Dictionary<int, object> propertyPages)
    {
      CheckDisposed();
      qx();
      m_pWizard = Module1.CreatePropSheetWizard((int)mode, title);
      object page;
      while ((page = GetObjectWithHighestPriority(propertyPages)) != null)
      {
        Module1.AddWizardPage(m_pWizard, (Control)page);
      }
    }

    /// <summary>
    /// Shows the wizard modally.
    /// </summary>
    /// <returns>OK when the wizard was finished, Cancel when it was cancelled.</returns>
    public DialogResult ShowDialog()
    {
      CheckDisposed();
      if (m_pWizard == null)
      {
        return DialogResult.None;
      }
      return Module1.ShowWizard(m_pWizard);
    }

    /// <summary>
    /// Releases the native wizard, if there is one.
    /// </summary>
    void qx()
    {
      Module1.Release(m_pWizard);
      m_pWizard = null;
    }
  }
}

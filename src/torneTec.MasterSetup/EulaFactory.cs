/*
 * Turns EULA configuration entries into view models for the license dialogs, one model per entry,
 * in list order.
 */
using torneTec.SetupGen.MasterSetup.Core.Entities;
using torneTec.SetupGen.MasterSetup.ViewModels;
using System.Collections.Generic;

namespace torneTec.SetupGen.MasterSetup
{
    public class EulaFactory
    {
        /// <summary>
        /// A null list gives an empty list. Each model starts unchecked and is set up with Init
        /// before it is added.
        /// </summary>
        internal List<EulaViewModel2> CreateEulaModels(List<DsEulaConfiguration> dsEulaConfigurationsDvdConfig)
        {
            var eulaViewModels = new List<EulaViewModel2>();
            if (dsEulaConfigurationsDvdConfig != null)
            {
                foreach (var dsEulaConfiguration in dsEulaConfigurationsDvdConfig)
                {
                    var eulaViewModel = new EulaViewModel2
                    {
                        DialogTitle = dsEulaConfiguration.DlgTitle,
                        LoadDocumentName = dsEulaConfiguration.LoadFileName,
                        CheckBoxAgreeChecked = false
                    };
                    eulaViewModel.Init();
                    eulaViewModels.Add(eulaViewModel);
                }
            }

            return eulaViewModels;
        }
    }
}

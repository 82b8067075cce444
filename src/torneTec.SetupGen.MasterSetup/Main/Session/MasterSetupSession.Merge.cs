using torneTec.SetupGen.MasterSetup.Base.Events;
using torneTec.SetupGen.MasterSetup.Base.Interfaces;
using torneTec.SetupGen.MasterSetup.Core.Entities;
using torneTec.SetupGen.MasterSetup.Core.Enums;

namespace torneTec.SetupGen.MasterSetup.Main.Session
{
    public partial class MasterSetupSession : MsEvents, IMasterSetupSession
    {
        /// <summary>
        /// A feature that several instances share in one bootstrapper run stays selected when one
        /// of them selects it.
        /// </summary>
        private SelectionStateEnum MergeSelectionState(SelectionStateEnum existing, DsProductFeature feature)
        {
            var merged = new DsProductFeature { SelectionStatePf = existing };
            return merged.IsSelected && !feature.IsSelected ? existing : feature.SelectionStatePf;
        }
    }
}

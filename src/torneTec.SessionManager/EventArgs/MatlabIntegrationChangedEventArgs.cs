using System.ComponentModel;

namespace torneTec.SessionManager.EventArgs
{
    /// <summary>
    /// What changed in the MATLAB integrations: raised by the MATLAB integration manager as its PropertyChanged.
    /// </summary>
    public class MatlabIntegrationChangedEventArgs : PropertyChangedEventArgs
    {
        public MatlabIntegrationChangedEventArgs(string propertyName, string matlabRootPath)
            : base(propertyName)
        {
            this.MatlabRootPath = matlabRootPath;
        }

        public string MatlabRootPath { get; }

        public bool IntegrationAdded { get; set; }

        public bool IntegrationRemoved { get; set; }

        public bool PreferredAdded { get; set; }

        public bool PreferredRemoved { get; set; }
    }
}

/*
 * Contract to start a process and to ask whether it is running.
 */
namespace torneTec.Common.Help.HelpAbsLayerHelper.Interfaces
{
    public interface IProcessManager
    {
        void Start();
        
        bool IsRunning();
    }
}

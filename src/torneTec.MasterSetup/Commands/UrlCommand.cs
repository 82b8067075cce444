/*
 * Passes the parameter's string form to Process.Start; a null parameter or an empty string is
 * ignored.
 */
using System.Diagnostics;
using torneTec.SetupGen.MasterSetup.Commands.Base;

namespace torneTec.SetupGen.MasterSetup.Commands
{
    public class UrlCommand : BaseCommand
    {
        public void Execute(object parameter)
        {
            if (parameter == null)
            {
                return;
            }
            var param = parameter.ToString();
            if (string.IsNullOrEmpty(param))
            {
                return;
            }
            Process.Start(param);
        }
    }
}

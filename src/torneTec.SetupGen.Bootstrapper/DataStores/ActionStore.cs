using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Xml.Linq;
using torneTec.SetupGen.Bootstrapper.DataStores.Exceptions;
using torneTec.SetupGen.Bootstrapper.DataStores.Interfaces;
using torneTec.SetupGen.Bootstrapper.ErrorStates;
using Tornetec.SetupGen.Logging;

namespace torneTec.SetupGen.Bootstrapper.DataStores
{
    /// <summary>
    /// A program that the bootstrapper runs before or after the Windows Installer call (a row of
    /// the CT_BS_Actions table), when its condition holds.
    /// </summary>
    public class BsAction
    {
        public string Name { get; set; }

        public ActionExecutePoint ExecutePoint { get; set; }

        public string Condition { get; set; }

        public string Command { get; set; }

        public string Arguments { get; set; }

        /// <summary>
        /// A failing vital action stops the setup.
        /// </summary>
        public bool Vital { get; set; }
    }

    /// <summary>
    /// The actions of the product and the user's input (the --load file).
    /// </summary>
    public class ActionStore
    {
        private readonly List<BsAction> actions = new List<BsAction>();

        public IList<BsAction> Actions
        {
            get { return actions; }
        }

        /// <summary>
        /// Reads the --load file that the master setup writes: &lt;BootStrapperConfig&gt; with
        /// &lt;Property Name= Value=/&gt; elements, which set properties, and &lt;Feature Path=
        /// Selected=/&gt; elements; when there are features, only the selected ones are installed
        /// (the last part of the path names the feature by its ID or GUID). False when the file
        /// can't be read or selects an unknown feature.
        /// </summary>
        public bool LoadBootStrapperInput(string fileName)
        {
            try
            {
                XElement root = XElement.Load(fileName);
                foreach (XElement property in root.Elements("Property"))
                {
                    Globals.Properties.AddProperty((string)property.Attribute("Name"), (string)property.Attribute("Value") ?? string.Empty);
                }

                if (root.Elements("Feature").Any())
                {
                    Globals.Features.SelectFeatures(root.Elements("Feature")
                        .Where(f => (bool?)f.Attribute("Selected") ?? false)
                        .Select(f => ((string)f.Attribute("Path")).Split('\\').Last())
                        .ToList());
                }
            }
            catch (Exception ex)
            {
                Logger.Instance.LogErrorMessage("Can't load the configuration file <{0}>: {1}", fileName, ex.Message);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Runs the actions of the execute point whose condition holds. A program that returns
        /// 3010 or 1641 asks for a restart; any other nonzero result, or a program that can't be
        /// started, fails the action. False when a vital action failed.
        /// </summary>
        public bool Execute(ActionExecutePoint executePoint)
        {
            foreach (BsAction action in actions)
            {
                if ((action.ExecutePoint != executePoint) || !VariablePattern.EvaluateCondition(action.Condition))
                {
                    continue;
                }

                try
                {
                    Run(action);
                }
                catch (ActionExecutionException ex)
                {
                    ErrorState.ExecuteErrorLevel_4 = -1000;
                    Logger.Instance.LogErrorMessage("Action \"{0}\" failed: {1}", action.Name, ex.Message);
                    if (action.Vital)
                    {
                        return false;
                    }
                }
            }

            return true;
        }

        private static void Run(BsAction action)
        {
            string command = VariablePattern.ReplaceVariables(action.Command);
            string arguments = VariablePattern.ReplaceVariables(action.Arguments);
            Logger.Instance.LogInfoMessage("Running action \"{0}\": <{1}> <{2}>", action.Name, command, arguments);
            int exitCode;
            try
            {
                using (Process process = Process.Start(new ProcessStartInfo(command, arguments) { UseShellExecute = false }))
                {
                    process.WaitForExit();
                    exitCode = process.ExitCode;
                }
            }
            catch (Exception ex)
            {
                throw new ActionExecutionException("Can't start <" + command + ">.", ex);
            }

            Logger.Instance.LogInfoMessage("Action \"{0}\" returned {1}.", action.Name, exitCode);
            if (((uint)InstallErrors.ERROR_SUCCESS_REBOOT_REQUIRED == exitCode) || ((uint)InstallErrors.ERROR_SUCCESS_REBOOT_INITIATED == exitCode))
            {
                Globals.Properties.AddProperty("_BsActionRebootNeeded", "1");
            }
            else if (0 != exitCode)
            {
                throw new ActionExecutionException("Exit code " + exitCode + ".");
            }
        }
    }
}

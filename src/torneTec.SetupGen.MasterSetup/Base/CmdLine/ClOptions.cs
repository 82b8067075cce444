/*
 * Defines the command-line switches that the CommandLine library fills from the Option attributes,
 * with each long name such as --install mapped onto one property. The constructor sets the boolean
 * switches to false. The two path-like string options refuse a null or empty value by throwing
 * from their setters, and the remaining strings get no explicit default. MsCmdLineArgs creates one
 * instance per run and hands it to the parser.
 */
using System;
using CommandLine;

namespace torneTec.SetupGen.MasterSetup.Base.CmdLine
{
    public class ClOptions
    {
        public ClOptions()
        {
            
            // values
            Ignorependingreboot = false;
            NoReboot = false;
            Multiinstance = false;
            Configonly = false;
            Verbose = false;
            Uninstall = false;
            Repair = false;
            Modify = false;
            Install = false;
           
        }

        [Option("install", HelpText = "Install this Setup.")]
        public bool Install { get; set; }

        [Option("modify", HelpText = "Modify this Setup.")]
        public bool Modify { get; set; }

        [Option("repair", HelpText = "Repair this Setup.")]
        public bool Repair { get; set; }

        [Option("uninstall", HelpText = "Uninstall this Setup.")]
        public bool Uninstall { get; set; }

        private string dvdroot;
        [Option("dvdroot", HelpText = "Defines the path to the DVD Root to find the msi files for maintenance.")]
        public string Dvdroot
        {
            get
            {
                return dvdroot;
            }
            set
            {
                // An empty value throws instead of being stored, so Dvdroot reads back either as
                // null (never set) or as a non-empty string.
                if (String.IsNullOrEmpty(value))
                {
                    throw new Exception("A path is required for the --dvdroot option.");
                }

                dvdroot = value;
            }
        }

        /// <summary>
        /// Starts as an empty string rather than null, unlike dvdroot, so an unset --load reads
        /// back as empty.
        /// </summary>
        private string loadFileName = String.Empty;

        [Option("load", HelpText = "\"filename\"\r\nLoad the configuration file")]
        public string LoadFileName
        {
            get
            {
                return loadFileName;
            }
            set
            {
                // Same rule as Dvdroot: an empty filename throws and the previous value stays.
                if (String.IsNullOrEmpty(value))
                {
                    throw new Exception("A filename is required for the --load option.");
                }

                loadFileName = value;
            }
        }

        [Option("verbose", HelpText = "Activates verbose logging.")]
        public bool Verbose { get; set; }

        [Option("configonly", HelpText = "Activates configuration mode for recording without installing.")]
        public bool Configonly { get; set; }

        [Option("ignorependingreboot", HelpText = "Disables pending reboot check on application startup.")]
        public bool Ignorependingreboot { get; set; }

        [Option("noreboot", HelpText = "Does not request a reboot and does not reboot after installation.")]
        public bool NoReboot { get; set; }

        [Option("multiinstance", HelpText = "Allows the installation of more than one instance.")]
        public bool Multiinstance { get; set; }

        /// <summary>
        /// Unlike most options this one gets no default in the constructor, so it stays null until
        /// given; MsCmdLineArgs prints null as empty in its trace.
        /// </summary>
        [Option("logfolder", HelpText = "Additional folder where logfiles are copied.")]
        public string Logfolder { get; set; }

        //
        // BootStrapper *ONLY* internal commandline switches
        // These are used especially by the bootstrapper toolchain setups
        //

        [Option("test", HelpText = "BootStrapper Installation.")]
        public bool Test { get; set; }
    }
}

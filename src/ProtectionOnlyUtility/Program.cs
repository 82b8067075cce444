/*
 * Command-line entry point that chooses one action from at most one argument and runs it through
 * the remove and import classes, whose constructors do the actual work. No argument or -i removes
 * containers and then imports the embedded update. -d only removes, -recover removes and imports
 * with a service-restart fallback, and -? prints help. Any exception is printed and sets the
 * process exit code to -1, including the one raised for unrecognised or extra arguments.
 */
using ProtectionOnlyUtility.Properties;
using System;

namespace ProtectionOnlyUtility
{
    class Program
    {
        static void Main(string[] args)
        {

            try
            {
                bool arg_import = false;
                bool arg_delete = false;
                bool arg_help = false;
                bool arg_recover = false;

                // Two or more arguments, or a single unknown one, leave every flag false and fall
                // through to the final else, which throws.
                if (args.Length == 0)
                {
                    arg_import = true;
                }
                else if (args.Length == 1)
                {
                    if (args[0].Equals("-i"))
                    {
                        arg_import = true;
                    }
                    else if (args[0].Equals("-d"))
                    {
                        arg_delete = true;
                    }
                    else if (args[0].Equals("-recover"))
                    {
                        arg_recover = true;
                    }
                    else if (args[0].Equals("-?"))
                    {
                        arg_help = true;
                    }
                }

                if (arg_import)
                {
                    // Removal runs first, so a removal that throws stops the command before any
                    // import happens.
                    new RemoveProtectionOnly();
                    new ImportProtectionOnly();
                }
                else if (arg_delete)
                {
                    new RemoveProtectionOnly();
                }
                else if (arg_recover)
                {
                    // A removal failure is caught here instead of reaching the outer handler, so
                    // recovery can carry on.
                    bool deleteSucceded = true;
                    try
                    {
                        new RemoveProtectionOnly();
                    }
                    catch (Exception)
                    {
                        deleteSucceded = false;
                    }
                    if (!deleteSucceded)
                    {
                        // Without admin rights the tool only asks for a restart and skips the
                        // import, leaving the exit code at 0.
                        if (!Helper.checkForAdminRights())
                        {
                            System.Console.WriteLine(Resources.RestartRequested);
                        }
                        else
                        {
                            // A failed service restart is only reported. The import is still
                            // attempted, and if it throws, the outer handler prints the error.
                            if (!Helper.RestartCodemeterService())
                            {
                                System.Console.WriteLine(Resources.RestartRequested);
                            }
                            new ImportProtectionOnly();
                            System.Console.WriteLine(Resources.RecoverSuccessful);
                        }
                    }
                    else
                    {
                        new ImportProtectionOnly();
                        System.Console.WriteLine(Resources.RecoverSuccessful);
                    }
                }
                else if (arg_help)
                {
                    printHelp();
                }
                else
                {
                    throw new Exception("Wrong parameters. For help use -?");
                }
            }
            catch (Exception ex)
            {
                System.Console.WriteLine(ex.Message);
                Environment.ExitCode = -1;
            }
        }

        private static void printHelp()
        {
            System.Console.WriteLine();
            System.Console.WriteLine("Use exactly one of the following arguments:");
            System.Console.WriteLine("  -i\tImports a torneTec Crypt Container with a protection only license. Before that, all existing torneTec Crypt Container are removed.");
            System.Console.WriteLine("  -d\tRemoves all torneTec Crypt Container.");
        }
    }
}

using System;
using System.Collections;
using System.Text.RegularExpressions;

namespace Tornetec.SetupGen.RFAMCConfigurator
{
    /// <summary>
    /// CmdArgParser parses the command line argument strings
    /// </summary>
    public class CmdArgParser
    {
        /// <summary>
        /// The individual command line arguments come with a key and an argument list.
        /// For every key the argument list contains there can be more than one argument for a key.
        /// </summary>
        private readonly Hashtable parameters;

        /// <summary>
        /// Constructs a CmdArgParser from a string array.
        /// </summary>
        /// <param name="arguments"></param>
        public CmdArgParser(string[] arguments)
        {
            parameters = new Hashtable();
            // Each argument is split at a leading "-", "--" or "/" and at every "=" or ":", with
            // at most three parts. For "-cfg:C:\x" the parts are "", "cfg" and "C:\x", because the
            // limit keeps the drive colon inside the value.
            var splitter = new Regex(@"^-{1,2}|^/|=|:", RegexOptions.IgnoreCase | RegexOptions.Compiled);
            // The first group is lazy, so one optional leading quote and one optional trailing
            // quote are dropped and everything between them is kept.
            var remover = new Regex(@"^['""]?(.*?)['""]?$", RegexOptions.IgnoreCase | RegexOptions.Compiled);

            string currentKey = null;
            var currentArgs = new ArrayList();

            foreach (var argument in arguments)
            {
                // A bare value gives one part and a switch like "-del" gives two. Only an argument
                // that starts with "-" or "/" is split, so a value such as "C:\x" stays one part.
                var splitted = argument.StartsWith("-") || argument.StartsWith("/")
                    ? splitter.Split(argument, 3)
                    : new[] { argument };

                switch (splitted.Length)
                {
                    case 3:     // argument starts with a typical identifier like '-, --, /, //' and has a key and an argument

                        // A switch that was still collecting bare values is stored before the new
                        // key starts.
                        if (currentKey != null && !parameters.ContainsKey(currentKey))
                        {
                            parameters.Add(currentKey, currentArgs);
                            currentArgs = new ArrayList();
                        }

                        currentKey = splitted[1];

                        // We are finished when we have a value and we can continue with the rest of the arguments
                        splitted[2] = remover.Replace(splitted[2], "$1");
                        // The value is added to the list that is already open, so bare values
                        // collected for a pending key end up in the same list as this key's value.
                        currentArgs.Add(splitted[2]);

                        // Only the first occurrence of a key is stored
                        if (!parameters.ContainsKey(currentKey))
                        {
                            // If the key was already seen, the value is dropped because only the
                            // first occurrence is kept.
                            parameters.Add(currentKey, currentArgs);
                        }

                        // A key=value argument closes its key, so any following bare value is
                        // ignored until the next switch.
                        currentKey = null;
                        currentArgs = new ArrayList();
                        break;

                    case 2: // argument starts with a typical identifier like '-, --, /, //' and has no key

                        if (currentKey != null && !parameters.ContainsKey(currentKey))
                        {
                            parameters.Add(currentKey, currentArgs);
                            currentArgs = new ArrayList();
                        }

                        // A switch without a value stays open and collects the bare arguments that
                        // follow.
                        currentKey = splitted[1];
                        break;

                    case 1: // no key, just an argument

                        // All parameters must have a special identifier. 
                        // If no key was given skip this argument
                        if (currentKey == null) continue;

                        // Get rid of surrounding delimiters
                        splitted[0] = remover.Replace(splitted[0], "$1");

                        // An open key with no bare values is still stored, with an empty list, so
                        // a null lookup for it means the switch was absent.
                        currentArgs.Add(splitted[0]);
                        break;
                }
            }

            // No close tag was given, but we still need to store the currently parsed key in the parameters
            if (currentKey != null && !parameters.ContainsKey(currentKey))
            {
                // Keys are case-sensitive because the Hashtable uses default string comparison, so
                // "-CFG" does not match "cfg".
                parameters.Add(currentKey, currentArgs);
            }
        }

        /// <summary>
        /// Returns the hashtable with the arguments.
        /// </summary>
        public Hashtable Parameters => parameters;

        /// <summary>
        /// Convenient access to a specific parameter key.
        /// 
        /// "program.exe /+param1 value1 /+param2":
        /// 
        /// To get, e.g., the value of the "+param1" key use:
        /// 
        /// CmdArgParser cmdArgs = new CmdArgParser(args);
        /// ArrayList param1 = cmdArgs["+param1"];
        /// 
        /// param1 will be a list with one string "value1".
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public ArrayList this[string key] => (ArrayList)parameters[key];
    }
}

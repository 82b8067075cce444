using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;

using Microsoft.Win32;

namespace torneTec.SetupGen.Bootstrapper.DataStores
{
    /// <summary>
    /// Class used to replace the features, properties etc. in variable - strings.
    /// </summary>
    public static class VariablePattern
    {


        #region Replacing


        /// <summary>
        /// Replaces the properties, features, environment variables etc. in the given string.
        /// </summary>
        /// <param name="source">The string to be replaced.</param>
        /// <returns>The replaced string.</returns>
        public static string ReplaceVariables(string source)
        {
            // Null and empty input both give an empty string, so callers never get null back.
            if (string.IsNullOrEmpty(source))
            {
                return string.Empty;
            }

            // The whole string is rebuilt on every match, so each pass works on the result of the
            // previous substitution.
            StringBuilder resultStringBuilder = new StringBuilder(source);
            bool somethingToReplace;
            
            // Repeat until a pass finds no bracket pattern, so values that themselves contain
            // patterns are expanded as well.
            do
            {
                somethingToReplace = false;

                // Find pattern - for the capturing syntax used here see 
                // http://msdn.microsoft.com/en-us/library/bs2twtah(VS.80).aspx.
                // Regex: (?<Prefix>.*?)\[(?<ReplType>[%&?$#]?)(?<ReplPattern>[^\]\[]+)\](?<Postfix>.*)
                // Examples for properties:   [TEMP]           - Prefix: ""         ReplType: ""   ReplacementPattern: "TEMP"   Postfix: ""
                // Examples for features:     [&Feature1]      - Prefix: ""         ReplType: "&"  ReplacementPattern: "Feature1"   Postfix: ""
                // Examples for environment:  [%TEMP]          - Prefix: ""         ReplType: "%"  ReplacementPattern: "TEMP"       Postfix: ""
                // Examples for registry:     [$HKCR\Reg.key]  - Prefix: ""         ReplType: "$"  ReplacementPattern: "HKCR\Reg.key"   Postfix: ""
                // Examples for folders/files:[#c:\Windows]    - Prefix: ""         ReplType: "#"  ReplacementPattern: "c:\Windows" Postfix: ""
                // Examples for nontype syntax:[abc[TEMP]def]   - Prefix: "[abc"    ReplType: ""   ReplacementPattern: "TEMP"   Postfix: "def]"
                // Note: Replacment can occur multiple times, have to march any match.
                foreach (Match match in Regex.Matches(resultStringBuilder.ToString(), @"(?<Prefix>.*?)\[(?<ReplType>[%&?$#]?)(?<ReplPattern>[^\]\[]+)\](?<Postfix>.*)", RegexOptions.Singleline))
                {
                    somethingToReplace = true;

                    string prefix = match.Groups["Prefix"].Captures[0].ToString();
                    string upperCasedReplType = match.Groups["ReplType"].Captures[0].ToString();
                    string replPattern = match.Groups["ReplPattern"].Captures[0].ToString();
                    string postfix = match.Groups["Postfix"].Captures[0].ToString();

                    string replValue;
                    try
                    {
                        // Any failure while resolving a pattern sets the error level, is logged,
                        // and is rethrown to the caller.
                        replValue = Replace(upperCasedReplType, replPattern);
                    }
                    catch (Exception ex)
                    {
                        ErrorStates.ErrorState.GuiMsiErrorLevel_6 = -100000;
                        Tornetec.SetupGen.Logging.Logger.Instance.LogErrorMessage(@"Variable replace: can't replace pattern ""{0}"" of type ""{1}"", exception: ""{2}""", replPattern, upperCasedReplType, ex.Message);
                        throw;
                    }

                    // If the replace value still contains the current token, don´t replace it again (e.g. set property with name of the property).
                    if (replValue.Contains("[" + upperCasedReplType + replPattern + "]"))
                    {
                        somethingToReplace = false;
                        continue;
                    }

                    // The builder is cleared and refilled with prefix + value + postfix, so the
                    // text of this single match replaces the whole string.
                    resultStringBuilder.Length = 0;
                    resultStringBuilder.Append(prefix);
                    resultStringBuilder.Append(replValue);
                    resultStringBuilder.Append(postfix);
                }
            }
            while (somethingToReplace);

            Tornetec.SetupGen.Logging.Logger.Instance.LogTraceMessage(@"Replaced variables in string ""{0}"", result: ""{1}""", source, resultStringBuilder.ToString());

            return resultStringBuilder.ToString();
        }

        /// <summary>
        /// Replaces a single variable.
        /// </summary>
        /// <param name="typeStr">The type of the variable.</param>
        /// <param name="pattern">The pattern to be replaced.</param>
        /// <returns>The replacement string for the given type and pattern.</returns>
        private static string Replace(string typeStr, string pattern)
        {
            // The regex lets at most one type character through, so a longer type only arrives
            // through a different caller.
            if (1 < typeStr.Length)
            {
                throw new ArgumentException("type (\"" + typeStr + "\") must not be longer than one character.", "type");
            }

            if (pattern == null)
            {
                throw new ArgumentNullException("pattern", "pattern must not be null.");
            }

            if (pattern.Length == 0)
            {
                return string.Empty;
            }

            // An empty type maps to '\0', which selects a property lookup.
            char type = '\0';
            if (1 == typeStr.Length)
            {
                type = typeStr[0];
            }

            string result;
            // Unknown type characters are logged and resolve to an empty string; they do not
            // throw.
            switch (type)
            {
                case '\0':
                    result = ReplaceProperty(pattern);
                    break;
                case '&':
                    result = ReplaceFeatureInstallState(pattern);
                    break;
                case '?':
                    result = ReplaceFeatureInstallStateChanged(pattern);
                    break;
                case '%':
                    result = ReplaceEnvironmentVariable(pattern);
                    break;
                case '$':
                    result = ReplaceRegistryKey(pattern);
                    break;
                case '#':
                    result = ReplaceFolderOrFile(pattern);
                    break;
                default:
                    Tornetec.SetupGen.Logging.Logger.Instance.LogWarningMessage("Variable replace: ignoring unknown type \"{0}\".", type);
                    result = string.Empty;
                    break;
            }

            // The original token is rebuilt, for example "[&Feature1]", so a result that repeats
            // it or just echoes the pattern is not expanded again, which would loop.
            string strippedUpperCasedReplType = typeStr.Equals('\0'.ToString()) ? string.Empty : typeStr;
            string matchString = "[" + strippedUpperCasedReplType + pattern + "]";

            // Any other result is expanded recursively, so values may contain further patterns.
            if (!result.Contains(matchString) && !result.Equals(pattern))
            {
                result = ReplaceVariables(result);
            }

            return result;
        }

        /// <summary>
        /// Replaces a property.
        /// </summary>
        /// <param name="propertyName">The name of the property to be replaced.</param>
        /// <returns>The value of the property.</returns>
        private static string ReplaceProperty(string propertyName)
        {
            // A missing property becomes an empty string, not null.
            string result = Globals.Properties.GetProperty(propertyName);
            if (result == null)
            {
                return string.Empty;
            }

            return result;
        }

        /// <summary>
        /// Replaces a feature selection state.
        /// </summary>
        /// <param name="featureName">The UI name of the feature.</param>
        /// <returns>0 ( = the feature is selected neither before nor after changing the setup),</returns>
        /// <returns>1 ( = the feature was not selected but is going to be selected after changing the setup),</returns>
        /// <returns>2 ( = the feature is selected initially and is still going to be selected after changing the setup),</returns>
        /// <returns>3 ( = the feature is selected initially but is not going to be selected after changing the setup).</returns>
        public static string ReplaceFeatureInstallState(string featureName)
        {
            // A feature that is not found gives an empty string, which EvaluateCondition treats as
            // false.
            string result = string.Empty;
            Feature feature = Globals.Features.GetFeature(featureName);
            if (null != feature)
            {
                // The four branches cover every combination of the two flags, so a found feature
                // always gets a value from "0" to "3".
                if (!feature.OldInstallationState && !feature.NewSelectionState)
                {
                    // The feature is neither initially installed nor selected for installation
                    result = "0";
                }
                else if (!feature.OldInstallationState && feature.NewSelectionState)
                {
                    // The feature is not intially installed but is selected for installation
                    result = "1";
                }
                else if (feature.OldInstallationState && feature.NewSelectionState)
                {
                    // The feature is initially installed and is still selected for installation
                    result = "2";
                }
                else if (feature.OldInstallationState && !feature.NewSelectionState)
                {
                    // The feature is initially installed but is not selected for installation
                    result = "3";
                }

                Tornetec.SetupGen.Logging.Logger.Instance.LogTraceMessage(@"Feature selection difference for: ""{0}"" is: ""{1}""", feature.Package.Name, result);
            }
            else
            {
                result = string.Empty;
            }

            return result;
        }

        /// <summary>
        /// Replaces a feature selection state.
        /// </summary>
        /// <param name="featureName">The UI name of the feature.</param>
        private static string ReplaceFeatureInstallStateChanged(string featureName)
        {
            string result;

            // Returns "1" when ToBeInstalled differs from the initial state, "0" when it is the
            // same, and an empty string when the feature is not found.
            Feature feature = Globals.Features.GetFeature(featureName);
            if (null != feature)
            {
                // Return 1 if the feature is to be (de-)installed after the current GUIMSI session finished.
                if (feature.ToBeInstalled != feature.InitialSelectedOrTwinSelectedState)
                {
                    result = "1";
                }
                else
                {
                    // Else return 0
                    result = "0";
                }
            }
            else
            {
                result = string.Empty;
            }

            return result;
        }
        /// <summary>
        /// Replaces an environment variable.
        /// </summary>
        /// <param name="environmentVariableName">The name of the environment variable.</param>
        /// <returns>The value of the environment variable.</returns>
        private static string ReplaceEnvironmentVariable(string environmentVariableName)
        {
            // An empty string is returned when no variable with this name exists.
            string result = string.Empty;
            
            
            // First containt this string system system variables.
            IDictionary systemEnvVarsDictionary = Environment.GetEnvironmentVariables(EnvironmentVariableTarget.Machine);
            

            // First lets check environment variables from the process.
            // Environment.GetEnvironmentVariables is case insensitive, thus iterate over all environment variables.
            IDictionary processEnvVarsDictionary = Environment.GetEnvironmentVariables(EnvironmentVariableTarget.Process);
            // Names are compared after ToUpper, so "temp" and "TEMP" give the same match.
            foreach (DictionaryEntry envVarEntry in processEnvVarsDictionary)
            {
                if (((string)envVarEntry.Key).ToUpper() == environmentVariableName.ToUpper())
                {
                    result = (string)envVarEntry.Value;
                    if (null != result)
                    {
                        break;
                    }
                    else
                    {
                        result = string.Empty;
                        break;
                    }
                }
            }

            // Second, lets check the environment variables from the machine; a matching machine variable takes precedence.
            foreach (DictionaryEntry envVarEntry in systemEnvVarsDictionary)
            {
                if (((string)envVarEntry.Key).ToUpper() == environmentVariableName.ToUpper())
                {
                    result = (string)envVarEntry.Value;
                    if (null != result)
                    {
                        break;
                    }
                    else
                    {
                        result = string.Empty;
                        break;
                    }
                }
            }

            return result;
        }

        
        /// <summary>
        /// Replaces a registry key name.
        /// </summary>
        /// <param name="registryKeyName">The name of the registry key.</param>
        /// <returns>1, if the registry key exists; 0, otherwise.</returns>
        private static string ReplaceRegistryKey(string registryKeyName)
        {
            // Only the prefixes HKCU\, HKLM\ and HKCR\ are recognised; all three are five
            // characters long, which the Substring(5) below depends on.
            RegistryKey baseRegistryKey = null;
            if (registryKeyName.StartsWith(@"HKCU\"))
            {
                baseRegistryKey = Registry.CurrentUser;
            }
            else if (registryKeyName.StartsWith(@"HKLM\"))
            {
                baseRegistryKey = Registry.LocalMachine;
            }
            else if (registryKeyName.StartsWith(@"HKCR\"))
            {
                baseRegistryKey = Registry.ClassesRoot;
            }
            else
            {
                ErrorStates.ErrorState.ExecuteErrorLevel_4 = -1000;
                Tornetec.SetupGen.Logging.Logger.Instance.LogErrorMessage(@"Can't check registry key for existence: unknown registry base ""{0}"". Assuming the key does not exist.", registryKeyName);
                return "0";
            }

            // Example: "HKLM\Software\X\Val" gives the path "Software\X\Val".
            string registryPath = registryKeyName.Substring(5, registryKeyName.Length - 5);

            string registryValueName;
            // A trailing "\" means the key itself is checked, with no value name.
            if (registryPath.EndsWith(@"\"))
            {
                registryValueName = string.Empty;
            }
            else
            {
                // The part after the last "\" is the value name. Example: "Software\X\Val" gives
                // the key "Software\X" and the value "Val".
                int pathSeperatorIndex = registryPath.LastIndexOf(@"\");

                // With no separator, the whole string is a value directly under the hive.
                if (-1 == pathSeperatorIndex)
                {
                    registryValueName = registryPath;
                    registryPath = string.Empty;
                }
                else if (0 == pathSeperatorIndex)
                {
                    ErrorStates.ErrorState.ExecuteErrorLevel_4 = -1000;
                    Tornetec.SetupGen.Logging.Logger.Instance.LogErrorMessage(@"Ignoring double ""\"" in regKey: {0}.", registryKeyName);
                    registryValueName = registryPath.Substring(1);
                    registryPath = string.Empty;
                }
                else
                {
                    registryValueName = registryPath.Substring(pathSeperatorIndex + 1);
                    registryPath = registryPath.Substring(0, pathSeperatorIndex);
                }
            }

            RegistryKey checkRegistryKey = null;
            string result = "0";
            try
            {
                // An empty path checks the hive itself.
                if (0 != registryPath.Length)
                {
                    checkRegistryKey = baseRegistryKey.OpenSubKey(registryPath);
                }
                else
                {
                    checkRegistryKey = baseRegistryKey;
                }

                if (null != checkRegistryKey)
                {
                    // Value names are compared case-sensitively with ==.
                    if (0 != registryValueName.Length)
                    {
                        foreach (string valueName in checkRegistryKey.GetValueNames())
                        {
                            if (valueName == registryValueName)
                            {
                                result = "1";
                            }
                        }
                    }
                    else
                    {
                        result = "1";
                    }
                }
            }
            catch (Exception ex)
            {
                ErrorStates.ErrorState.ExecuteErrorLevel_4 = -1000;
                Tornetec.SetupGen.Logging.Logger.Instance.LogErrorMessage(@"Can't check registry key for existence: error accessing registry at ""{0}\{1}\{2}"", exception: ""{3}"". Assuming the key does not exist.", baseRegistryKey.Name, registryPath, registryValueName, ex.Message);
                Tornetec.SetupGen.Logging.Logger.Instance.LogErrorMessage("Stack trace: {0}", Tornetec.SetupGen.Logging.Logger.Instance.GetFullStackTrace(ex));
            }

            return result;
        }

        /// <summary>
        /// Replaces a folder or file.
        /// </summary>
        /// <param name="folderOrFileName">The name of the folder or file.</param>
        /// <returns>1, if the folder or file exists; 0, otherwise.</returns>
        private static string ReplaceFolderOrFile(string folderOrFileName)
        {
            string result = "0";
            
            // Remove trainling "\" that some people the because of some bizzare reasons add.
            folderOrFileName = folderOrFileName.TrimEnd(
            new char[]
            {
                '\\'
            });

            // The result is "1" if either a file or a directory exists at the path.
            if (File.Exists(folderOrFileName) || Directory.Exists(folderOrFileName))
            {
                result = "1";
            }

            return result;
        }

        #endregion





        #region Evaluating all replaced strings
        /// <summary>
        /// Evaluates the given string e.g. "TEST==TEST && TEST!=FALSE".
        /// </summary>
        /// <param name="condition">A string which has to replaced by VariablePattern.ReplaceVariables before.</param>
        /// <returns>True/False</returns>
        public static bool EvaluateCondition(string condition)
        {
            Tornetec.SetupGen.Logging.Logger.Instance.LogTraceMessage(@"Evaluate condition: ""{0}""", condition);
            // A null or empty condition counts as true.
            if ((null == condition) || (string.Empty == condition))
            {
                return true;
            }

            // Iterate first over "&&" conditions, than over "==" conditions.
            IList<string> restList = new List<string>();
            bool result;
            bool somethingEvaluated;
            string subString;
            string rest = condition;

            // First iterate of all "&&" conditions.
            do
            {
                somethingEvaluated = false;
                subString = string.Empty;
                int andPos = rest.IndexOf("&&");
                if (-1 != andPos)
                {
                    somethingEvaluated = true;
                    subString = rest.Substring(0, andPos).Trim();
                    rest = rest.Substring(andPos + 2, rest.Length - (andPos + 2)).Trim();
                    restList.Add(subString);
                }
            }
            while (somethingEvaluated);

            // Add the rest which contains no "&&" anymore to the restlist.
            restList.Add(rest);

            // Iterate of all elements from the restList to set the false flag if only one "==" condition failed.
            result = true;
            // Every part must hold for the result to be true; all parts are still evaluated after
            // one fails.
            foreach (string entry in restList)
            {
                string leftSide = string.Empty;
                string rightSide = string.Empty;

                // Search for "==".
                int equalPos = entry.IndexOf("==");
                // Search for "!=".
                int inequalPos = entry.IndexOf("!=");

                // "==" is searched before "!=", so a part that contains both is treated as an
                // equality test.
                if (-1 != equalPos)
                {
                    // Both sides are split before variables are replaced, so "==" inside a
                    // replaced value does not affect the split.
                    leftSide = entry.Substring(0, equalPos).Trim();
                    rightSide = entry.Substring(equalPos + 2, entry.Length - (equalPos + 2)).Trim();
                    leftSide = ReplaceVariables(leftSide);
                    rightSide = ReplaceVariables(rightSide);
                    result = result && (leftSide == rightSide);
                }
                else if (-1 != inequalPos)
                {
                    leftSide = entry.Substring(0, inequalPos).Trim();
                    rightSide = entry.Substring(inequalPos + 2, entry.Length - (inequalPos + 2)).Trim();
                    leftSide = ReplaceVariables(leftSide);
                    rightSide = ReplaceVariables(rightSide);
                    result = result && (leftSide != rightSide);
                }
                else
                {
                    // A part with no operator is false if its value is empty or "0", and true
                    // otherwise.
                    leftSide = entry;
                    leftSide = ReplaceVariables(leftSide).Trim();
                    if ((string.Empty == leftSide) || ("0" == leftSide))
                    {
                        result = false;
                    }
                }
            }

            Tornetec.SetupGen.Logging.Logger.Instance.LogTraceMessage(@"Evaluated condition: ""{0}"", result: ""{1}""", condition, result);
            return result;
        }
        

        #endregion
    }
}

using System;
using System.Linq;
using System.Collections.Generic;
using System.Text.RegularExpressions;

using ASAM.XIL.Interfaces.Testbench.MAPort;

using torneTec.Common.XILAPIInterfaces.Interfaces;
using torneTec.Common.XILAPIInterfaces.Interfaces.Model;

#pragma warning disable 1591

//suppressed warning "CA1062: In externally visible method ..., validate parameter ... is non-null before using it." to avoid it in every method.
//Reason: The rule results in many superfluous null checks for internal objects, that are never null.
#pragma warning disable CA1062

namespace torneTec.Common.XILAPIAccess.Wrapper.XIL
{
    /// <summary>
    /// Converts variable names between the model access port format and the ControlDesk format.
    /// </summary>
    internal class VariableNameConverter
    {
        private readonly IAPIInfo apiInfo;
        private GroupCollection groupCollection;
        private readonly ICollection<string> variableNames;
        private Regex reqularExpressionForVariableSubString;

        public VariableNameConverter(ICollection<string> variableNames, IAPIInfo apiInfo)
        {
            this.variableNames = variableNames;
            this.apiInfo = apiInfo;
        }

        /// <summary>
        /// Convert the variable name format used from the model access port to the format used in ControlDesk.
        /// </summary>
        /// <param name="variableNameMAPortFormat">variable name with the variable name format from the model access port.</param>
        /// <returns>variable name with the variable name format from ControlDesk.</returns>
        public string ConvertToControlDeskFormat(string variableNameMAPortFormat)
        {
            // The name is returned unchanged when no pattern is configured or the match does not
            // give exactly two groups.
            string variableNameControlDeskFormat = variableNameMAPortFormat;
            Regex regex = GetReqularExpressionForVariableSubString();
            if (regex != null)
            {
                Match m = regex.Match(variableNameMAPortFormat);

                if (m.Success && m.Groups.Count == 3)
                {
                    // Group 2 is the name without prefix; group 1 is the prefix that AddPrefixe
                    // puts back.
                    variableNameControlDeskFormat = m.Groups[2].Value;
                }
            }

            return variableNameControlDeskFormat;
        }

        /// <summary>
        /// Convert the variable name format used from the user using ControlDesk to the format used in the model access port
        /// </summary>
        /// <param name="variableName">variable name written in a format understandable by ControlDesk by the user.</param>
        /// <returns>variable name written in a format understandable by the model access port</returns>
        public string ConvertToMAPortFormat(string variableName)
        {
            string variableNameWithPrefixeMAPortFormat = variableName;

            // The matrix test comes first because a name like "m[1][2]" also matches the vector
            // pattern, with "m[1]" as its name.
            if (IsMatrixElement(variableNameWithPrefixeMAPortFormat))
            {
                // Uses the groups left by the last ParseRegExp call, so no other match may run
                // between the test and this call.
                variableNameWithPrefixeMAPortFormat = GetMatrixMAPortFormat();
            }
            else if (IsVectorElement(variableNameWithPrefixeMAPortFormat))
            {
                variableNameWithPrefixeMAPortFormat = GetVectorMAPortFormat();
            }

            // The prefix is added after the index format is applied, so it comes before the whole
            // formatted element name.
            variableNameWithPrefixeMAPortFormat = AddPrefixe(variableNameWithPrefixeMAPortFormat);

            return variableNameWithPrefixeMAPortFormat;
        }

        private string AddPrefixe(string variableName)
        {
            string variableNameWithPrefixe = string.Empty;

            string prefixe = GetPrefixe();
            if (!String.IsNullOrEmpty(prefixe))
            {
                variableNameWithPrefixe = prefixe + variableName;
            }
            else
            {
                variableNameWithPrefixe = variableName;
            }

            return variableNameWithPrefixe;
        }

        private string GetMatrixMAPortFormat()
        {
            string matrixName = groupCollection[1].Value;
            string row = groupCollection[2].Value;
            string column = groupCollection[3].Value;
            // The pattern allows only digits, but an index too large for int makes Parse throw.
            int rowInt = int.Parse(row);
            int columnInt = int.Parse(column);
            // The API format gets the name, then the row, then the column, as arguments 0, 1 and
            // 2.
            string matrixMAPortFormat = String.Format(apiInfo.SubElementMatrixFormat, matrixName, rowInt, columnInt);
            return matrixMAPortFormat;
        }

        private string GetPrefixe()
        {
            string prefixe = string.Empty;

            if (variableNames.Count > 0)
            {
                // All names are taken to share one prefix; only the first name is checked, and an
                // empty list gives no prefix.
                prefixe = GetPrefixe(variableNames.First());
            }

            return prefixe;
        }

        private string GetPrefixe(string variableName)
        {
            string prefixe = string.Empty;
            Regex regex = GetReqularExpressionForVariableSubString();
            if (regex != null)
            {
                Match m = regex.Match(variableName);

                if (m.Success && m.Groups.Count == 3)
                {
                    prefixe = m.Groups[1].Value;
                }
            }

            return prefixe;
        }

        private Regex GetReqularExpressionForVariableSubString()
        {
            string regex = apiInfo.VariableSubString;

            // Built once and cached; an empty pattern turns off all conversion, and a later change
            // of the API pattern is not picked up.
            if (reqularExpressionForVariableSubString == null && regex != string.Empty)
            {
                // Compiled, since the same pattern is matched against every variable name.
                reqularExpressionForVariableSubString = new Regex(regex, (RegexOptions.Compiled | RegexOptions.Singleline));
            }

            return reqularExpressionForVariableSubString;
        }

        private string GetVectorMAPortFormat()
        {
            string vectorName = groupCollection[1].Value;
            string index = groupCollection[2].Value;
            int indexInt = int.Parse(index);
            string vectorMAPortFormat = String.Format(apiInfo.SubElementVectorFormat, vectorName, indexInt);
            return vectorMAPortFormat;
        }

        private bool IsMatrixElement(string variableNameWithPrefixe)
        {
            return ParseRegExp(variableNameWithPrefixe, @"^(.*)\[(\d+)\]\[(\d+)\]$");
        }

        private bool IsVectorElement(string variableNameWithPrefixe)
        {
            return ParseRegExp(variableNameWithPrefixe, @"^(.*)\[(\d+)\]$");
        }

        private bool ParseRegExp(string value, string regularExpression)
        {
            Regex r = new Regex(regularExpression);
            Match m = r.Match(value);
            // Stores the groups for the Get...MAPortFormat methods even when the match fails.
            this.groupCollection = m.Groups;
            return m.Success;
        }
    }
}

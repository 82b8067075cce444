/*
 * Describes a trigger that fires on a condition expression, with an optional timeout and the delay
 * kept by TriggerInfo. The constructor stores every argument unchanged, and the properties expose
 * them read-only.
 */
using torneTec.Common.XILAPIInterfaces.Interfaces.Model.Trigger;
using System.Collections.Generic;

namespace torneTec.Common.XILAPIAccess.Model.Trigger
{
    public class ConditionTriggerInfo : TriggerInfo, IConditionTriggerInfo
    {
        #region Fields

        private readonly string condition;

        private readonly double timeout;

        private readonly bool timeoutEnabled;

        /// <summary>
        /// Only the reference is stored, so later changes the caller makes to the dictionary show
        /// through VariableMappings.
        /// </summary>
        private readonly IDictionary<string, string> variableMappings;

        #endregion Fields

        #region Constructors

        public ConditionTriggerInfo(string condition, bool timeoutEnabled, double timeout, double delay, IDictionary<string, string> variableMappings) : base(delay)
        {
            this.condition = condition;
            // TimeoutEnabled and Timeout are stored independently, and nothing ties one to the
            // other.
            this.timeoutEnabled = timeoutEnabled;
            this.timeout = timeout;
            this.variableMappings = variableMappings;
        }

        #endregion Constructors

        #region Properties

        public string Condition => condition;

        public double Timeout => timeout;

        public bool TimeoutEnabled => timeoutEnabled;

        public IDictionary<string, string> VariableMappings => variableMappings;

        #endregion Properties
    }
}

namespace torneTec.Common.XILAPIAccess.Model
{
    using System.Collections.Generic;

    using torneTec.Common.XILAPIInterfaces.Interfaces.Model;

    /// <summary>
    /// Contains information about available variables, raster (tasks) and I/O signals.
    /// </summary>
    /// <seealso cref="IVariableDescriptionInfos" />
    public class VariableDescriptionInfos : IVariableDescriptionInfos
    {
        private readonly IList<ITaskInfo> tasks;

        private readonly IList<IVariableInfo> variableInfos;

        /// <summary>
        /// Initializes a new instance of the <see cref="VariableDescriptionInfos"/> class.
        /// </summary>
        /// <param name="variableInfos">The information about the available variables.</param>
        /// <param name="tasks">The information about the available tasks.</param>
        public VariableDescriptionInfos(IList<IVariableInfo> variableInfos, IList<ITaskInfo> tasks)
        {
            // The lists are kept as references, not copied, so changes the caller makes to them
            // later show through this object.
            this.variableInfos = variableInfos;
            this.tasks = tasks;
        }

        /// <inheritdoc />
        public IList<ITaskInfo> Tasks
        {
            get
            {
                return this.tasks;
            }
        }

        /// <inheritdoc />
        public IList<IVariableInfo> VariableInfos
        {
            get
            {
                return this.variableInfos;
            }
        }
    }
}

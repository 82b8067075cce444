/*
 * Builds the list of variable descriptions that the model access port offers. The interface
 * property runs the public VariableInfos getter through parallelHelper.Execute and inside
 * targetTimeHelper.Lock. The getter reads every name from the port, builds a fresh
 * VariableNameConverter, clears the one-time warning flag and calls CreateVariableInfo for each
 * name. That call asks the port for data type, sizes, access flags and available tasks, reports
 * failures through messageHandlerWrapper, and maps the XIL data type to a scalar, vector, matrix
 * or string info object. The list, converter and flag are instance state rebuilt on each getter
 * call, so the getter must set them before CreateVariableInfo runs.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Collections.Generic;

using ASAM.XIL.Interfaces.Testbench.MAPort;
using ASAM.XIL.Interfaces.Testbench.Common.ValueContainer.Enum;

using torneTec.Common.XILAPIInterfaces.Interfaces;
using torneTec.Common.XILAPIInterfaces.Enums;
using torneTec.Common.XILAPIInterfaces.Interfaces.Model;

using torneTec.Common.XILAPIAccess.Messages;
using torneTec.Common.XILAPIAccess.Wrapper.Interfaces;
using torneTec.Common.XILAPIAccess.Exception;
using torneTec.Common.MessageHandler;

using DataType = ASAM.XIL.Interfaces.Testbench.Common.ValueContainer.Enum.DataType;
using Enums = torneTec.Common.XILAPIInterfaces.Enums;

#pragma warning disable 1591

//suppressed warning "CA1062: In externally visible method ..., validate parameter ... is non-null before using it." to avoid it in every method.
//Reason: The rule results in many superfluous null checks for internal objects, that are never null.
#pragma warning disable CA1062

namespace torneTec.Common.XILAPIAccess.Wrapper.XIL
{
    /// <summary>
    /// Class containing informations about variables.
    /// </summary>
    internal class VariableInfoWrapper : IVariableInfosWrapper
    {
        private readonly MAPortWrapper maPortWrapper;
        private readonly MessageHandlerWrapper messageHandlerWrapper;
        private readonly ParallelHelper parallelHelper;
        private readonly TargetTimeHelper targetTimeHelper;
        /// <summary>
        /// Replaced by a new list on every VariableInfos read; CreateVariableInfo appends to it, so
        /// lists returned earlier are not changed by later reads.
        /// </summary>
        private IList<IVariableInfo> variables;
        /// <summary>
        /// Rebuilt from the current port names on each getter call; CreateVariableInfo dereferences
        /// it, so it must not run before the getter has set it.
        /// </summary>
        private VariableNameConverter variableNameConverter;
        /// <summary>
        /// Keeps the missing AvailableTasks property message to one per rebuild rather than one per
        /// variable.
        /// </summary>
        private bool availableTaskExceptionShown;

        public VariableInfoWrapper(MAPortWrapper maPortWrapper, MessageHandlerWrapper messageHandlerWrapper, TargetTimeHelper targetTimeHelper, ParallelHelper parallelHelper)
        {
            this.maPortWrapper = maPortWrapper;
            this.messageHandlerWrapper = messageHandlerWrapper;
            this.parallelHelper = parallelHelper;
            this.targetTimeHelper = targetTimeHelper;
        }

        /// <summary>
        /// Gets a list of <see cref="IVariableInfo"/> objects.
        /// </summary>
        /// <returns>List of <see cref="IVariableInfo"/> objects.</returns>
        public IList<IVariableInfo> VariableInfos
        {
            get
            {
                // The names may be null; then the list gets capacity 0, no variable is created and
                // the empty-result message below is shown.
                IList<string> maPortVariablesInfos = maPortWrapper.ModelAccessPort.VariableNames;

                variables = new List<IVariableInfo>(maPortVariablesInfos != null ? maPortVariablesInfos.Count : 0);
                if (maPortVariablesInfos != null)
                {
                    // Cleared before the loop so that each rebuild may show the missing property
                    // message once again.
                    ResetAvailableTaskExceptionShown();
                    variableNameConverter = new VariableNameConverter(maPortVariablesInfos, maPortWrapper.APIInfo);
                    // The global task list is fetched once and shared by all variables, so each
                    // name is matched against the same snapshot.
                    List<ITaskInfo> globalTasks = maPortWrapper.Tasks;
                    foreach (var maPortVariablesInfo in maPortVariablesInfos)
                    {
                        CreateVariableInfo(maPortVariablesInfo, globalTasks);
                    }
                }

                // Covers both a port without names and a port whose variables were all skipped
                // because of errors or unsupported types.
                if (variables.Count == 0)
                {
                    IDS_NO_VARIABLE_INFOS messageKey = new IDS_NO_VARIABLE_INFOS();
                    messageHandlerWrapper.ShowMessage(messageKey, null);
                }

                return variables;
            }
        }

        /// <summary>
        /// Adds for a variable a suitable <see cref="torneTec.Common.XILAPIInterfaces.Interfaces.Model.IVariableInfo"/>.
        /// </summary>
        /// <param name="variableName">Name of variable.</param>
        private void CreateVariableInfo(string variableName, List<ITaskInfo> globalTasks)
        {
            DataType dataType;
            // Sizes default to 1 so that a scalar whose size query fails still gets valid values.
            ulong xSize = 1;
            ulong ySize = 1;
            bool isReadable;
            bool isWriteable;
            // Starts empty so that a failed task lookup still yields a variable, just with no
            // tasks.
            List<ITaskInfo> availableTasks = new List<ITaskInfo>();
            IVariableInfo variableInfo;

            try
            {
                // The port is queried with the name in port format; only after this call is the
                // name converted, and the converted name is used for messages and the info object.
                IMAPortVariableInfo variableInfoFromModelInstance = maPortWrapper.ModelAccessPort.GetVariableInfo(variableName);

                variableName = variableNameConverter.ConvertToControlDeskFormat(variableName);

                // Without a data type the variable cannot be mapped, so a failure here reports and
                // skips it.
                try
                {
                    dataType = variableInfoFromModelInstance.DataType;
                }
                catch (System.Exception exception)
                {
                    IDS_EXCEPTION_BY_GET_VARIABLES_DATA_TYPE messageKey = new IDS_EXCEPTION_BY_GET_VARIABLES_DATA_TYPE(variableName, MAPortWrapper.ExceptionMessage(exception));
                    messageHandlerWrapper.ShowMessage(messageKey, null);
                    return;
                }

                try
                {
                    xSize = variableInfoFromModelInstance.XSize;
                    ySize = variableInfoFromModelInstance.YSize;
                }
                catch (System.Exception exception)
                {
                    // When the data type's enum value lies from eFLOAT to eSTRING, the size error
                    // is ignored and the default sizes of 1 stay; for any other type the variable
                    // is reported and skipped.
                    if (dataType < DataType.eFLOAT || dataType > DataType.eSTRING) //even if this exception is thrown, scalars should be supported.
                    {
                        IDS_EXCEPTION_BY_GET_VARIABLES_INFO messageKey = new IDS_EXCEPTION_BY_GET_VARIABLES_INFO(variableName, MAPortWrapper.ExceptionMessage(exception));
                        messageHandlerWrapper.ShowMessage(messageKey, null);
                        return;
                    }
                }

                try
                {
                    isReadable = variableInfoFromModelInstance.Readable;
                    isWriteable = variableInfoFromModelInstance.Writeable;
                }
                catch (System.Exception exception)
                {
                    IDS_EXCEPTION_BY_GET_VARIABLES_INFO messageKey = new IDS_EXCEPTION_BY_GET_VARIABLES_INFO(variableName, MAPortWrapper.ExceptionMessage(exception));
                    messageHandlerWrapper.ShowMessage(messageKey, null);
                    return;
                }

                // Unlike the steps above, a failure here does not return: the variable is still
                // added, with the empty task list.
                try
                {
                    availableTasks = GetAvailableTaskInfos(variableName, variableInfoFromModelInstance, globalTasks);
                }
                catch (System.Exception exception)
                {
                    IDS_EXCEPTION_BY_GET_AVAILABLE_TASKS messageKey = new IDS_EXCEPTION_BY_GET_AVAILABLE_TASKS(variableName, MAPortWrapper.ExceptionMessage(exception));
                    messageHandlerWrapper.ShowMessage(messageKey, null);
                }
            }
            catch (System.Exception exception)
            {
                // Catches errors from the port lookup or the name conversion; the message carries
                // the name as converted so far, which is still the port format if conversion
                // failed.
                IDS_EXCEPTION_BY_GET_VARIABLES_INFO messageKey = new IDS_EXCEPTION_BY_GET_VARIABLES_INFO(variableName, MAPortWrapper.ExceptionMessage(exception));
                messageHandlerWrapper.ShowMessage(messageKey, null);
                return;
            }

            // Reached only when the data type, sizes and access flags were all read, since every
            // failure path above returns.
            variableInfo = CreateVariableInfoObject(variableName, dataType, xSize, ySize, isReadable, isWriteable, availableTasks);
            if (variableInfo != null)
            {
                variables.Add(variableInfo);
            }
        }

        /// <summary>
        /// Creates a <see cref="torneTec.Common.XILAPIInterfaces.Interfaces.Model.IVariableInfo"/> object with the given parameters.
        /// </summary>
        /// <param name="variableName">Variable name.</param>
        /// <param name="dataType">Actual data type of the model access port.</param>
        /// <param name="xSize">Vector size or matrix row size.</param>
        /// <param name="ySize">Matrix column size (in other cases unused).</param>
        /// <param name="isReadable">Variable could be read by automation.</param>
        /// <param name="isWriteable">Variable could be write by automation.</param>
        /// <returns>Instance of <see cref="torneTec.Common.XILAPIInterfaces.Interfaces.Model.IVariableInfo"/>.</returns>
        private IVariableInfo CreateVariableInfoObject(string variableName, DataType dataType, ulong xSize, ulong ySize, bool isReadable, bool isWriteable, List<ITaskInfo> availableTasks)
        {
            IVariableInfo variableInfo;
            // XIL floating point types map to DOUBLE, signed integers to LONG and unsigned
            // integers to ULONG, for scalar, vector and matrix forms alike.
            switch (dataType)
            {
                case DataType.eFLOAT:
                    variableInfo = new Model.ScalarVariableInfo(variableName, Enums.DataType.DOUBLE, isReadable, isWriteable, availableTasks, maPortWrapper.APIInfo.VariablePathSeperator);
                    break;
                case DataType.eBOOLEAN:
                    variableInfo = new Model.ScalarVariableInfo(variableName, Enums.DataType.BOOLEAN, isReadable, isWriteable, availableTasks, maPortWrapper.APIInfo.VariablePathSeperator);
                    break;
                case DataType.eINT:
                    variableInfo = new Model.ScalarVariableInfo(variableName, Enums.DataType.LONG, isReadable, isWriteable, availableTasks, maPortWrapper.APIInfo.VariablePathSeperator);
                    break;
                case DataType.eUINT:
                    variableInfo = new Model.ScalarVariableInfo(variableName, Enums.DataType.ULONG, isReadable, isWriteable, availableTasks, maPortWrapper.APIInfo.VariablePathSeperator);
                    break;
                case DataType.eBOOLEAN_VECTOR:
                    variableInfo = new Model.VectorVariableInfo(variableName, Enums.DataType.BOOLEAN, isReadable, isWriteable, xSize, availableTasks, maPortWrapper.APIInfo.VariablePathSeperator);
                    break;
                case DataType.eFLOAT_VECTOR:
                    variableInfo = new Model.VectorVariableInfo(variableName, Enums.DataType.DOUBLE, isReadable, isWriteable, xSize, availableTasks, maPortWrapper.APIInfo.VariablePathSeperator);
                    break;
                case DataType.eUINT_VECTOR:
                    variableInfo = new Model.VectorVariableInfo(variableName, Enums.DataType.ULONG, isReadable, isWriteable, xSize, availableTasks, maPortWrapper.APIInfo.VariablePathSeperator);
                    break;
                case DataType.eINT_VECTOR:
                    variableInfo = new Model.VectorVariableInfo(variableName, Enums.DataType.LONG, isReadable, isWriteable, xSize, availableTasks, maPortWrapper.APIInfo.VariablePathSeperator);
                    break;
                case DataType.eFLOAT_MATRIX:
                    // The matrix constructor receives ySize before xSize; a port reporting XSize 3
                    // and YSize 4 passes 4 and then 3.
                    variableInfo = new Model.MatrixVariableInfo(variableName, Enums.DataType.DOUBLE, isReadable, isWriteable, ySize, xSize, availableTasks, maPortWrapper.APIInfo.VariablePathSeperator);
                    break;
                case DataType.eBOOLEAN_MATRIX:
                    variableInfo = new Model.MatrixVariableInfo(variableName, Enums.DataType.BOOLEAN, isReadable, isWriteable, ySize, xSize, availableTasks, maPortWrapper.APIInfo.VariablePathSeperator);
                    break;
                case DataType.eUINT_MATRIX:
                    variableInfo = new Model.MatrixVariableInfo(variableName, Enums.DataType.ULONG, isReadable, isWriteable, ySize, xSize, availableTasks, maPortWrapper.APIInfo.VariablePathSeperator);
                    break;
                case DataType.eINT_MATRIX:
                    variableInfo = new Model.MatrixVariableInfo(variableName, Enums.DataType.LONG, isReadable, isWriteable, ySize, xSize, availableTasks, maPortWrapper.APIInfo.VariablePathSeperator);
                    break;
                case DataType.eSTRING:
                    // Strings get the fixed value 255 instead of xSize, so a size query failure
                    // does not affect them.
                    variableInfo = new Model.StringVariableInfo(variableName, Enums.DataType.STRING, isReadable, isWriteable, 255, availableTasks, maPortWrapper.APIInfo.VariablePathSeperator);
                    break;
                // Any other type is reported and gives null, which CreateVariableInfo checks so
                // that nothing is added.
                default:
                    IDS_VARIABLE_DATA_TYPE_NOT_SUPPORTED messageKey = new IDS_VARIABLE_DATA_TYPE_NOT_SUPPORTED(dataType.ToString(), variableName);
                    messageHandlerWrapper.ShowMessage(messageKey, null);
                    return null;
            }

            return variableInfo;
        }

        private List<ITaskInfo> GetAvailableTaskInfoFromVariableInfo(IMAPortVariableInfo variableInfo, List<ITaskInfo> globalTasks)
        {
            // Task names come by reflection from the runtime object; a null list would throw in
            // the loop below, and GetAvailableTaskInfos' caller would report that as a task lookup
            // error.
            IList<string> availableTasks = GetAvailableTaskNames(variableInfo);

            List<ITaskInfo> foundAvailableTasks = new List<ITaskInfo>();
            // The loop only reports names missing from the global list; the returned list is built
            // separately below.
            foreach (string availableTask in availableTasks)
            {
                ITaskInfo taskInfo = globalTasks.Find(task => task.Name == availableTask);
                if (taskInfo != null)
                {
                    foundAvailableTasks.Add(taskInfo);
                }
                else
                {
                    IDS_NO_TASK_FOUND_FOR_AVAILABLE_TASK messageKey = new IDS_NO_TASK_FOUND_FOR_AVAILABLE_TASK(availableTask, variableInfo.Name);
                    messageHandlerWrapper.ShowMessage(messageKey, null);
                }
            }

            List<ITaskInfo> taskInfos = new List<ITaskInfo>();
            // The result follows the order of globalTasks and holds each task once; available
            // names [B, A, X] with global tasks [A, B] give one message for X and the result [A,
            // B].
            taskInfos = globalTasks.FindAll(task => availableTasks.Contains(task.Name));

            return taskInfos;
        }

        /// <summary>
        /// Takes the first path segment of the name as the task name; with a separator of "/",
        /// "Task1/Model/x" selects the global task named "Task1", and the first match ends the
        /// search.
        /// </summary>
        private List<ITaskInfo> GetAvailableTaskInfoFromVariableName(string variableName, List<ITaskInfo> globalTasks)
        {
            List<ITaskInfo> result = new List<ITaskInfo>();

            foreach (ITaskInfo taskInfo in globalTasks)
            {
                // Empty entries are dropped, so a leading separator does not hide the first
                // segment; the split gives the same result on each pass of the loop.
                string[] substrs = variableName.Split(new string[] { maPortWrapper.APIInfo.VariablePathSeperator }, StringSplitOptions.RemoveEmptyEntries);
                if (substrs.Length > 0 && substrs[0] == taskInfo.Name)
                {
                    result.Add(taskInfo);
                    break;
                }
            }

            return result;
        }

        /// <summary>
        /// Reading tasks from the variable info takes precedence over deriving them from the name;
        /// when the API supports neither, the list stays empty.
        /// </summary>
        private List<ITaskInfo> GetAvailableTaskInfos(string variableName, IMAPortVariableInfo variableInfo, List<ITaskInfo> globalTasks)
        {
            List<ITaskInfo> availableTasks = new List<ITaskInfo>();
            if (maPortWrapper.APIInfo.SupportAvailableTasks)
            {
                availableTasks = GetAvailableTaskInfoFromVariableInfo(variableInfo, globalTasks);
            }
            else if (maPortWrapper.APIInfo.RasterContainsVariableGroupName)
            {
                availableTasks = GetAvailableTaskInfoFromVariableName(variableName, globalTasks);
            }

            return availableTasks;
        }

        /// <summary>
        /// The result is assigned inside the nested lambdas, so it stays null unless
        /// parallelHelper.Execute runs them.
        /// </summary>
        IList<IVariableInfo> IVariableInfosWrapper.VariableInfos
        {
            get
            {
                IList<IVariableInfo> result = null;

                parallelHelper.Execute(() =>
                {
                    targetTimeHelper.Lock(() =>
                    {
                        result = VariableInfos;
                    });
                }, APICall.GetVariables);

                return result;
            }
        }

        // Reset variables, which should be set only one time upon recreation of variable info objects
        private void ResetAvailableTaskExceptionShown()
        {
            availableTaskExceptionShown = false;
        }

        /// <summary>
        /// The public AvailableTasks property is looked up on the runtime type of the port's
        /// object; when it is absent, an empty list is returned.
        /// </summary>
        private IList<string> GetAvailableTaskNames(IMAPortVariableInfo variableInfo)
        {
            IList<string> availableTasks = new List<string>();

            Type variableInfoType = variableInfo.GetType();
            PropertyInfo availableTasksProperty = variableInfoType.GetProperty("AvailableTasks");

            if (availableTasksProperty != null)
            {
                // The value is cast to IList<string>; a value of another type throws here, and
                // GetAvailableTaskInfos' caller reports it as a task lookup error.
                availableTasks = (IList<string>)variableInfoType.InvokeMember("AvailableTasks", BindingFlags.Instance | BindingFlags.Public | BindingFlags.GetProperty, null, variableInfo, new object[] { });
            }
            else
            {
                // The flag limits this message to the first variable without the property in each
                // rebuild.
                if (!availableTaskExceptionShown)
                {
                    IDS_PROPERTY_AVAILABLE_TASKS_NOT_FOUND messageKey = new IDS_PROPERTY_AVAILABLE_TASKS_NOT_FOUND();
                    messageHandlerWrapper.ShowMessage(messageKey, null);
                    availableTaskExceptionShown = true;
                }
            }

            return availableTasks;
        }
    }
}

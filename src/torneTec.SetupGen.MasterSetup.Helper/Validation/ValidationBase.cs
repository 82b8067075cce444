using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using torneTec.SetupGen.MasterSetup.Core.Entities;
using torneTec.SetupGen.MasterSetup.Core.Enums;

namespace torneTec.SetupGen.MasterSetup.Helper.Validation
{
    /// <summary>
    /// Keeps the validation errors of a model by property.
    /// </summary>
    public class ValidationBase : INotifyDataErrorInfo
    {
        /// <summary>
        /// Maps a property name to its validation results. A derived class fills it and must then
        /// call OnErrorsChanged so that bound views ask GetErrors again.
        /// </summary>
        protected readonly ConcurrentDictionary<string, List<ValidationResult>> _modelErrors = new ConcurrentDictionary<string, List<ValidationResult>>();

        public event EventHandler<DataErrorsChangedEventArgs> ErrorsChanged;

        /// <summary>
        /// A property with a null or empty list counts as free of errors, so clearing its list is
        /// enough to turn HasErrors false.
        /// </summary>
        public bool HasErrors => _modelErrors.Any(e => e.Value != null && e.Value.Count > 0);

        public IEnumerable GetErrors(string propertyName)
        {
            List<ValidationResult> errors;
            // Returns the messages as a new list of strings. A null name or an unknown property
            // gives an empty list, never null.
            return propertyName != null && _modelErrors.TryGetValue(propertyName, out errors) ? errors.Select(e => e.ErrorMessage).ToList() : new List<string>();
        }

        protected void OnErrorsChanged(string propertyName)
        {
            ErrorsChanged?.Invoke(this, new DataErrorsChangedEventArgs(propertyName));
        }
    }

    /// <summary>
    /// The product sets are valid when at least one instance has something to do.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class IsValidActionRequiredAttribute : ValidationAttribute
    {
        public override bool IsValid(object value)
        {
            // Anything that is not a sequence of DsProductSet, null included, is invalid. For
            // example, sets whose instances are all Unchanged, NoAction or NoChanges fail, while a
            // single instance in any other state makes them pass.
            var sets = value as IEnumerable<DsProductSet>;
            return sets != null && sets.SelectMany(s => s.DsProductSetInstances).Any(i => i.UiActionState != InstallationActionStateEnum.NoChanges && i.UiActionState != InstallationActionStateEnum.NoAction && i.UiActionState != InstallationActionStateEnum.Unchanged);
        }
    }
}

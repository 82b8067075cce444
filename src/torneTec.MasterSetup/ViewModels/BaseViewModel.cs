/*
 * Common base for the setup's view models. It supplies Next, Back and Close commands that any page
 * can bind to, plus property change notification. Its Validate helper checks one property against
 * its data-annotation attributes and records at most one error message per property in the error
 * store inherited from ValidationBase.
 */
using torneTec.SetupGen.MasterSetup.Commands;
using torneTec.SetupGen.MasterSetup.Helper.Validation;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Runtime.CompilerServices;
using System.Windows.Input;

namespace torneTec.SetupGen.MasterSetup.ViewModels
{
    public class BaseViewModel : ValidationBase
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Default commands shared by derived view models; the setters let a page put in its own
        /// command.
        /// </summary>
        private ICommand _nextCommand = new NextButtonCommand();
        public ICommand __NextCommand
        {
            get { return _nextCommand; }
            set { _nextCommand = value; }
        }

        private ICommand _backCommand = new BackButtonCommand();
        public ICommand __BackCommand
        {
            get { return _backCommand; }
            set { _backCommand = value; }
        }

        private ICommand _closeCommand = new CloseButtonCommand();
        public ICommand __CloseCommand
        {
            get { return _closeCommand; }
            set { _closeCommand = value; }
        }

        /// <summary>
        /// CallerMemberName fills in the calling property's name, so a setter can call this without
        /// an argument.
        /// </summary>
        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Validates property and updates error collection
        /// </summary>
        /// <param name="value">new value</param>
        /// <param name="instance">property owner</param>
        /// <param name="propertyName">property name</param>
        protected bool Validate(string value, object instance = null, [CallerMemberName] string propertyName = "")
        {
            //reset errors
            if (_modelErrors.TryRemove(propertyName, out List<ValidationResult> _))
                OnErrorsChanged(propertyName);

            var results = new List<ValidationResult>();
            var isValid = true;
            if (instance == null) instance = this;
            // MemberName must name a public property of instance, or Validator throws
            // ArgumentException. The value passed in is checked against that property's
            // attributes; the property itself is not read.
            var context = new ValidationContext(instance) { MemberName = propertyName };
            if (!Validator.TryValidateProperty(value, context, results))
            {
                if (results.Count > 0)
                {
                    // Only the first failure is kept, so a property that breaks two rules shows
                    // one message. An existing entry is replaced rather than appended to.
                    _modelErrors.AddOrUpdate(propertyName, new List<ValidationResult> { new ValidationResult(results[0].ErrorMessage) },
                        (key, existingVal) =>
                        {
                            return new List<ValidationResult> { new ValidationResult(results[0].ErrorMessage) };
                        });
                    // Raised when an error is added; removing an error above raises its own event.
                    OnErrorsChanged(propertyName);
                    isValid = false;
                }
            }
            // True when the value passes, and also when validation fails without producing any
            // result.
            return isValid;
        }
    }
}

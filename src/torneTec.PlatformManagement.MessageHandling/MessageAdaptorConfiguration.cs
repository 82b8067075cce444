using System;
using System.ComponentModel;
using torneTec.InterfaceDefinitions.PlatformManagement;

namespace torneTec.PlatformManagement.MessageHandling
{
    /// <summary>
    /// Configuration class for Message Adaptors
    /// </summary>
    public class MessageAdaptorConfiguration : IMessageAdaptorConfiguration, INotifyPropertyChanged
    {
        private readonly Func<string, object, bool> _propertyValidator;

        /// <summary>
        /// Starts at -1. Assigning -1 again does nothing and is never validated, because the setter
        /// returns early when the value is unchanged.
        /// </summary>
        private int _pollingInterval = -1;

        /// <summary>
        /// Initializes a new instance of the <see cref="MessageAdaptorConfiguration"/> class.
        /// </summary>
        /// <param name="propertyValidator">The property validator.</param>
        public MessageAdaptorConfiguration(Func<string, object, bool> propertyValidator)
        {
            _propertyValidator = propertyValidator;
        }

        /// <summary>
        /// Gets or sets the polling interval in milliseconds.
        /// </summary>
        /// <value>
        /// The polling interval.
        /// </value>
        public int PollingInterval
        {
            get { return _pollingInterval; }
            set
            {
                // An unchanged value neither runs the validator nor raises PropertyChanged.
                if (_pollingInterval != value)
                {
                    // With no validator, any value is accepted, including zero or negative ones.
                    if (_propertyValidator != null)
                    {
                        // The validator receives the property name as text. A false result throws
                        // and keeps the previous interval.
                        if (_propertyValidator("PollingInterval", value))
                        {
                            _pollingInterval = value;
                            OnPropertyChanged("PollingInterval");
                        }
                        else
                        {
                            throw new ArgumentException("Invalid polling interval");
                        }
                    }
                    else
                    {
                        _pollingInterval = value;
                        OnPropertyChanged("PollingInterval");
                    }
                }
            }
        }

        /// <summary>
        /// Sends notification to inform the framework about the changed value.
        /// </summary>
        /// <param name="propertyName">Name of the changed property</param>
        protected void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Property change notification event
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
    }
}

using System;
using System.Collections.Generic;
using System.Linq;
using torneTec.InterfaceDefinitions.PlatformManagement;
using torneTec.InterfaceDefinitions.PlatformManagement.ClibAccess;
using torneTec.PlatformManagement.Foundation.Utils;

namespace torneTec.PlatformManagement.MessageHandling
{
    /// <summary>
    /// A utility class that helps to read platform message from message module.
    /// </summary>
    public class MessageModuleHelper : DisposableClass
    {
        /// <summary>
        /// The message board index
        /// </summary>
        private int boardIndex = -1;

        #region Constants
        /// <summary>
        /// For these message ids, the parameters become the platform alias followed by only the
        /// first raw parameter. All other ids keep every parameter.
        /// </summary>
        private const int IDS_CPU_OVERTEMP = 15;
        private const int IDS_SECURED_MODE_RUNNING = 17;
        private const int IDS_MODULE_NOT_BOOTED = 20;
        /// <summary>
        /// Every message built here carries these fixed module numbers and the tag below, whatever
        /// its message id.
        /// </summary>
        private const int MSG_MAIN_MODULE_NO = 6;
        private const int MSG_SUB_MODULE_NO = 1827;
        #endregion Constants

        #region Variables
        private IMessagePlatformInfo _platformInfo;
        private readonly Guid CHECK_ERROR_MSG_TAG_GUID = new Guid("7EE2853B-3DE7-476d-B688-0C1678D665A1");
        #endregion Variables

        /// <summary>
        /// Initializes a new instance of the <see cref="MessageModuleHelper"/> class.
        /// </summary>
        /// <param name="boardIndex">Index of the board.</param>
        /// <param name="conType">Type of the con.</param>
        /// <param name="platformInfo">The platform information.</param>
        public MessageModuleHelper(int boardIndex, ConnectionType conType, IMessagePlatformInfo platformInfo)
        {
            PlatformInfo = platformInfo;
            this.boardIndex = boardIndex;
            ConnectionType = conType;
            // Both counters start at zero, so the first poll hands zero to the board for each.
            MessageCounter = 0;
            ExceptionOffset = 0;
        }

        #region Properties

        /// <summary>
        /// Gets the index of the board.
        /// </summary>
        /// <value>
        /// The index of the board.
        /// </value>
        protected int BoardIndex
        {
            get { return boardIndex; }
        }

        /// <summary>
        /// Gets or sets the message counter.
        /// </summary>
        /// <value>
        /// The message counter.
        /// </value>
        protected uint MessageCounter { get; set; }

        /// <summary>
        /// Gets or sets the exception offset.
        /// </summary>
        /// <value>
        /// The exception offset.
        /// </value>
        protected uint ExceptionOffset { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the counter should be reset.
        /// </summary>
        /// <value>
        /// <c>true</c> if the counters should be reset; otherwise, <c>false</c>.
        /// </value>
        public bool ResetCounter { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this helper is enabled.
        /// </summary>
        /// <value>
        /// <c>true</c> if enabled; otherwise, <c>false</c>.
        /// </value>
        public bool Enabled { get; set; }

        /// <summary>
        /// Gets the type of CLIB access connection.
        /// </summary>
        /// <value>
        /// The type of the CLIB access connection.
        /// </value>
        protected ConnectionType ConnectionType { get; private set; }

        /// <summary>
        /// Gets the platform information.
        /// </summary>
        /// <value>
        /// The platform information.
        /// </value>
        public IMessagePlatformInfo PlatformInfo
        {
            get { return _platformInfo; }
            private set
            {
                _platformInfo = value;
            }
        }
        #endregion Properties

        /// <summary>
        /// Creates the message from a CLIB message item.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <returns>EncodedPlatformMessage.</returns>
        protected EncodedPlatformMessage CreateMessage(IClibAccessMessage item)
        {
            var displayMode = GetDisplayMode(item);
            var errorClass = GetErrorClass(item);

            var messageParameters = new List<object>();
            // ElementAt(0) throws if one of the listed ids arrives with no parameters.
            switch (item.MessageID)
            {
                case IDS_CPU_OVERTEMP:
                case IDS_SECURED_MODE_RUNNING:
                case IDS_MODULE_NOT_BOOTED:
                    {
                        messageParameters.Add(PlatformInfo.MessageAlias);
                        messageParameters.Add(item.MessageParameters.ElementAt(0));
                        break;
                    }
                default:
                    {
                        foreach (var item1 in item.MessageParameters)
                        {
                            messageParameters.Add(item1);
                        }
                        break;
                    }
            }

            // MessageText is the first raw parameter, or null when the item has none.
            var mes = new EncodedPlatformMessage
            {
                MessageText = item.MessageParameters.FirstOrDefault(),
                ParameterList = messageParameters,
                PlatformInfo = PlatformInfo,
                DisplayMode = displayMode,
                ErrorClass = errorClass,
                MainModuleNumber = MSG_MAIN_MODULE_NO,
                SubModuleNumber = MSG_SUB_MODULE_NO,
                MessageId = item.MessageID,
                Tag = CHECK_ERROR_MSG_TAG_GUID,
            };
            return mes;
        }

        /// <summary>
        /// Gets the type of the display mode.
        /// </summary>
        /// <param name="msg">The MSG.</param>.
        /// <returns>MessageDisplayMode.</returns>
        private static MessageDisplayMode GetDisplayMode(IClibAccessMessage msg)
        {
            // Severity 0 or below is only stored. A positive severity is shown, and is also stored
            // when ShowDialog is set.
            var displayMode = MessageDisplayMode.Store;

            if (msg.Severity > 0)
            {
                if (msg.ShowDialog)
                {
                    displayMode = MessageDisplayMode.ShowAndStore;
                }
                else
                {
                    displayMode = MessageDisplayMode.Show;
                }
            }

            return displayMode;
        }

        /// <summary>
        /// Gets the type of the error.
        /// </summary>
        /// <param name="msg">The MSG.</param>
        /// <returns>MessageErrorClass.</returns>
        private static MessageErrorClass GetErrorClass(IClibAccessMessage msg)
        {
            // Severity 2 to 5 maps to warning, error, hardware error and internal error. Any other
            // value, including 0 and 1, stays information.
            var messageErrorClass = MessageErrorClass.ConnectorInformation;

            switch (msg.Severity)
            {
                case 2:
                    {
                        messageErrorClass = MessageErrorClass.ConnectorWarning;
                        break;
                    }
                case 3:
                    {
                        messageErrorClass = MessageErrorClass.ConnectorError;
                        break;
                    }
                case 4:
                    {
                        messageErrorClass = MessageErrorClass.HardwareError;
                        break;
                    }
                case 5:
                    {
                        messageErrorClass = MessageErrorClass.InternalError;
                        break;
                    }
            }

            return messageErrorClass;
        }

        /// <summary>
        /// Checks the platform errors.
        /// </summary>
        /// <param name="platformAccess">The platform access.</param>
        /// <param name="errorBuffer">The error buffer.</param>
        /// <returns>List&lt;IClibAccessMessage&gt;.</returns>
        protected List<IClibAccessMessage> CheckCommonErrors(IClibPlatformAccess platformAccess, ref IList<object> errorBuffer)
        {
            var errors = new List<IClibAccessMessage>();

            // Check for management errors
            try
            {
                // The three checks run in this order. If one throws ClibAccessException, the later
                // ones are skipped, the text goes to errorBuffer, and results gathered so far are
                // still returned.
                var parameterErrors = platformAccess.CheckParameters();
                errors.AddRange(parameterErrors);

                var exceptionErrors = platformAccess.CheckExceptions();
                errors.AddRange(exceptionErrors);

                // ResetCounter is passed only to the message-module check and cleared right after
                // it returns. If that check throws, the flag stays set for the next poll.
                var msgModErrors = platformAccess.CheckMessageModule(ResetCounter);
                ResetCounter = false;
                errors.AddRange(msgModErrors);
            }
            catch (ClibAccessException e)
            {
                errorBuffer.Add(e.Message);
            }

            return errors;
        }

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources.
        /// </summary>
        /// <param name="disposing"><c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }

        /// <summary>
        /// Checks the error.
        /// </summary>
        /// <param name="clibAccess">The CLIB access.</param>
        /// <param name="messageBuffer">The message buffer.</param>
        /// <param name="errorBuffer">The error buffer.</param>
        public virtual void CheckError(IClibAccessManagement clibAccess,
            ref IList<IPlatformMessage> messageBuffer, ref IList<object> errorBuffer)
        {
            // A disabled helper adds nothing to either buffer, not even the unreachable notice.
            if (Enabled)
            {
                // The access wrapper is created and disposed again on every poll.
                using (var wrapper = new ClibAccessHelper(BoardIndex, ConnectionType, clibAccess))
                {
                    // Missing access or an unplugged board falls through to the unreachable
                    // notice. Once the board is plugged, the return below skips that notice even
                    // when the attempt failed.
                    if (wrapper.PlatformAccess != null && wrapper.PlatformAccess.GetPlugState())
                    {
                        try
                        {
                            // The counters are written before the checks and read back after them,
                            // so the next poll hands on whatever values the board holds after this
                            // one.
                            wrapper.PlatformAccess.SetBoardProperty("MessageCounter",
                                    MessageCounter);
                            wrapper.PlatformAccess.SetBoardProperty("ExceptionOffsetAddress",
                                ExceptionOffset);

                            var errors = CheckCommonErrors(wrapper.PlatformAccess, ref errorBuffer);

                            // Convert.ToUInt32 throws OverflowException or FormatException for
                            // values outside uint, and only ClibAccessException is caught here.
                            MessageCounter =
                                Convert.ToUInt32(wrapper.PlatformAccess.GetBoardProperty("MessageCounter"));
                            ExceptionOffset =
                                Convert.ToUInt32(
                                    wrapper.PlatformAccess.GetBoardProperty("ExceptionOffsetAddress"));

                            // Messages are added only after both counters were read back. A
                            // ClibAccessException before this point drops this poll's messages.
                            foreach (var item in errors)
                            {
                                var mes = CreateMessage(item);
                                messageBuffer.Add(mes);
                            }
                        }
                        catch (ClibAccessException e)
                        {
                            errorBuffer.Add(e.Message);
                        }
                        return;
                    }

                    errorBuffer.Add(string.Format("Platform {0} is unreachable", PlatformInfo.MessageAlias));
                }
            }
        }

        /// <summary>
        /// Same poll as CheckError, but on access the caller supplies and keeps. It does not look
        /// at Enabled and does nothing when platformAccess is null.
        /// </summary>
        public virtual void CheckError2(ref IClibPlatformAccess platformAccess,
            ref IList<IPlatformMessage> messageBuffer, ref IList<object> errorBuffer)
        {
            if (platformAccess != null)
            {
                try
                {
                    if (platformAccess != null && platformAccess.GetPlugState())
                    {
                        // A pending reset zeroes the exception offset before it is written. The
                        // message counter is reset only through the flag passed to
                        // CheckMessageModule.
                        ExceptionOffset = ResetCounter ? 0 : ExceptionOffset;
                        platformAccess.SetBoardProperty("MessageCounter",
                                                                 MessageCounter);
                        platformAccess.SetBoardProperty("ExceptionOffsetAddress",
                                                        ExceptionOffset);

                        var errors = CheckCommonErrors(platformAccess, ref errorBuffer);

                        MessageCounter =
                            Convert.ToUInt32(platformAccess.GetBoardProperty("MessageCounter"));
                        ExceptionOffset =
                            Convert.ToUInt32(
                                platformAccess.GetBoardProperty("ExceptionOffsetAddress"));

                        foreach (var item in errors)
                        {
                            var mes = CreateMessage(item);
                            messageBuffer.Add(mes);
                        }
                    }
                    else
                    {
                        // A ClibAccessException from GetPlugState is caught below and reported in
                        // place of this notice.
                        errorBuffer.Add(string.Format("Platform {0} is unreachable",
                                                      PlatformInfo.MessageAlias));
                    }
                }
                catch (ClibAccessException e)
                {
                    errorBuffer.Add(e.Message);
                }
            }
        }
    }
}

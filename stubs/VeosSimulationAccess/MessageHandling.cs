// Stand-in for the VEOS simulation access API: the kernel's messages as 012's VeosMessageAdaptor
// reads them (VeosAccessFactory.Instance.MessageReceived).
using System;
using System.Collections.Generic;

namespace torneTec.Common.ProductApis.VeosSimulationAccess.MessageHandling
{
    public enum VeosAccessMessageType { NewMessage, NewContext, EnterChildContext, ExitChildContext }

    public enum VeosAccessMessageDialogFormatType { Logger, Text, YesNo, YesNoCancel, OkCancel, AbortRetryIgnore, RetryCancel, YesNoCancelRetry }

    public enum VeosAccessMessageSeverityType { Unknown, Completion, Information, Warning, Error, Fatal, Debug }

    public interface IVeosAccessMessageParameter
    {
        string Value { get; }
    }

    public interface IVeosAccessMessage
    {
        int MainModuleNumber { get; }
        int SubModuleNumber { get; }
        int MessageCode { get; }
        string ModuleName { get; }
        VeosAccessMessageDialogFormatType DialogFormat { get; }
        VeosAccessMessageSeverityType Severity { get; }
        IEnumerable<IVeosAccessMessageParameter> Parameters { get; }
    }

    public class VeosAccessMessageEventArgs : EventArgs
    {
        public IVeosAccess Sender { get; set; }
        public VeosAccessMessageType MessageType { get; set; }
        public IVeosAccessMessage Message { get; set; }
    }

    /// <summary>A kernel message: its text is its one parameter.</summary>
    internal class VeosAccessMessage : IVeosAccessMessage, IVeosAccessMessageParameter
    {
        public int MainModuleNumber { get { return 6; } }
        public int SubModuleNumber { get { return 1842; } }
        public int MessageCode { get; set; } = 100;
        public string ModuleName { get { return "VEOS"; } }
        public VeosAccessMessageDialogFormatType DialogFormat { get { return VeosAccessMessageDialogFormatType.Logger; } }
        public VeosAccessMessageSeverityType Severity { get; set; }
        public string Value { get; set; }
        public IEnumerable<IVeosAccessMessageParameter> Parameters { get { return new[] { this }; } }
    }
}

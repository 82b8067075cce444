using System.Net.Sockets;
using System.Text;

namespace torneTec.Common.Help.HelpAbsLayerHelper.Communication
{
	public class StateObject
	{
		// Size of receive buffer.	
		public const int BufferSize = 4096;

		// Client socket.	
		public Socket WorkSocket;

		// Receive buffer.	
		public byte[] Buffer = new byte[BufferSize];

		public StateObject()
		{
			WorkSocket = null;
			DataStringBuilder = new StringBuilder();
		}

		// Received data string.	
		public StringBuilder DataStringBuilder { get; }
	}
}

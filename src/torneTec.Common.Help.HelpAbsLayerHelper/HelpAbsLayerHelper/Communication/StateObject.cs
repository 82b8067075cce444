using System.IO;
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

		// Received bytes of all reads.	
		public readonly MemoryStream ReceivedBytes = new MemoryStream();

		public StateObject()
		{
			WorkSocket = null;
			DataStringBuilder = new StringBuilder();
		}

		// Received data string.	
		public StringBuilder DataStringBuilder { get; }
	}
}

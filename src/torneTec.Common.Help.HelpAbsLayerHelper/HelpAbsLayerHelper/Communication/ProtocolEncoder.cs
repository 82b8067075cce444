/*
 * Frames a string for the socket classes. The frame holds the version as an int, the checksum
 * length plus payload length as an int, the checksum length as an int, the SHA-1 hash of the UTF-8
 * payload, and then the payload bytes. Ints are written with BitConverter, which ProtocolDecoder
 * also uses to read them, so both ends agree on byte order. Null or empty input and any version
 * other than 1 return false with a null array.
 */
using System;
using System.Security.Cryptography;

using torneTec.Common.Help.HelpAbsLayerHelper.Communication.Interfaces;
using torneTec.Common.Help.HelpAbsLayerHelper.Logging;

namespace torneTec.Common.Help.HelpAbsLayerHelper.Communication
{
	public class ProtocolEncoder : IProtocolEncoder
	{
		private readonly ILogger logger;
		private readonly int version;

		/// <summary>
		/// Without an explicit version the encoder produces version 1 frames, the only ones
		/// ProtocolDecoder accepts.
		/// </summary>
		public ProtocolEncoder(ILogger logger) : this(logger, 1)
		{
		}

		public ProtocolEncoder(ILogger logger, int version)
		{
			this.logger = logger;
			this.version = version;
		}

		public bool TryEncode(string valueToEncode, out byte[] encodedBytes)
		{
			if (string.IsNullOrEmpty(valueToEncode))
			{
				logger.Log("Value to encode is null or empty.", MessageType.Warning);
				encodedBytes = null;
				return false;
			}

			switch (version)
			{
				case 1:
					var result = TryEncodeVersion1(valueToEncode, out encodedBytes);
					logger.Log("Encoded bytes: " + encodedBytes.Length, MessageType.Info);
					return result;
				default:
					logger.Log("Unable to determine protocol version to encode.", MessageType.Error);
					encodedBytes = null;
					return false;
			}
		}

		private bool TryEncodeVersion1(string valueToEncode, out byte[] encodedBytes)
		{
			try
			{
				// SHA-1 always yields 20 bytes, so the checksum length field is always 20.
				var shaM = new SHA1CryptoServiceProvider();
				var versionBytes = BitConverter.GetBytes(version);
				var valueToEncodeBytes = CommunicationSettings.CommonEncoding.GetBytes(valueToEncode);
				var checkSum = shaM.ComputeHash(valueToEncodeBytes);
				var checkSumLengthBytes = BitConverter.GetBytes(checkSum.Length);
				// For "abc" (3 bytes) this field holds 20 + 3 = 23, and the whole frame is 4 + 4 +
				// 4 + 20 + 3 = 35 bytes.
				var valueToEncodeLengthBytes = BitConverter.GetBytes(checkSum.Length + valueToEncodeBytes.Length);
				var versionBytesCount = versionBytes.Length;
				var checkSumBytesCount = checkSum.Length;
				var checkSumLengthBytesCount = checkSumLengthBytes.Length;
				var valueToEncodeBytesCount = valueToEncodeBytes.Length;
				var valueToEncodeLengthBytesCount = valueToEncodeLengthBytes.Length;
				encodedBytes = new byte[versionBytesCount + valueToEncodeLengthBytesCount +
				                        checkSumLengthBytesCount + checkSumBytesCount + valueToEncodeBytesCount];
				// The fields land at offsets 0, 4, 8 and 12, and the payload at 32, matching the
				// order in which ProtocolDecoder reads them.
				Array.Copy(versionBytes, encodedBytes, versionBytesCount);
				Array.Copy(valueToEncodeLengthBytes, 0, encodedBytes, versionBytesCount, valueToEncodeLengthBytesCount);
				Array.Copy(checkSumLengthBytes, 0, encodedBytes, versionBytesCount + valueToEncodeLengthBytesCount,
					checkSumLengthBytesCount);
				Array.Copy(checkSum, 0, encodedBytes, versionBytesCount + valueToEncodeLengthBytesCount + checkSumLengthBytesCount,
					checkSumBytesCount);
				Array.Copy(valueToEncodeBytes, 0, encodedBytes,
					versionBytesCount + valueToEncodeLengthBytesCount + checkSumLengthBytesCount + checkSumBytesCount,
					valueToEncodeBytesCount);
				return true;
			}
			catch (Exception exception)
			{
				logger.Log(exception, MessageType.Error);
				encodedBytes = null;
				return false;
			}
		}
	}
}

/*
 * Decodes frames built by ProtocolEncoder. A frame holds a version int, a length int (checksum
 * bytes plus payload bytes), a checksum length int, the checksum and the UTF-8 payload, with ints
 * in BitConverter byte order. Only version 1 is accepted. To verify a frame, the payload is
 * encoded again and its fields are compared with the received ones. position and ProtocolBytes are
 * instance state, both changed by every TryDecode, so ProtocolBytes must be set before each call.
 */
using System;
using System.Collections;

using torneTec.Common.Help.HelpAbsLayerHelper.Communication.Interfaces;
using torneTec.Common.Help.HelpAbsLayerHelper.Logging;

namespace torneTec.Common.Help.HelpAbsLayerHelper.Communication
{
	public class ProtocolDecoder : IProtocolDecoder
	{
		public ProtocolDecoder(ILogger logger)
		{
			this.logger = logger;
		}

		public byte[] ProtocolBytes { get; set; }

		private readonly ILogger logger;
		private int position;
		private int version;

		public bool TryDecode(out string valueToDecode)
		{
			// Each decode starts reading at offset 0 of ProtocolBytes.
			position = 0;

			if (ProtocolBytes == null)
			{
				logger.Log("Protocol bytes to decode are null.", MessageType.Warning);
				valueToDecode = null;
				return false;
			}

			// Only the version field is guaranteed here; shorter later fields make Array.Copy
			// throw, and TryDecodeVersion1 catches that and returns false.
			if (ProtocolBytes.Length < 4)
			{
				logger.Log("Protocol bytes to decode are too short.", MessageType.Warning);
				valueToDecode = null;
				return false;
			}

			Decode(out version);

			switch (version)
			{
				case 1:
					var result = TryDecodeVersion1(out valueToDecode);
					// On failure TryDecodeVersion1 leaves the value empty rather than null, so
					// reading Length is possible.
					logger.Log("Decoded string length: " + valueToDecode.Length, MessageType.Info);
					return result;
				default:
					logger.Log("Unable to determine protocol version to decode.", MessageType.Error);
					valueToDecode = null;
					return false;
			}
		}

		private void Decode(out int someIntValue)
		{
			var intBytes = new byte[4];
			// Copies four bytes at the current position into an int in the machine's byte order
			// and moves position past them.
			Array.Copy(ProtocolBytes, position, intBytes, 0, 4);
			someIntValue = BitConverter.ToInt32(intBytes, 0);
			position += 4;
		}

		// used to decode strings
		private void Decode(out string someStringValue, int length)
		{
			var stringBytes = new byte[length];
			Array.Copy(ProtocolBytes, position, stringBytes, 0, length);
			someStringValue = CommunicationSettings.CommonEncoding.GetString(stringBytes);
			position += length;
		}

		// used to decode checksums
		private void Decode(out byte[] someByteValue, int length)
		{
			var byteValues = new byte[length];
			Array.Copy(ProtocolBytes, position, byteValues, 0, length);
			someByteValue = byteValues;
			position += length;
		}

		private bool TryDecodeVersion1(out string valueToDecode)
		{
			var result = true;
			valueToDecode = string.Empty;
			try
			{
				Decode(out int length);
				Decode(out int checkSumLength);
				Decode(out byte[] checkSum, checkSumLength);
				// The length field includes the checksum. For "hi<EOF>" (7 bytes) with a 20-byte
				// SHA-1 checksum, length is 27 and the payload is 27 - 20 = 7 bytes.
				Decode(out string encodedString, length - checkSumLength);

				// compare the encode/decode statement
				var encoder = new ProtocolEncoder(logger);
				// An empty payload makes TryEncode fail with a null array; the next Decode then
				// throws, and the catch returns false.
				encoder.TryEncode(encodedString, out var protocol);
				position = 0;
				// Replaces the received bytes with the re-encoded frame, so after the call
				// ProtocolBytes no longer holds what was received.
				ProtocolBytes = protocol;
				// Skips the version field of the re-encoded frame.
				Decode(out _);
				Decode(out int newLength);
				Decode(out int newCheckSumLength);
				Decode(out byte[] newChecksum, checkSumLength);
				Decode(out string newString, length - checkSumLength);

				if (length != newLength)
				{
					return false;
				}

				if (checkSumLength != newCheckSumLength)
				{
					return false;
				}

				// The checksums are compared element by element, because array Equals would
				// compare only references.
				if (!StructuralComparisons.StructuralEqualityComparer.Equals(checkSum, newChecksum))
				{
					return false;
				}

				// An ordinal comparison: any difference after the encode round trip rejects the
				// frame.
				if (!encodedString.Equals(newString))
				{
					return false;
				}

				valueToDecode = encodedString;
			}
			catch (Exception exception)
			{
				logger.Log(exception, MessageType.Error);
				result = false;
			}

			return result;
		}
	}
}

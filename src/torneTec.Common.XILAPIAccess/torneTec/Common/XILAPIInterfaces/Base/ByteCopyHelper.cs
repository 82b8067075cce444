/*
 * Writes measured values into a caller-supplied byte buffer at the byte positions given by each
 * signal's PositionInfo. CopyToResult splits array values from scalars. A scalar is turned into
 * bytes first. An array is copied either as one vector or matrix element, or whole. Every path
 * ends in Buffer.BlockCopy, so all offsets and lengths are in bytes, not elements.
 */
using torneTec.Common.XILAPIAccess.Model;
using torneTec.Common.XILAPIInterfaces.Enums;
using torneTec.Common.XILAPIInterfaces.Interfaces.Model;
using System;

namespace torneTec.Common.XILAPIInterfaces.Base
{
    public class ByteCopyHelper
    {
        /// <summary>
        /// Target buffer shared by every copy; each call writes only its own signal's byte range.
        /// </summary>
        private readonly byte[] result;

        public ByteCopyHelper(byte[] result)
        {
            this.result = result;
        }

        public void CopyToResult(object value, SignalInfo signalInfo)
        {
            Type type = value.GetType();
            if (type.IsArray)
            {
                CopyArray((Array) value, signalInfo);
                return;
            }

            CopyObject(value, signalInfo);
        }

        /// <summary>
        /// A byte is stored as a bool, so any non-zero byte becomes a single byte of 1. Strings
        /// take a fixed 510-byte slot. Any other type throws NotSupportedException.
        /// </summary>
        private static byte[] GetBytes(object value)
        {
            byte[] result;
            if (value is long)
            {
                result = BitConverter.GetBytes((long) value);
            }
            else if (value is ulong)
            {
                result = BitConverter.GetBytes((ulong) value);
            }
            else if (value is double)
            {
                result = BitConverter.GetBytes((double) value);
            }
            else if (value is byte)
            {
                result = BitConverter.GetBytes((byte) value != 0);
            }
            else if (value is string)
            {
                result = new byte[510];
                Buffer.BlockCopy(StringVariableHelper.ConvertString((string)value), 0, result, 0, 510);
            }
            else
            {
                throw new NotSupportedException();
            }

            return result;
        }

        private void CopyArray(Array array, SignalInfo signalInfo)
        {
            if (signalInfo is VectorElementSignalInfo)
            {
                VectorElementSignalInfo vectorElementSignalInfo = signalInfo as VectorElementSignalInfo;
                CopyArrayElement(array, (int)vectorElementSignalInfo.XPosition, (int)signalInfo.PositionInfo.Offset, signalInfo.VariableInfo);
            }
            else if (signalInfo is MatrixElementSignalInfo)
            {
                MatrixElementSignalInfo matrixElementSignalInfo = signalInfo as MatrixElementSignalInfo;
                // Matrix elements are addressed row by row: with x=2, y=1 and XSize=4, the flat
                // index is 1*4+2=6.
                int xPosition = (int)matrixElementSignalInfo.XPosition;
                int yPosition = (int)matrixElementSignalInfo.YPosition;
                int xSize = (int)((MatrixVariableInfo)matrixElementSignalInfo.VariableInfo).XSize;
                int arrayPosition = (yPosition * xSize) + xPosition;
                CopyArrayElement(array, arrayPosition, (int)signalInfo.PositionInfo.Offset, signalInfo.VariableInfo);
            }
            else
            {
                // Plain arrays, not single vector or matrix elements, are copied whole from the
                // start of the source.
                CopyValues(array, 0, signalInfo);
            }
        }

        private void CopyArrayElement(Array array, int arrayPosition, int destinationOffset, IVariableInfo variableInfo)
        {
            // The element index is scaled to bytes for BlockCopy. For a double array at position
            // 3, the source offset is 3*8=24.
            int baseTypeSize = (int) variableInfo.BaseTypeSizeInBytes;
            if (variableInfo.DataType == DataType.T_STRING)
            {
                // A string element is converted to bytes first, and then baseTypeSize bytes of
                // that conversion are copied.
                CopyValues(
                    StringVariableHelper.ConvertString((string)array.GetValue(arrayPosition)), 
                    0, 
                    destinationOffset, 
                    baseTypeSize
                    );
            }
            else
            {
                CopyValues(array, arrayPosition * baseTypeSize, destinationOffset, baseTypeSize);
            }
        }

        private void CopyObject(object value, SignalInfo signalInfo)
        {
            byte[] arrayToCopy = GetBytes(value);
            CopyValues(arrayToCopy, 0, signalInfo);
        }

        private void CopyValues(Array array, int sourceOffset, SignalInfo signalInfo)
        {
            IPositionInfo positionInfo = signalInfo.PositionInfo;
            int offsetInStruct = (int)positionInfo.Offset;
            int elementLength = (int)positionInfo.Length;
            // String arrays are written one element at a time, each into its own 510-byte slot.
            // With offset 100, element 2 lands at 510*2+100=1120.
            if (signalInfo.VariableInfo.DataType == DataType.T_STRING && array.GetValue(0) is string)
            {
                for (int i = 0; i < array.Length; i++)
                {
                    int stringSize = 510;
                    int offsetPos = stringSize * i + offsetInStruct;
                    CopyValues(
                        StringVariableHelper.ConvertString((string)array.GetValue(i)),
                        0,
                        offsetPos,
                        stringSize
                    );
                }
            }
            else
            {
                // Any other array copies PositionInfo.Length bytes starting at sourceOffset.
                CopyValues(array, sourceOffset, offsetInStruct, elementLength);
            }
        }

        private void CopyValues(Array array, int sourceOffset, int destOffset, int length)
        {
            Buffer.BlockCopy(array, sourceOffset, result, destOffset, length);
        }
    }
}

/*
 * Converts a device header between a comma-separated ASCII text of nine fields and a 64-byte
 * binary block. HeaderEncode splits the text at commas and packs the first two numbers into one
 * 16-bit word. It then copies four text fields and a revision byte to fixed offsets, stores two
 * more numbers as 16-bit words, appends a checksum word and byte-reverses each 4-byte group.
 * HeaderDecode undoes the reversal in place, returns -1 if the checksum fails, and writes the
 * fields back out as decimal or text joined by commas. The private helpers parse and print decimal
 * digits.
 */
using System;

using Agilent.NPITestbase.Base;
using Agilent.NPITestbase.FTDIoperation;

namespace Agilent.NPIM943X.Flash
{
    /************************************************************************************/
    /*      Program Name	: HeaderCoding                                              */
    /*                                                                                  */
    /*      Description     : to encode ASCII coded header information to 64 bytes     */
    /*                        binary header information.                                */
    /************************************************************************************/
    public class HeaderCoding
    {

        const int HEADER_SIZE = 64;
        /// <summary>
        /// HeaderInfor must already hold at least 64 bytes, since it is filled in place. Always
        /// returns 0.
        /// </summary>
        public static int HeaderEncode(byte[] HeaderInAscii, ref byte[] HeaderInfor)
        {
            byte[][] str = new byte[9][];
            int Index = 0;
            int FieldStart = 0, j = 0;
            short value = 0;

            //separate each field of header
            for (j = 0; j < 9; j++) str[j] = new byte[HEADER_SIZE];

            // Each comma closes the field that began at FieldStart. After the loop j equals the
            // input length, so the copy below takes the text after the last comma. The text may
            // hold at most eight commas, since only nine buffers exist.
            for (j = 0; j < HeaderInAscii.Length; j++)
            {
                if (HeaderInAscii[j] == ',')
                {
                    Array.ConstrainedCopy(HeaderInAscii, FieldStart, str[Index], 0, (j - FieldStart));
                    Index++;
                    FieldStart = j + 1;
                }
            }

            Array.ConstrainedCopy(HeaderInAscii, FieldStart, str[Index], 0, (j - FieldStart));
            //encode header

            value = CharArrayToInt16(str[0]);
            // The second field takes the low 5 bits (0 to 31) and the first field the upper 11:
            // "3,7" gives 3*32+7 = 103, stored big-endian as 0x00, 0x67.
            value = (short)((value << 5) + CharArrayToInt16(str[1]));
            HeaderInfor[0] = (byte)(value >> 8);
            HeaderInfor[1] = (byte)(value & 0xFF);
            // Fixed-width copies cut longer text and pad shorter text with the zeros left in its
            // buffer.
            Array.Copy(str[2], 0, HeaderInfor, 2, 12);  //SerialNumber
            Array.Copy(str[3], 0, HeaderInfor, 14, 12);  //PCBAConfig
            Array.Copy(str[4], 0, HeaderInfor, 26, 5);  //ProductNumber
            HeaderInfor[31] = str[5][0];  //Revision
            Array.Copy(str[6], 0, HeaderInfor, 32, 26);  //AssetTag

            // The parsed decimal is stored big-endian and only its low 16 bits survive, so values
            // up to 65535 keep their bytes.
            value = CharArrayToInt16(str[7]);
            HeaderInfor[58] = (byte)(value >> 8);
            HeaderInfor[59] = (byte)(value & 0xFF);

            value = CharArrayToInt16(str[8]);
            HeaderInfor[60] = (byte)(value >> 8);
            HeaderInfor[61] = (byte)(value & 0xFF);

            // Sums the 31 big-endian words in bytes 0-61 with 16-bit wraparound and stores the
            // two's-complement negation, so all 32 words sum to zero, which is the test
            // HeaderDecode applies; a sum of 0x1234 stores 0xEDCC.
            ushort CrcSum = 0;
            for (j = 0; j < 62; j += 2)
            {
                CrcSum += (ushort)((HeaderInfor[j] << 8) | HeaderInfor[j + 1]);
            }
            CrcSum = (ushort)(~CrcSum + 1);

            HeaderInfor[62] = (byte)((CrcSum & 0xFF00) >> 8);
            HeaderInfor[63] = (byte)(CrcSum & 0xFF);
            // Bytes 0,1,2,3 of each group are stored as 3,2,1,0.
            for (j = 0; j < HEADER_SIZE; j += 4)
            {
                Array.Reverse(HeaderInfor, j, 4);
            }
            return 0;
        }

        /// <summary>
        /// Reverses the caller's HeaderInfor in place and leaves it that way, also when returning
        /// -1. The output text has no terminator and its length is not returned.
        /// </summary>
        public static int HeaderDecode(byte[] HeaderInfor, ref byte[] HeaderInAscii)
        {
            short value = 0;
            short temp_value;
            byte[] data = new byte[HEADER_SIZE];
            byte sep = 0;
            int HeaderLength;
            int Index = 0;
            int Index_Value = 0;
            int j, StrLength = 0;

            for (j = 0; j < HEADER_SIZE; j += 4)
            {
                Array.Reverse(HeaderInfor, j, 4);
            }
            //inspect CRC sum
            ushort CrcSum = 0;
            for (j = 0; j < HEADER_SIZE; j += 2)
            {
                CrcSum += (ushort)((HeaderInfor[j] << 8) | HeaderInfor[j + 1]);
            }
            if (CrcSum != 0)
            {
                //CRC error
                return -1;
            }

            //Decode header
            //version and revision
            StrLength = 2;
            value = (short)(HeaderInfor[Index] << 8);
            value += HeaderInfor[Index + 1];
            Index += StrLength;

            // An unsigned shift, so a first field at 1024 or above, which sets the word's top bit,
            // comes back as its upper 11 bits.
            temp_value = (short)((ushort)value >> 5);
            StrLength = Int16ToCharArray(temp_value, ref data);
            Array.Copy(data, 0, HeaderInAscii, Index_Value, StrLength);
            Index_Value += StrLength;
            HeaderInAscii[Index_Value] = (byte)',';
            Index_Value += 1;

            // The low 5 bits are the second field; for the word 103 this gives 7, and the shift
            // above gives 3.
            temp_value = (short)(value & 0x1F);
            StrLength = Int16ToCharArray(temp_value, ref data);
            Array.Copy(data, 0, HeaderInAscii, Index_Value, StrLength);
            Index_Value += StrLength;
            HeaderInAscii[Index_Value] = (byte)',';
            Index_Value += 1;

            //SerialNumber
            StrLength = 12;
            Array.Copy(HeaderInfor, Index, data, 0, StrLength);
            Index += StrLength;
            // The text ends at the first zero byte of its slot; a slot with no zero byte is taken
            // whole.
            HeaderLength = Array.IndexOf(data, sep, 0, StrLength);
            if (HeaderLength < 0) HeaderLength = StrLength;
            Array.Copy(data, 0, HeaderInAscii, Index_Value, HeaderLength);
            Index_Value += HeaderLength;
            HeaderInAscii[Index_Value] = (byte)',';
            Index_Value += 1;

            //PCBAConfig
            StrLength = 12;
            Array.Copy(HeaderInfor, Index, data, 0, StrLength);
            Index += StrLength;
            HeaderLength = Array.IndexOf(data, sep, 0, StrLength);
            if (HeaderLength < 0) HeaderLength = StrLength;
            Array.Copy(data, 0, HeaderInAscii, Index_Value, HeaderLength);
            Index_Value += HeaderLength;
            HeaderInAscii[Index_Value] = (byte)',';
            Index_Value += 1;

            //productnumber
            StrLength = 5;
            Array.Copy(HeaderInfor, Index, data, 0, StrLength);
            Index += StrLength;
            HeaderLength = Array.IndexOf(data, sep, 0, StrLength);
            if (HeaderLength < 0) HeaderLength = StrLength;
            Array.Copy(data, 0, HeaderInAscii, Index_Value, HeaderLength);
            Index_Value += HeaderLength;
            HeaderInAscii[Index_Value] =(byte)',';
            Index_Value += 1;

            //Revision
            StrLength = 1;
            // Copied without the zero check, so an empty revision puts a zero byte into the text.
            Array.Copy(HeaderInfor, Index, HeaderInAscii, Index_Value, StrLength);
            Index += StrLength;
            Index_Value += StrLength;
            HeaderInAscii[Index_Value] = (byte)',';
            Index_Value += 1;


            //AssetTag
            StrLength = 26;
            Array.Copy(HeaderInfor, Index, data, 0, StrLength);
            Index += StrLength;
            HeaderLength = Array.IndexOf(data, sep, 0, StrLength);
            if (HeaderLength < 0) HeaderLength = StrLength;
            Array.Copy(data, 0, HeaderInAscii, Index_Value, HeaderLength);
            Index_Value += HeaderLength;
            HeaderInAscii[Index_Value] = (byte)',';
            Index_Value += 1;

            //Data Format
            StrLength = 2;
            value = (short)(HeaderInfor[Index] << 8);
            value += HeaderInfor[Index + 1];
            Index += StrLength;
            StrLength = Int16ToCharArray(value, ref data);
            Array.Copy(data, 0, HeaderInAscii, Index_Value, StrLength);
            Index_Value += StrLength;
            HeaderInAscii[Index_Value] = (byte)',';
            Index_Value += 1;

            //f## of header (PROT)
            StrLength = 2;
            // The last field, from bytes 60-61, takes no trailing comma.
            value = (short)(HeaderInfor[Index] << 8);
            value += HeaderInfor[Index + 1];
            Index += StrLength;
            StrLength = Int16ToCharArray(value, ref data);
            Array.Copy(data, 0, HeaderInAscii, Index_Value, StrLength);
            Index_Value += StrLength;


            return 0;
        }

        /// <summary>
        /// Accumulates decimal digits up to the first zero byte, subtracting the code of '0' (48):
        /// "103" runs 1, 10, 103. An empty field gives 0, and the buffer needs a zero after the
        /// digits.
        /// </summary>
        static short CharArrayToInt16(byte[] CharArray)
        {
            int i = 0; int value = 0;
            while (CharArray[i] != 0)
            {
                value = value * 10 + (CharArray[i] - 48);
                i++;
            }
            return (short)value;
        }

        /// <summary>
        /// Writes the decimal digits at the start of CharArray and returns their count. Digits come
        /// least significant first and are then reversed, so 103 yields '3','0','1', then "103",
        /// returning 3. Zero is handled apart because the loop would emit nothing.
        /// </summary>
        static short Int16ToCharArray(short value, ref byte[] CharArray)
        {
            int temp;
            short i;
            int Length = value;
            if (value == 0)
            {
                i = 1;
                CharArray[0] = (byte)(value + 48);
            }
            else
            {
                i = 0;
                while (Length != 0)
                {
                    temp = Length % 10;
                    Length = Length / 10;
                    CharArray[i] = (byte)(temp + 48);

                    i++;
                }
            }
            Array.Reverse(CharArray, 0, i);
            return i;
        }
        /// <summary>
        /// Computes the same negated big-endian word sum as the encoder's checksum, over the first
        /// Length bytes, which should be even.
        /// </summary>
        static ushort CheckSum(byte[] Data, short Length)
        {
            ushort Sum = 0;
            int i;
            for (i = 0; i < Length; i += 2)
            {
                Sum += (ushort)((Data[i] << 8) | Data[i + 1]);
            }

            Sum = (ushort)(~Sum + 1);
            return Sum;
        }

    }
}

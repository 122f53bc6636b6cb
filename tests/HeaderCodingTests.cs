/*
 * Checks HeaderCoding with xUnit. The tests encode a comma-separated record into a 64-byte header,
 * decode it back to the same text, and reject a header with one changed bit. HeaderDecode is
 * expected to return 0 on success and -1 on a checksum mismatch.
 */
using System.Text;
using Xunit;

namespace Agilent.NPIM943X.Flash.Tests
{
    public class HeaderCodingTests
    {
        [Fact]
        public void HeaderEncode_PacksFirstWordAndChecksum_ThenReversesEachGroup()
        {
            byte[] header = new byte[64];
            HeaderCoding.HeaderEncode(Encoding.ASCII.GetBytes("3,7,SN12345678,PCBA-01,AB123,A,ASSET-42,1,2"), ref header);

            // (3 << 5) + 7 = 0x0067, then "SN": group 00 67 53 4E reversed.
            Assert.Equal(new byte[] { 0x4E, 0x53, 0x67, 0x00 }, header[0..4]);
            // Words over bytes 0-61 sum to 0xD7EC, negated 0x2814: group 00 02 28 14 reversed.
            Assert.Equal(new byte[] { 0x14, 0x28, 0x02, 0x00 }, header[60..64]);
        }

        /// <summary>
        /// The first case covers wide values, an empty field between two commas and a zero field.
        /// </summary>
        [Theory]
        [InlineData("1023,31,ABCDEFGHIJKL,XYZ,12345,B,,0,200")]
        // 2047 sets the first word's top bit: (2047 << 5) + 0 = 0xFFE0.
        [InlineData("2047,0,SN1,P,AB123,A,T,1,2")]
        public void HeaderDecode_GivesBackEncodedText_FullWidthEmptyAndZeroFields(string text)
        {
            byte[] header = new byte[64];
            // 128 bytes leave room past the decoded text; the trailing zeros are trimmed before
            // comparing.
            byte[] ascii = new byte[128];
            HeaderCoding.HeaderEncode(Encoding.ASCII.GetBytes(text), ref header);

            Assert.Equal(0, HeaderCoding.HeaderDecode(header, ref ascii));
            Assert.Equal(text, Encoding.ASCII.GetString(ascii).TrimEnd('\0'));
        }

        [Fact]
        public void HeaderDecode_ChangedByte_ReturnsChecksumError()
        {
            byte[] header = new byte[64];
            byte[] ascii = new byte[128];
            HeaderCoding.HeaderEncode(Encoding.ASCII.GetBytes("3,7,SN12345678,PCBA-01,AB123,A,ASSET-42,1,2"), ref header);
            // Flipping one bit in byte 10 changes the word sum, so the stored checksum no longer
            // matches.
            header[10] ^= 0x01;

            Assert.Equal(-1, HeaderCoding.HeaderDecode(header, ref ascii));
        }
    }
}

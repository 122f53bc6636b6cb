/*
 * Calls every DataCompose method of STFlash through the Flash base type, reusing one 8-byte
 * buffer. It checks each returned byte count and the leading bytes written. Address 0x123456
 * follows the opcode, high byte first, in the read, erase and program frames.
 */
using Xunit;

namespace Agilent.NPIM943X.Flash.Tests
{
    public class STFlashTests
    {
        [Fact]
        public void DataCompose_BuildsEachCommandFrame()
        {
            Agilent.NPITestbase.Base.Flash flash = new STFlash();
            byte[] output = new byte[8];
            byte[] data = { 0xAA, 0x55 };

            // Enable and disable each give a one-byte frame, told apart only by the opcode.
            Assert.Equal(1, flash.DataCompose_WriteEnable(true, ref output));
            Assert.Equal(0x06, output[0]);
            Assert.Equal(1, flash.DataCompose_WriteEnable(false, ref output));
            Assert.Equal(0x04, output[0]);

            // The read frame has one zero byte after the address, so it is five bytes long.
            Assert.Equal(5, flash.DataCompose_Continuous_Array_Read(0x123456, ref output));
            Assert.Equal(new byte[] { 0x0B, 0x12, 0x34, 0x56, 0x00 }, output[0..5]);

            Assert.Equal(4, flash.DataCompose_PageErase(0x123456, ref output));
            Assert.Equal(new byte[] { 0xDB, 0x12, 0x34, 0x56 }, output[0..4]);

            Assert.Equal(4, flash.DataCompose_SectorErase(0x123456, ref output));
            Assert.Equal(new byte[] { 0xD8, 0x12, 0x34, 0x56 }, output[0..4]);

            Assert.Equal(6, flash.DataCompose_PageProgramThroughBuffer(0x123456, 1, ref data, 2, ref output));
            Assert.Equal(new byte[] { 0x0A, 0x12, 0x34, 0x56, 0xAA, 0x55 }, output[0..6]);

            Assert.Equal(1, flash.DataCompose_StatusRead(ref output));
            Assert.Equal(0x05, output[0]);
        }
    }
}

using Agilent.NPITestbase.FTDIoperation;
using Xunit;

namespace Agilent.NPIM943X.Flash.Tests
{
    public class ModualtorBoardFlashTests
    {
        [Fact]
        public void AssembleRegisterSPIData_PacksHeadAddressFlagAndValue()
        {
            ModualtorBoardFlash board = new ModualtorBoardFlash();
            board.AssembleRegisterSPIData(0x12345678, board.FPGA_Version_address, 1);

            Assert.Equal(45, board.DATABUFFER_BIT_LENGTH);
            Assert.Equal(13, board.READ_BIT_LENGTH);
            // Head 010, device 000, address 111110, flag 1, then the value: in 48 bits
            // 0x087D_12345678, and the first byte shifted left by 3.
            Assert.Equal(new byte[] { 0x40, 0x7D, 0x12, 0x34, 0x56, 0x78 }, board.SPI_Value_ByteArray[0..6]);
        }

        [Theory]
        [InlineData(Flash_Select.Flash, 0x44)]  // 010 001, left-aligned
        [InlineData(Flash_Select.ISF, 0x4C)]    // 010 011, left-aligned
        public void AssembleFlashSPIData_SendsHeadThenEachBitTwice(Flash_Select selected, byte head)
        {
            ModualtorBoardFlash board = new ModualtorBoardFlash();
            board.Flash_Selected = selected;
            byte[] output = new byte[5];

            // 0xA5 sets bits 0, 2, 5, 7 -> pairs 0x0003 | 0x0030 | 0x0C00 | 0xC000 = 0xCC33.
            // 0x0F then sets bits 0-3 only -> 0x00FF, with no bit of 0xA5 left over.
            Assert.Equal(38, board.AssembleFlashSPIData(2, new byte[] { 0xA5, 0x0F }, ref output));
            Assert.Equal(new byte[] { head, 0xCC, 0x33, 0x00, 0xFF }, output);
        }
    }
}

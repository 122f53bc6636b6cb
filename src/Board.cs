namespace Agilent.NPITestbase.Base
{
    /// <summary>
    /// A board reached over SPI: the frame lengths, the assembled register frame, and the two
    /// frames that each board builds.
    /// </summary>
    public abstract class Board
    {
        public int DATABUFFER_BIT_LENGTH;
        public int READ_BIT_LENGTH;

        // 64 bits, so that a 45-bit register frame fits.
        public long Value;
        public byte[] SPI_Value_ByteArray = new byte[8];

        public abstract void AssembleRegisterSPIData(uint Register_Value, byte Register_Address, byte Read_Write_Flag);

        public abstract long AssembleFlashSPIData(long DataLength, byte[] InputBuffer, ref byte[] OutputBuffer);
    }
}

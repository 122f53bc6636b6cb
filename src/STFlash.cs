/*
 * Supplies the geometry and single-command frames for a paged flash device to the inherited Flash
 * base. Each DataCompose method writes an opcode, usually followed by a 24-bit big-endian address,
 * into OutputBuffer and returns how many bytes it composed. None of them sends anything.
 */
using Agilent.NPITestbase.Base;

namespace Agilent.NPIM943X.Flash
{
    public class STFlash : Agilent.NPITestbase.Base.Flash
    {
        /// <summary>
        /// Equals 32 sectors × 32 blocks × 8 pages × 1056 bytes, that is 8192 pages of 1056 bytes.
        /// </summary>
        private const int STFlashSize = 8650752;
        private const int STNumSectors = 32;
        private const int STSectorSize_Blocks = 32;
        private const int STBlockSize_Pages = 8;
        private const int STPageSize_Bytes = 1056;

        public STFlash()
            : base(STFlashSize, STNumSectors, STSectorSize_Blocks, STBlockSize_Pages, STPageSize_Bytes, false)
        {

        }

        enum FlashCmd
        {
            SetPageSize1024Bytes = 0,
            ReadPageOfData = 1,
            WritePageOfData = 2,
            ErasePageOfData = 3,
            EraseSectorOfData = 4,
            SetLockRegister = 5,
            ReadDeviceRegisters = 6,
            RefreshEntireFlash = 7
        }

        internal void SetPageSizeTo1024Bytes()
        {
            //!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!
            //ATMEL AT45DB642D-R flash limits the number of times to 
            //program the configuration registers by using the command
            //given below to 10,000 or less, before power off and power on
            //the flash device to reset the Flash's option bit read from NV bit
            //!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!
            Program_ConfigureReg();
        }

        private void Program_ConfigureReg()
        {
        }

        public override long DataCompose_WriteEnable(bool Enable, ref byte[] OutputBuffer)
        {
            long NumByte = 1;
            byte cmd = 0x06;
            // Opcode 0x06 when enabling and 0x04 when disabling; one byte is composed.
            if (Enable)
            {
                cmd = 0x06;
            }
            else if (!Enable)
            {
                cmd = 0x04;
            }

            OutputBuffer[0] = cmd;
            return NumByte;
        }

        public override long DataCompose_Continuous_Array_Read(int StartAdress, ref byte[] OutputBuffer)
        {
            long NumByte = 5;
            byte cmd = 0x0b;
            OutputBuffer[0] = cmd;
            // Only bits 16-23, 8-15 and 0-7 of the address are sent, high byte first: 0x012345
            // gives 0x01, 0x23, 0x45. Higher bits are dropped.
            OutputBuffer[1] = (byte)(StartAdress >> 16);
            OutputBuffer[2] = (byte)(StartAdress >> 8);
            OutputBuffer[3] = (byte)StartAdress;
            // A fifth, zero byte follows the address and is included in the returned count.
            OutputBuffer[4] = 0;
            return NumByte;
        }
        public override long DataCompose_PageErase(int StartAdress, ref byte[] OutputBuffer)
        {
            // Page erase (0xdb) and sector erase (0xd8) share this four-byte opcode-plus-address
            // layout.
            long NumByte = 4;
            byte cmd = 0xdb;
            OutputBuffer[0] = cmd;
            OutputBuffer[1] = (byte)(StartAdress >> 16);
            OutputBuffer[2] = (byte)(StartAdress >> 8);
            OutputBuffer[3] = (byte)StartAdress;
            return NumByte;
        }
        public override long DataCompose_SectorErase(int StartAdress, ref byte[] OutputBuffer)
        {
            long NumByte = 4;
            byte cmd = 0xd8;
            OutputBuffer[0] = cmd;
            OutputBuffer[1] = (byte)(StartAdress >> 16);
            OutputBuffer[2] = (byte)(StartAdress >> 8);
            OutputBuffer[3] = (byte)StartAdress;
            return NumByte;
        }

        public override long DataCompose_PageProgramThroughBuffer(int StartAdress, int Buffer_Select, ref byte[] InputBuffer, long DataLength_Bytes, ref byte[] OutputBuffer)
        {
            // Returns the four header bytes plus the data length. The data is copied after the
            // address, so OutputBuffer must hold 4 + DataLength_Bytes bytes. Buffer_Select does
            // not affect the output.
            long NumByte = 4 + DataLength_Bytes;
            byte cmd = 0x0a;
            OutputBuffer[0] = cmd;
            OutputBuffer[1] = (byte)(StartAdress >> 16);
            OutputBuffer[2] = (byte)(StartAdress >> 8);
            OutputBuffer[3] = (byte)StartAdress;
            for (int i = 0; i < DataLength_Bytes; i++) OutputBuffer[4 + i] = InputBuffer[i];
            return NumByte;
        }

        public override long DataCompose_StatusRead(ref byte[] OutputBuffer)
        {
            long NumByte = 1;
            // A single opcode byte, 0x05.
            byte cmd = 0x05;
            OutputBuffer[0] = cmd;
            return NumByte;
        }

    }
}

/*
 * Builds serial frames for board register access and for flash traffic, filling buffers and bit
 * lengths inherited from Board. AssembleRegisterSPIData packs a 45-bit register frame into six
 * bytes of SPI_Value_ByteArray. AssembleFlashSPIData writes a 6-bit head and then doubles every
 * data bit. The public address fields fit the 6-bit address slot of the register frame.
 */
using Agilent.NPITestbase.Base;
using Agilent.NPITestbase.FTDIoperation;

namespace Agilent.NPIM943X.Flash
{
    public class ModualtorBoardFlash : Board
    {

        const byte Modulator_SPI_Head = 0x2;
        const byte FPGA_Register_SPI_Head = 0;
        const byte Modulator_FlashSPI_Head = 0x1;

        public const byte Modulator_SPI_Head_Length = 3;
        const byte Modulator_SPIDeivcie_Head_Length = 3;
        public const byte FPGA_Register_Address_Length = 6;
        public const byte FPGA_Register_Read_Write_Flag_Length = 1;
        public const int FPGA_Register_Value_Length = 32;

        const int FLASH_SPI = 1;
        const int ISF_SPI = 3;

        public Flash_Select Flash_Selected = Flash_Select.Flash;

        public byte RfControl_address = 3;
        public byte RfControl_Shadow_address = 4;
        public byte RfAtten_address = 5;
        public byte RfAtten_Shadow_address = 6;
        public byte LOControl_address = 7;
        public byte LOControl_Shadow_address = 8;
        public byte ABUS_Control_address = 9;
        public byte RFIOBoardControl_address = 10;
        public byte RFIOBoardControl_Shadow_address = 11;
        public byte HMC830_RAM_address = 12;
        public byte HMC833_PLL_address = 13;
        public byte DAC_RAM_address = 14;
        public byte RFUtility_address = 32;
        public byte Mode_Reg_address = 33;
        public byte Send_Mask_address = 34;
        public byte Command_Reg_address = 44;
        public byte Status_Reg_address = 45;
        public byte Event_Reg_address = 46;
        public byte Event_Mask_address = 47;
        public byte FPGA_Version_address = 62;
        public byte FPGA_Reset_address = 63;

        public ModualtorBoardFlash()
        {            
            // Head 3 + device 3 + address 6 + flag 1 + value 32 = 45 bits; the read length is the
            // same minus the 32-bit value, 13 bits.
            DATABUFFER_BIT_LENGTH = Modulator_SPI_Head_Length + Modulator_SPIDeivcie_Head_Length + FPGA_Register_Address_Length + FPGA_Register_Read_Write_Flag_Length + FPGA_Register_Value_Length;
            READ_BIT_LENGTH = Modulator_SPI_Head_Length + Modulator_SPIDeivcie_Head_Length + FPGA_Register_Address_Length + FPGA_Register_Read_Write_Flag_Length;
        }

        public ModualtorBoardFlash(int databuffer_bit_length, int read_bit_length)
        {
            DATABUFFER_BIT_LENGTH = databuffer_bit_length;
            READ_BIT_LENGTH = read_bit_length;
        }

        public override void AssembleRegisterSPIData(uint Register_Value, byte Register_Address, byte Read_Write_Flag)
        {

            //assmble the mathine control data
            //SPI device address + Register Address + Read/Write Flag + Data(read date is invalid)
            Value = Modulator_SPI_Head;

            Value <<= Modulator_SPIDeivcie_Head_Length;             //Move the SPI device bit
            Value <<= FPGA_Register_Address_Length;                //Shift the value to include the register address
            // The address and flag are ORed in unmasked, so they must fit in 6 bits and 1 bit or
            // they spill into earlier fields.
            Value |= Register_Address;

            Value <<= FPGA_Register_Read_Write_Flag_Length;         //Shift the value to include the rw flag
            Value |= Read_Write_Flag;

            Value <<= FPGA_Register_Value_Length;                   //Shit the value to include the 32bit register value
            Value |= Register_Value;

            long tmp_Value = Value;
            // Writes the low 48 bits big-endian into bytes 0-5, then shifts byte 0 alone left by
            // three. Address 45, flag 1 and value 0 give 2139 << 32, so the bytes are 0x08, 0x5B,
            // 0, 0, 0, 0, and byte 0 becomes 0x40.
            for (int i = 5; i >= 0; i--)
            {
                SPI_Value_ByteArray[i] = (byte)tmp_Value;
                tmp_Value >>= 8;
            }

            //Remove the leading '0' bits of the first byte
            SPI_Value_ByteArray[0] = (byte)(SPI_Value_ByteArray[0] << Modulator_SPIDeivcie_Head_Length);
        }

        public override long AssembleFlashSPIData(long DataLength, byte[] InputBuffer, ref byte[] OutputBuffer)
        {

            long NumBit = 0;
            int AssembleValue = 0;
            int data = 0;
            byte temp_data = 0;
            // Head and device bits: 2 << 3 = 16, ORed with 1 for Flash (17) or 3 for ISF (19),
            // then shifted by 2 into the top of byte 0 as 0x44 or 0x4C.
            AssembleValue = Modulator_SPI_Head;
            AssembleValue <<= Modulator_SPIDeivcie_Head_Length;
            if (Flash_Selected == Flash_Select.Flash)
            {
                AssembleValue |= Modulator_FlashSPI_Head;
            }
            else if (Flash_Selected == Flash_Select.ISF)
            {
                AssembleValue |= ISF_SPI;
            }
            OutputBuffer[0] = (byte)(AssembleValue << 2);
            // Bit j of each input byte sets or clears bits 2j and 2j+1 of a 16-bit word, so 0xA5
            // becomes 0xCC33, stored big-endian after the head byte; OutputBuffer needs 1 +
            // 2*DataLength bytes.
            for (int i = 0; i < DataLength; i++)
            {
                temp_data = InputBuffer[i];
                for (int j = 0; j < 8; j++)
                {
                    if ((temp_data & (1 << j)) == 0)
                    {
                        data &= ~(3 << (j * 2));
                    }

                    else
                    {
                        data |= 3 << (2 * j);
                    }
                }

                OutputBuffer[i * 2 + 1] = (byte)(data >> 8);
                OutputBuffer[i * 2 + 1 + 1] = (byte)(data);

            }
            // Six head bits plus 16 per byte: 54 for three bytes.
            NumBit = 6 + (DataLength << 4);
            return NumBit;
        }

    }
}

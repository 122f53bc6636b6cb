/*
 * Runs each job with one sample input and prints its result as hex. The comma-separated text comes
 * from the first argument or a default. HeaderEncode turns it into a 64-byte header, and
 * HeaderDecode turns it back. The board then builds a register frame and one flash frame per
 * Flash_Select value, and STFlash composes each command frame. The flash loop and Print share one
 * 8-byte output buffer, so each result is printed before the next call overwrites it.
 */
using System;
using System.Text;

using Agilent.NPITestbase.Base;
using Agilent.NPITestbase.FTDIoperation;
using Agilent.NPIM943X.Flash;

// Runs each job of the library once and prints the bytes it builds.
string text = args.Length > 0 ? args[0] : "3,7,SN12345678,PCBA-01,AB123,A,ASSET-42,1,2";
byte[] header = new byte[64];
byte[] ascii = new byte[128];
HeaderCoding.HeaderEncode(Encoding.ASCII.GetBytes(text), ref header);
Console.WriteLine("header:   " + Convert.ToHexString(header));
int code = HeaderCoding.HeaderDecode(header, ref ascii);
// TrimEnd drops the zero bytes left unused in the 128-byte buffer.
Console.WriteLine("decoded:  " + code + " " + Encoding.ASCII.GetString(ascii).TrimEnd('\0'));

ModualtorBoardFlash board = new ModualtorBoardFlash();
board.AssembleRegisterSPIData(0x12345678, board.FPGA_Version_address, 1);
Console.WriteLine("register: " + board.DATABUFFER_BIT_LENGTH + " bits, read " + board.READ_BIT_LENGTH + " bits, " + Convert.ToHexString(board.SPI_Value_ByteArray));

byte[] output = new byte[8];
foreach (Flash_Select selected in new[] { Flash_Select.Flash, Flash_Select.ISF })
{
    board.Flash_Selected = selected;
    long bits = board.AssembleFlashSPIData(2, new byte[] { 0xA5, 0x0F }, ref output);
    Console.WriteLine("flash " + selected + ": " + bits + " bits, " + Convert.ToHexString(output, 0, 5));
}

Flash flash = new STFlash();
byte[] data = { 0xAA, 0x55 };
Print("write enable", flash.DataCompose_WriteEnable(true, ref output));
Print("write disable", flash.DataCompose_WriteEnable(false, ref output));
Print("array read", flash.DataCompose_Continuous_Array_Read(0x123456, ref output));
Print("page erase", flash.DataCompose_PageErase(0x123456, ref output));
Print("sector erase", flash.DataCompose_SectorErase(0x123456, ref output));
Print("page program", flash.DataCompose_PageProgramThroughBuffer(0x123456, 1, ref data, 2, ref output));
Print("status read", flash.DataCompose_StatusRead(ref output));

void Print(string name, long count)
{
    // Reads the shared output buffer up to count bytes; a count above 8 would make ToHexString
    // throw.
    Console.WriteLine(name + ": " + Convert.ToHexString(output, 0, (int)count));
}

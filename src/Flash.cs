/*
 * Defines the base for flash devices: geometry fixed at construction and an abstract builder for
 * each command frame. A caller picks a subclass, calls a DataCompose method with its own buffer,
 * and sends the number of bytes returned. The base class does not check that the buffer is long
 * enough for the frame.
 */
namespace Agilent.NPITestbase.Base
{
    /// <summary>
    /// A flash device: its geometry, and the command frames that each device builds. Each
    /// DataCompose method fills OutputBuffer and returns the number of bytes to send.
    /// </summary>
    public abstract class Flash
    {
        public readonly int FlashSize;
        public readonly int NumSectors;
        public readonly int SectorSize_Blocks;
        public readonly int BlockSize_Pages;
        public readonly int PageSize_Bytes;
        public readonly bool PowerOf2PageSize;

        /// <summary>
        /// Protected, so only a subclass sets the geometry, and the readonly fields keep it fixed
        /// afterwards.
        /// </summary>
        protected Flash(int flash_size, int num_sectors, int sector_size_blocks, int block_size_pages, int page_size_bytes, bool power_of_2_page_size)
        {
            FlashSize = flash_size;
            NumSectors = num_sectors;
            SectorSize_Blocks = sector_size_blocks;
            BlockSize_Pages = block_size_pages;
            PageSize_Bytes = page_size_bytes;
            PowerOf2PageSize = power_of_2_page_size;
        }

        public abstract long DataCompose_WriteEnable(bool Enable, ref byte[] OutputBuffer);

        public abstract long DataCompose_Continuous_Array_Read(int StartAdress, ref byte[] OutputBuffer);

        public abstract long DataCompose_PageErase(int StartAdress, ref byte[] OutputBuffer);

        public abstract long DataCompose_SectorErase(int StartAdress, ref byte[] OutputBuffer);

        /// <summary>
        /// In the STFlash tests, two data bytes give six bytes: the opcode, three address bytes,
        /// then the data.
        /// </summary>
        public abstract long DataCompose_PageProgramThroughBuffer(int StartAdress, int Buffer_Select, ref byte[] InputBuffer, long DataLength_Bytes, ref byte[] OutputBuffer);

        public abstract long DataCompose_StatusRead(ref byte[] OutputBuffer);
    }
}

namespace Agilent.NPITestbase.FTDIoperation
{
    /// <summary>
    /// The flash device that a flash SPI frame is sent to.
    /// </summary>
    public enum Flash_Select
    {
        Flash,
        ISF
    }
}

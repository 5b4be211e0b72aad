/*
 * Declares the command codes and boot states exchanged with the device; each value is sent as a
 * single byte.
 */
namespace Norremex.Communication
{
    /// <summary>
    /// 指令代號，以一個位元組傳送
    /// </summary>
    public enum Command : byte
    {
        /// <summary>
        /// Numbering starts at 1, so the later commands run on to SendBinary = 8, and inserting a
        /// member shifts every code after it.
        /// </summary>
        AskBootState = 1,
        ChangeBootState,
        AskVersion,
        SetPassword,
        CheckPassword,
        SetBirarySize,
        AskPacketSize,
        SendBinary
    }

    /// <summary>
    /// 裝置的開機狀態，以一個位元組傳送
    /// </summary>
    public enum BootState : byte
    {
        NULL = 0,
        BootLoader,
        Application,
        Emergency
    }
}

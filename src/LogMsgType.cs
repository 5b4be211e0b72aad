namespace Norremex.Tools
{
    /// <summary>
    /// 訊息種類；順序對應 Log 的顏色表，Max 為種類數
    /// </summary>
    public enum LogMsgType
    {
        Incoming,
        Outgoing,
        Normal,
        Warning,
        Error,
        Max
    }
}

using System;
using System.Text;
using System.IO;

namespace Norremex
{
    /// <summary>
    /// 紀錄與除錯用
    /// </summary>
    internal class Log
    {
        // 紀錄檔路徑
        public static string FilePath { get; set; }
        // 開啟 Log 紀錄資訊
        public static bool LogState = true;
        // 訊息種類的顏色表
        private static ConsoleColor[] LogConsoleColor = new ConsoleColor[(int)LogMsgType.Max] { 
            ConsoleColor.Blue, ConsoleColor.Green, 
            ConsoleColor.White, ConsoleColor.DarkYellow, ConsoleColor.Red };

        /// <summary>
        /// 輸出訊息
        /// </summary>
        /// <param name="msgtype"> 訊息種類 </param>
        /// <param name="msg"> 訊息 </param>
        public static void ToConsole(LogMsgType msgtype, string msg)
        {
            ToConsole(msgtype, msg, true);
        }
        /// <summary>
        /// 輸出訊息
        /// </summary>
        /// <param name="msgtype"> 訊息種類 </param>
        /// <param name="msg"> 訊息 </param>
        public static void ToConsole(LogMsgType msgtype, string msg, bool newLine)
        {
            if (LogState)
            {
                // The colour table is sized by LogMsgType.Max, so it compiles only when it lists
                // exactly that many colours, in enum order. msgtype must be below Max.
                Console.ForegroundColor = LogConsoleColor[(int)msgtype];
                if (newLine)
                {
                    // The line break goes before the message, so each message starts a new line
                    // and the last one stays unterminated.
                    Console.Write("\r\n" + msg);
                }
                else
                {
                    Console.Write(msg);
                }

                // Output written later without choosing a colour appears in the console's own colour.
                Console.ResetColor();
            }

        }
        /// <summary>
        /// 輸出訊息
        /// </summary>
        /// <param name="msgtype"> 訊息種類 </param>
        /// <param name="msg"> 訊息 </param>
        public static void ToScreen(LogMsgType msgtype, string msg)
        {
        }

        /// <summary>
        /// 寫入錯誤訊息
        /// </summary>
        /// <param name="format"></param>
        /// <param name="arg"></param>
        public static void Write(string format, params object[] arg)
        {
            // A malformed format string throws FormatException before anything is written.
            Write(String.Format(format, arg));
        }

        /// <summary>
        /// 寫入錯誤訊息
        /// </summary>
        /// <param name="message"></param>
        public static void Write(string message)
        {
            // An empty FilePath is replaced by the current directory, which is then kept for later
            // calls.
            if (string.IsNullOrEmpty(FilePath))
                FilePath = Directory.GetCurrentDirectory();
            // One file per day under FilePath\yyyy\MM. The clock is read again for the timestamp,
            // so a line written at midnight can carry the next day's time.
            string fileName = FilePath + string.Format(@"\{0:yyyy}\{0:MM}\{0:yyyy-MM-dd}.txt", System.DateTime.Now);
            FileInfo fi = new FileInfo(fileName);
            if (!fi.Directory.Exists)
                fi.Directory.Create();
            string infoMessage = String.Format("{0:yyyy/MM/dd HH:mm:ss} {1}", System.DateTime.Now, message) + Environment.NewLine;
            // Written as UTF-16, so readers must open the file with that encoding.
            File.AppendAllText(fileName, infoMessage, Encoding.Unicode);
        }
    }
}

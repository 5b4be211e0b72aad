using System;
using System.Runtime.Serialization;

namespace Norremex.Communication
{
    /// <summary>
    /// 自訂通訊例外
    /// </summary>
    [Serializable]
    public class CommunicateException : Exception, ISerializable
    {
        /// <summary>
        /// 無傳遞參數初始化自訂例外
        /// </summary>
        public CommunicateException()
            : base("Packet IsNot Format.") { }

        /// <summary>
        ///  傳遞一個參數初始化自訂例外，用來獲取例外的訊息
        /// </summary>
        /// <param name="message">傳入例外的訊息</param>
        public CommunicateException(string message)
            : base(message) { }

        /// <summary>
        /// 傳遞兩個參數初始化自訂例外，獲取例外的訊息，以及內部的例外
        /// </summary>
        /// <param name="message">傳入例外的訊息</param>
        /// <param name="inner">傳入觸發此次例外的內部例外</param>
        public CommunicateException(string message, Exception inner)
            : base(message, inner) { }

        /// <summary>
        /// 還原序列化用的建構函式。
        /// </summary>
        protected CommunicateException(SerializationInfo info, StreamingContext context)
            : base(info, context) { }
    }
}

/*
 * Pairs a serial port name with a description; ToString joins them as "PortName : Describe", for
 * example "COM3 : USB device", for display in lists.
 */
namespace Norremex.Communication
{
    /// <summary>
    /// 裝置連線設備名稱
    /// 
    /// </summary>
    class SerialDevice
    {
        public string PortName
        {
            get;
            set;
        }

        public string Describe
        {
            get;
            set;
        }

        public SerialDevice(string portName, string describe)
        {
            PortName = portName;
            Describe = describe;
        }

        public override string ToString()
        {
            return PortName + " : " + Describe;
        }
    }
}

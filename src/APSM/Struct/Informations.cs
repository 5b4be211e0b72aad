/*
 * Holds one flight controller's state in memory: fixed USB and device identifiers, software and
 * firmware version triples, a table of configuration parameters and a table of radio channel
 * outputs. The constructor fills both tables. Callers then read or write single entries through
 * the Param or Radio enum, or whole tables through float arrays whose length must equal
 * ParameterLength or RadioLength. Only a FwVersion assignment raises PropertyChanged; parameter
 * and radio writes do not. Equals compares parameter values only.
 */
using System;
using System.Linq;
using System.ComponentModel;

namespace Norremex.APSM.Struct
{
    /// <summary>
    /// 紀錄目前飛控的參數資訊
    /// </summary>
    public class Informations : INotifyPropertyChanged
    {
        // 紀錄支援的USB ID；
        private string[] usbID = new string[] { "USB\\\\VID_2A58&PID_00AA"};
        /// <summary>
        /// 裝置分類代號
        /// </summary>
        private byte deviceID = (byte)0xAA;

        public byte SourceID;
        public byte Page;

        #region "記錄版本"
        /// <summary>
        /// Software version as three numbers, here 2, 2, 1; assigning it raises no PropertyChanged,
        /// unlike FwVersion.
        /// </summary>
        private int[] _SwVersion = new int[] { 2,2,1 };
        /// <summary>
        /// 軟體版本
        /// </summary>
        public int[] SwVersion
        {
            get { return _SwVersion; }
            set { _SwVersion = value; }
        }
        /// <summary>
        /// Holds 0, 0, 0 until the FwVersion setter receives a real version.
        /// </summary>
        private int[] _FwVersion = new int[3];
        /// <summary>
        /// 飛控韌體版本
        /// </summary>
        public int[] FwVersion
        {
            get { return _FwVersion; }
            set 
            {
                // The caller's array reference is stored, so later edits to that array show up
                // here, and changing one element of FwVersion in place raises no event.
                _FwVersion = value;
                // The event fires after the new array is stored, so handlers that read FwVersion
                // see the new value.
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("FwVersion"));
                }
            }
        }
        #endregion

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Returns the array itself, so a caller that changes an entry changes it for every later
        /// reader.
        /// </summary>
        public string[] UsbID
        {
            get { return usbID; }
        }

        public byte DeviceID
        {
            get
            {
                return deviceID;
            }
        }


        /// <summary>
        /// Every table slot is indexed by its enum value cast to int, so the Param and Radio values
        /// used here must lie within 0 to ParameterLength - 1 and 0 to RadioLength - 1, or the
        /// assignment throws IndexOutOfRangeException.
        /// </summary>
        public Informations()
        {
            // 定義飛控設定的上下限,預設值
            parameters = new Property[ParameterLength];
            // A slot left unassigned stays null; GetAllParameterValue, SetAllParameterValue and
            // Clear skip null slots, but GetParameterValue and SetParameterValue on one throw
            // NullReferenceException.
            parameters[(int)Param.PowerOffEnable] = new Property(0, 1f,1f,1);
            parameters[(int)Param.PowerOffTime] = new Property(60f,600f,180,1);
            parameters[(int)Param.ReceiverType] = new Property(0f,6f,0,1);
            parameters[(int)Param.BindingType] = new Property(0f,2f,0,1);
            parameters[(int)Param.FlightMode1] = new Property(1f,2f,2,1);
            parameters[(int)Param.FlightMode3] = new Property(3f,5f,3,1);
            parameters[(int)Param.SmartMode1] = new Property(1f, 3f, 2, 1);
            parameters[(int)Param.SmartMode2] = new Property(1f,3f,3,1);
            parameters[(int)Param.Aileron_Dir] = new Property(-1f, 1f, 1, 1);
            parameters[(int)Param.Elevator_Dir] = new Property(-1f, 1f, 1, 1);
            parameters[(int)Param.Throttle_Dir] = new Property(-1f, 1f, 1, 1);
            parameters[(int)Param.Rudder_Dir] = new Property(-1f, 1f, 1, 1);
            parameters[(int)Param.p] = new Property(0f, 100f, 20, 1);
            parameters[(int)Param.q] = new Property(0f, 100f, 20, 1);
            parameters[(int)Param.r] = new Property(0f, 100f, 20, 1);
            parameters[(int)Param.phi] = new Property(0f, 100f, 20, 1);
            parameters[(int)Param.theta] = new Property(0f, 100f, 20, 1);
            parameters[(int)Param.psi] = new Property(0f, 100f, 20, 1);
            parameters[(int)Param.altitude] = new Property(0f, 100f, 20, 1);
            parameters[(int)Param.GPS_Stop] = new Property(0f, 100f, 20, 1);
            parameters[(int)Param.MultiRotorType] = new Property(0f, 5f, 0, 1);
            parameters[(int)Param.MagneticDeclination] = new Property(-180f, 180f, 0,1);
            parameters[(int)Param.Ant_X] = new Property(-300f, 300f, -170, 1);
            parameters[(int)Param.Ant_Y] = new Property(-300f, 300f, 0, 1);
            parameters[(int)Param.Ant_Z] = new Property(-300f, 300f, -40, 1);
            parameters[(int)Param.BatteryCell] = new Property(3f, 6f, 6, 1);
            parameters[(int)Param.LPLevel1_Enable] = new Property(0f, 1f, 0, 1);
            parameters[(int)Param.LPLevel1_Voltage] = new Property(3.5f, 3.75f, 3.7f, 1);
            parameters[(int)Param.LPLevel2_Enable] = new Property(0f, 1f, 0, 1);
            parameters[(int)Param.LPLevel2_Voltage] = new Property(3.5f, 3.75f, 3.65f, 1);
            parameters[(int)Param.OSD_Unit] = new Property(0f, 1f, 0, 1);
            parameters[(int)Param.OSD_VideoFormat] = new Property(0f, 1f, 0, 1);
            parameters[(int)Param.OSD_ShowPosition] = new Property(0f, 1f, 1, 1);
            parameters[(int)Param.OSD_VisionAngle] = new Property(30f, 120f, 90, 1);
            parameters[(int)Param.OSD_ScreenHOffSet] = new Property(-8f, 7f, 0, 1);
            parameters[(int)Param.OSD_ScreenVOffSet] = new Property(-8f, 7f, 0, 1);
            parameters[(int)Param.OSD_VoltageEnable] = new Property(0f, 1f, 0, 1);
            parameters[(int)Param.OSD_VoltageWarning] = new Property(3.5f, 3.75f, 3.7f, 1);
            parameters[(int)Param.OSD_SatelliteEnable] = new Property(0f, 1f, 0, 1);
            parameters[(int)Param.OSD_SatelliteWarning] = new Property(5f, 10f, 5f, 1);
            parameters[(int)Param.OSD_DistanceEnable] = new Property(0f, 1f, 0, 1);
            parameters[(int)Param.OSD_DistanceWarning] = new Property(0f, 10000f, 0, 1);
            parameters[(int)Param.OSD_HeightEnable] = new Property(0f, 1f, 0, 1);
            parameters[(int)Param.OSD_HeightHWarning] = new Property(0f, 1000f, 120, 1);
            parameters[(int)Param.OSD_HeightLWarning] = new Property(0f, 1000f, 0, 1);
            parameters[(int)Param.ChNumber_Pan] = new Property(9f, 14f, 9, 1);
            parameters[(int)Param.ChNumber_Tilt] = new Property(9f, 14, 10, 1);
            parameters[(int)Param.ChNumber_Roll] = new Property(9f, 14, 11, 1);
            parameters[(int)Param.ChNumber_Shot] = new Property(9f, 14, 12, 1);
            parameters[(int)Param.ChNumber_Surround] = new Property(9f, 14, 13, 1);
            parameters[(int)Param.ChNumber_PanReset] = new Property(9f, 14, 14, 1);

            // 定義遙控設定的上下限,預設值
            radios = new RadioProperty[RadioLength];
            radios[(int)Radio.Aileron] = new RadioProperty(-400f,400f,0f,4);
            radios[(int)Radio.Elevator] = new RadioProperty(-400f,400f,0,-4);
            radios[(int)Radio.Throttle] = new RadioProperty(-400f,400f,0,4);
            radios[(int)Radio.Rudder] = new RadioProperty(-400f,400f,0,4);
            radios[(int)Radio.FlightMode] = new RadioProperty(-400f,400f,-400,4);
            radios[(int)Radio.Home] = new RadioProperty(-400f,600f,-400,4);
            radios[(int)Radio.SmartMode] = new RadioProperty(-400f,400f,-400,4);
            radios[(int)Radio.LandingGear] = new RadioProperty(-400f,400f,-400,4);
            radios[(int)Radio.R9] = new RadioProperty(-380f, 380f, 0, 3.8f);
            radios[(int)Radio.R10] = new RadioProperty(-380f, 380f, 0, 3.8f);
            radios[(int)Radio.R11] = new RadioProperty(-380f, 380f, 0, 3.8f);
            radios[(int)Radio.R12] = new RadioProperty(-380f, 380f, 0, 3.8f);
            radios[(int)Radio.R13] = new RadioProperty(-380f, 380f, 0, 3.8f);
            radios[(int)Radio.R14] = new RadioProperty(-380f, 380f, 0, 3.8f);
            #region "對應表定義"
            // Fifteen entries, so channel numbers 1 to 14 index the array directly; entry 0 is
            // never assigned and keeps default(Radio), the enum's zero value.
            radioMapping = new Radio[15];
            radioMapping[1] = Radio.Aileron;
            radioMapping[2] = Radio.Elevator;
            radioMapping[3] = Radio.Throttle;
            radioMapping[4] = Radio.Rudder;
            radioMapping[5] = Radio.FlightMode;
            radioMapping[6] = Radio.Home;
            radioMapping[7] = Radio.SmartMode;
            radioMapping[8] = Radio.LandingGear;
            radioMapping[9] = Radio.R9;
            radioMapping[10] = Radio.R10;
            radioMapping[11] = Radio.R11;
            radioMapping[12] = Radio.R12;
            radioMapping[13] = Radio.R13;
            radioMapping[14] = Radio.R14;
            #endregion
            
        }

        /// <summary>
        /// 定義目前飛控參數總數
        /// </summary>
        public int ParameterLength
        {
            get
            {
                // Fixed at 51, the number of entries the constructor assigns; adding a Param
                // member needs both a larger count here and a constructor entry.
                return 51;
            }
        }

        /// <summary>
        /// Readonly fixes only the array reference; its entries and their values stay writable
        /// through the getters and setters below.
        /// </summary>
        private readonly Property[] parameters;
        /// <summary>
        /// 根據 Param 定義 get / set 指定的飛控參數值
        /// </summary>
        /// <param name="set"></param>
        /// <returns></returns>
        public float GetParameterValue(Param set) { return parameters[(int)set].Value; }
        /// <summary>
        /// 根據 Param 定義 get / set 指定的飛控參數值
        /// </summary>
        /// <param name="set"></param>
        /// <returns></returns>
        public void SetParameterValue(Param set, float value) { parameters[(int)set].Value = value; }
        /// <summary>
        /// 取得所以飛控參數值
        /// </summary>
        /// <returns></returns>
        public float[] GetAllParameterValue()
        {
            // A new array on every call. A null slot yields 0, so an unset parameter and one whose
            // value is 0 look the same to callers and to Equals.
            float[] arr = new float[ParameterLength];
            for (int i = 0; i < ParameterLength; i++)
            {
                if (parameters[i] == null)
                {
                    arr[i] = 0;
                    continue;
                }
                arr[i] = parameters[i].Value;
            }
            return arr;
        }
        /// <summary>
        /// 設定飛控參數值
        /// </summary>
        /// <param name="values"></param>
        /// <returns></returns>
        public bool SetAllParameterValue(float[] values)
        {
            // A wrong length writes nothing: for example, 50 values give false and every parameter
            // keeps its old value. A null array throws NullReferenceException here.
            if (values.Length != ParameterLength)
            {
                Log.ToConsole(LogMsgType.Error, "Norremex.APSM.Struct.Information.SetAllParameterValue：資料長度錯誤。");
                return false;
            }

            // Values are matched by position, so values[i] must be the parameter whose Param value
            // is i; the array GetAllParameterValue returns is in that order.
            for (int i = 0; i < ParameterLength; i++)
            {
                if (parameters[i] != null)
                    parameters[i].Value = values[i];
            }
            return true;
        }
        /// <summary>
        /// 根據 Param 定義 get 指定的飛控參數
        /// </summary>
        /// <param name="set"></param>
        /// <returns></returns>
        public Property GetParameterProperty(Param set) { return parameters[(int)set]; }

        /// <summary>
        /// 桿位對應表
        /// 
        ///   紀錄遙控桿位對應APS-M控制輸入的設定.
        ///   第0項表示無任何作用的基準值, 所以此陣列長度為 14 + 1 = 15.
        /// </summary>
        private Radio[] radioMapping;
        /// <summary>
        /// 取得桿位對應表
        /// </summary>
        public Radio[] RadioMapping { get { return radioMapping; } }
        
        /// <summary>
        /// 定義遙控接收裝置支援的通道數
        /// </summary>
        public int RadioLength { get { return 14; } }

        private readonly RadioProperty[] radios;
        /// <summary>
        /// 取得所有控制輸出
        /// </summary>
        public RadioProperty[] Radios { get { return radios; } }
        /// <summary>
        /// 根據 Radio 定義 get 指定的飛控輸出值
        /// </summary>
        /// <param name="radio"></param>
        /// <returns></returns>
        public float GetRadioValue(Radio radio) { return radios[(int)radio].Value; }
        /// <summary>
        /// 設定飛控輸出值
        /// </summary>
        /// <param name="values"></param>
        /// <returns></returns>
        public bool SetAllRadioValue(float[] values)
        {
            // As with parameters, a wrong length, such as 8 values, leaves every channel unchanged
            // and returns false.
            if (values.Length != RadioLength)
            {
                Log.ToConsole(LogMsgType.Error, "Norremex.APSM.Struct.Information.SetAllRadioValue：資料長度錯誤。");
                return false;
            }

            // values[i] goes to the channel whose Radio value is i, not to the entry RadioMapping
            // gives for channel i.
            for (int i = 0; i < RadioLength; i++)
            {
                if (radios[i] != null)
                    radios[i].Value = values[i];
            }
            // Reads values[0] to values[7], which always exist because the length check above
            // requires 14 values; the line is written at Error level.
            Log.ToConsole(LogMsgType.Error, values[0] + " " + values[1] + " " + values[2] + " " + values[3] + " " + values[4] + " " + values[5] + " " + values[6] + " " + values[7]);

            return true;
        }
        /// <summary>
        /// 根據 Radio 定義 get 指定的控制輸出
        /// </summary>
        /// <param name="radio"></param>
        /// <returns></returns>
        public RadioProperty GetRadioProperty(Radio radio) { return radios[(int)radio]; }

        /// <summary>
        /// 清除紀錄
        /// </summary>
        public void Clear()
        {
            // Only each entry's own Clear is called; versions, identifiers and RadioMapping stay
            // as they are.
            foreach (var p in parameters)
            {
                if(p != null)
                    p.Clear();
            }
            foreach (var p in radios)
            {
                if(p != null)
                    p.Clear();
            }

        }
        /// <summary>
        /// 比較 2個Informations 的設置是否相同
        /// </summary>
        /// <param name="p"></param>
        /// <returns></returns>
        public bool Equals(Informations p)
        {
            // A null argument gives false rather than an exception.
            if (p == null)
                return false;

            // Element-by-element float equality over both parameter arrays, so radio values and
            // versions are ignored, and null slots compare as 0. This overload does not replace
            // object.Equals, so code calling Equals(object) does not reach it.
            return this.GetAllParameterValue().SequenceEqual(p.GetAllParameterValue());
        }
    }
}

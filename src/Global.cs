/*
 * Holds application-wide state plus the helpers that back up, restore and bind device parameters.
 * BackupDatas serializes every parameter value as a float behind a four-byte header (device ID,
 * two version bytes, data type) and passes the result to Encode, which adds a length prefix and a
 * SHA-1 checksum. RecoverDatas reverses this through Decode, checks the header against
 * Informations and writes the floats back. The setXXX methods find a parameter or radio property
 * from the control's Name and bind the control to its UIValue through setBinding, whose overloads
 * all end in one method.
 */
using System;
using System.Text;
using System.Windows;
using System.Windows.Data;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

using Norremex.APSM.Struct;
using Norremex.Communication;
using Norremex.Controls;
using Norremex.Converters;
using Slider = Norremex.Controls.Slider;
using ListBox = Norremex.Controls.ListBox;
using ComboBox = Norremex.Controls.ComboBox;

namespace Norremex
{
    internal class Global
    {
        public static XmlDataProvider xmlDocument = null;
        public static CommunicationProcess commProcess = null;

        /// <summary>
        /// Created once, when Global is first used, and shared by all methods here; Informations
        /// supplies the values, header fields and properties.
        /// </summary>
        public static readonly Informations Informations = new Informations();
        public static readonly Configuration Config = new Configuration();
        public static readonly UpdateInfo UpdateInfo = new UpdateInfo();

        #region file encryption function

        /// <summary>
        /// Output layout is [4-byte length][data][20-byte SHA-1], with the data copied unchanged.
        /// The hash covers the data plus one fixed extra byte that is not stored. For example, 10
        /// data bytes give 4 + 10 + 20 = 34 bytes.
        /// </summary>
        private static byte[] Encode(byte[] Data)
        {
            // BitConverter writes the length in machine byte order, and Decode reads it back the
            // same way.
            byte[] lenbuf = BitConverter.GetBytes(Data.Length);     // data lenth

            byte[] temp = new byte[Data.Length + 1];                // data and chksum
            Array.Copy(Data, 0, temp, 0, Data.Length);
            // Decode appends the same byte before hashing, so the two must change together or no
            // saved file will verify.
            temp[temp.Length - 1] = 0x46;

            System.Security.Cryptography.SHA1 sha = new System.Security.Cryptography.SHA1CryptoServiceProvider();
            byte[] chksum = sha.ComputeHash(temp);

            byte[] newData = new byte[lenbuf.Length + Data.Length + chksum.Length];
            Array.Copy(lenbuf, 0, newData, 0, 4);
            Array.Copy(Data, 0, newData, 4, Data.Length);
            Array.Copy(chksum, 0, newData, Data.Length + 4, chksum.Length);

            return newData;
        }

        /// <summary>
        /// Returns the payload only when every check passes and null otherwise. The input must have
        /// at least 4 bytes, a length that fits in what follows, and a trailing hash equal in size
        /// and content to the recomputed one.
        /// </summary>
        private static byte[] Decode(byte[] EncryptedData)
        {
            if (EncryptedData == null || EncryptedData.Length < 4)
            {
                return null;
            }

            int dataNum = BitConverter.ToInt32(EncryptedData, 0);           // data length

            // Refuses a negative or oversized length before allocating. For example, a 30-byte
            // input stating 40 fails here; stating 27 passes but leaves a 3-byte hash that fails
            // the size check below.
            if (dataNum < 0 || dataNum > EncryptedData.Length - 4)
            {
                return null;
            }

            byte[] Data = new byte[dataNum];                                // read data
            Array.Copy(EncryptedData, 4, Data, 0, dataNum);

            // Everything after the payload counts as the hash, so extra trailing bytes make it
            // longer than 20 and the file is rejected.
            byte[] EncryptedHash = new byte[EncryptedData.Length - dataNum - 4];    // read hashcode
            Array.Copy(EncryptedData, Data.Length + 4, EncryptedHash, 0, EncryptedHash.Length);

            byte[] newData = new byte[Data.Length + 1];                     // calculate hashcode
            Array.Copy(Data, 0, newData, 0, Data.Length);
            newData[newData.Length - 1] = 0x46;

            System.Security.Cryptography.SHA1 sha = new System.Security.Cryptography.SHA1CryptoServiceProvider();
            byte[] chksum = sha.ComputeHash(newData);

            if (EncryptedHash.Length != chksum.Length)
            {
                return null;
            }

            for (int i = 0; i < EncryptedHash.Length; i++)
            {
                if (EncryptedHash[i] != chksum[i])
                {
                    return null;
                }
            }

            return Data;
        }
        #endregion

        #region file function
        /// <summary>
        /// Both switch branches are identical, so every data type serializes the parameter values
        /// and only the header's type byte differs. For example, 50 parameters give 200 raw bytes,
        /// 204 bytes with the header and 228 after Encode.
        /// </summary>
        public static byte[] BackupDatas(DataType dataType)
        {
            byte[] rawData;
            switch (dataType)
            {
                case DataType.Parameter:
                    rawData = Converter.FloatArrayToByteArray(Global.Informations.GetAllParameterValue());
                    break;
                default:
                    rawData = Converter.FloatArrayToByteArray(Global.Informations.GetAllParameterValue());
                    break;
            }

            //文件头: deviceID、swVersion[0]、swVersion[1]、dataType + 原始数据
            byte[] Data = new byte[rawData.Length + 4];
            Data[0] = Informations.DeviceID;
            // The casts keep only the low 8 bits of each version entry.
            Data[1] = (byte)Informations.SwVersion[0];
            Data[2] = (byte)Informations.SwVersion[1];
            Data[3] = (byte)dataType;
            Array.Copy(rawData, 0, Data, 4, rawData.Length);

            return Encode(Data);        // 返回encode后的数据
        }

        /// <summary>
        /// Checks run in a fixed order, and the first failure sets the result: undecodable or
        /// shorter than the header, wrong device, wrong first version byte, wrong data type.
        /// Data[2] is never compared, so files that differ only there are accepted.
        /// </summary>
        public static FileRecoveryState RecoverDatas(DataType dataType, byte[] EncryptedData)
        {
            //文件解码
            byte[] Data = Decode(EncryptedData);

            if (Data == null || Data.Length < 4)
            {
                return FileRecoveryState.FileFormatFailed;
            }

            //匹配设备类型
            if (Data[0] != Informations.DeviceID)
            {
                return FileRecoveryState.UnSupportedDevice;
            }
            //匹配Sw版本
            if (Data[1] != (byte)Informations.SwVersion[0])
            {
                return FileRecoveryState.UnSupportedVersion;
            }
            //匹配数据类型
            if (Data[3] != (byte)dataType)
            {
                return FileRecoveryState.DataTypeFailed;
            }

            // The payload after the header becomes floats at 4 bytes each; a remainder that is not
            // a multiple of 4 is dropped by ByteArrayToFloatArray.
            byte[] rawData = new byte[Data.Length - 4];
            Array.Copy(Data, 4, rawData, 0, Data.Length - 4);

            //恢复数据
            switch (dataType)
            {
                case DataType.Parameter:
                    Global.Informations.SetAllParameterValue(Converter.ByteArrayToFloatArray(rawData));
                    break;
                default:
                    Global.Informations.SetAllParameterValue(Converter.ByteArrayToFloatArray(rawData));
                    break;
            }

            return FileRecoveryState.RecoverySuccess;
        }

        #endregion

        #region element binding settings

        //元素绑定设置
        public static void setBinding(FrameworkElement element, DependencyProperty dp, object source, string path)
        {
            setBinding(element, dp, source, path, BindingMode.Default, null);
        }

        //元素绑定设置
        public static void setBinding(FrameworkElement element, DependencyProperty dp, object source, string path, IValueConverter converter)
        {
            setBinding(element, dp, source, path, BindingMode.Default, converter);
        }

        //元素绑定设置
        public static void setBinding(FrameworkElement element, DependencyProperty dp, object source, string path, BindingMode mode)
        {
            setBinding(element, dp, source, path, mode, null);
        }

        //元素绑定设置
        public static void setBinding(FrameworkElement element, DependencyProperty dp, object source, string path, BindingMode mode, IValueConverter converter)
        {
            // A null converter passes values through unchanged. With BindingMode.Default the
            // direction comes from the target property's metadata, for example TwoWay for
            // TextBox.Text, Selector.SelectedValue and ToggleButton.IsChecked.
            Binding binding = new Binding(path)
                {
                    Source = source,
                    Mode = mode,                                    // Binding modes
                    Converter = converter,                          // Before binding returns targetType
                };

            element.SetBinding(dp, binding);
        }

        //元素绑定设置
        public static void setMultiBinding(FrameworkElement element, DependencyProperty dp, Binding[] binding, BindingMode mode, IMultiValueConverter converter)
        {
            MultiBinding multiBindings = new MultiBinding()
            {
                Mode = mode,                                    // Binding modes
                Converter = converter,                          // Before binding returns targetType
            };

            // Bindings are added in array order, and the multi-value converter receives them in
            // that order; ToMarginConverter, for instance, reads index 0 as value and index 1 as
            // flag.
            for (int i = 0; i < binding.Length; i++)
            {
                multiBindings.Bindings.Add(binding[i]);
            }
            element.SetBinding(dp, multiBindings);
        }

        #region setXXX

        public static void setRadioSlider(Slider slider)
        {
            // The slider's Name must match a Radio member name exactly, or Enum.Parse throws
            // ArgumentException.
            RadioProperty radioProperty = Informations.GetRadioProperty((Radio)Enum.Parse(typeof(Radio), slider.Name));

            // Both bindings are OneWay, so moving the slider never writes back. Minimum and
            // Maximum are copied once and do not follow later range changes.
            setBinding(slider, Slider.ValueProperty, radioProperty, "UIValue", BindingMode.OneWay);
            setBinding(slider, Slider.UIValueProperty, radioProperty, "UIValue", BindingMode.OneWay);
            slider.Minimum = radioProperty.UIMinValue;
            slider.Maximum = radioProperty.UIMaxValue;
        }

        public static void setRadioSlider(Slider slider, Norremex.APSM.Struct.Param p)
        {
            Property property = Informations.GetParameterProperty(p);

            // The parameter's current value, truncated to int, indexes RadioMapping, so 2.7
            // selects entry 2. It is read only once, so a later change to the parameter does not
            // rebind the slider.
            float value = property.UIValue;
            RadioProperty radioProperty = Informations.GetRadioProperty(Global.Informations.RadioMapping[(int)value]);

            setBinding(slider, Slider.ValueProperty, radioProperty, "UIValue", BindingMode.OneWay);
            setBinding(slider, Slider.UIValueProperty, radioProperty, "UIValue", BindingMode.OneWay);
            slider.BehindUIValueText = "%";
            slider.Minimum = radioProperty.UIMinValue;
            slider.Maximum = radioProperty.UIMaxValue;
        }

        public static void setParameterCheckBox(ToggleButton toggleButton)
        {
            Property property = Informations.GetParameterProperty((Norremex.APSM.Struct.Param)Enum.Parse(typeof(Norremex.APSM.Struct.Param), toggleButton.Name));
            // TwoWay, so toggling writes back to the parameter through DirToBoolConverter.
            setBinding(toggleButton, ToggleButton.IsCheckedProperty, property, "UIValue", BindingMode.TwoWay, new DirToBoolConverter());

        }

        public static void setRadioFlagLabel(FlagLabel flagLabel)
        {
            // Source must be a string holding a Radio member name; any other Source type makes the
            // cast throw InvalidCastException.
            RadioProperty radioProperty = Informations.GetRadioProperty((Radio)Enum.Parse(typeof(Radio), (string)flagLabel.Source));
            setBinding(flagLabel, FlagLabel.ValueProperty, radioProperty, "Value");

        }

        public static void setRadioFlagLabelVisibility(FlagLabel flagLabel, Norremex.APSM.Struct.Param param, float value)
        {
            Property property = Informations.GetParameterProperty(param);
            setBinding(flagLabel, FlagLabel.VisibilityProperty, property, "UIValue", BindingMode.OneWay, new VisibilityConverter(value, Visibility.Visible, Visibility.Collapsed));
        }

        public static void setRadioFlagLabel(FlagLabel flagLabel, Norremex.APSM.Struct.Param p)
        {
            Property property = Informations.GetParameterProperty(p);

            float value = property.UIValue;
            // Same one-time RadioMapping lookup as in setRadioSlider(Slider, Param).
            RadioProperty radioProperty = Informations.GetRadioProperty(Global.Informations.RadioMapping[(int)value]);

            setBinding(flagLabel, FlagLabel.ValueProperty, radioProperty, "UIValue", BindingMode.OneWay);
        }

        public static void setParameterSlider(Slider slider)
        {
            Property property = Informations.GetParameterProperty((Norremex.APSM.Struct.Param)Enum.Parse(typeof(Norremex.APSM.Struct.Param), slider.Name));
            // Each binding gets its own converter, fixed at the DecimalPlaces value current at
            // this call. Value is TwoWay, so a drag writes the float back to the parameter;
            // UIValue only mirrors it.
            setBinding(slider, Slider.ValueProperty, property, "UIValue", BindingMode.TwoWay, new FloatToDoubleConverter(slider.DecimalPlaces));
            setBinding(slider, Slider.UIValueProperty, property, "UIValue", BindingMode.OneWay, new FloatToDoubleConverter(slider.DecimalPlaces));
            slider.Minimum = property.UIMinValue;
            slider.Maximum = property.UIMaxValue;
            // Gives the default as a fraction of the raw range; for example, default 5 with min 0
            // and max 20 gives 0.25. When max equals min the double division yields NaN or
            // infinity instead of throwing.
            double percent = ((double)property.defaultValue - property.minValue) / ((double)property.maxValue - property.minValue);
            slider.FlagPercent = percent;
        }

        public static void setParameterListBox(ListBox listBox)
        {
            Property property = Informations.GetParameterProperty((Norremex.APSM.Struct.Param)Enum.Parse(typeof(Norremex.APSM.Struct.Param), listBox.Name));

            // SelectedValue binds TwoWay by default, so a new selection writes its value to the
            // parameter.
            setBinding(listBox, Selector.SelectedValueProperty, property, "UIValue");

        }

        public static void setParameterComboBox(ComboBox comboBox)
        {
            //ComboBox of round function does not use this code. 
            Property property = Informations.GetParameterProperty((Norremex.APSM.Struct.Param)Enum.Parse(typeof(Norremex.APSM.Struct.Param), comboBox.Name));

            setBinding(comboBox, Selector.SelectedValueProperty, property, "UIValue");
        }

        public static void setComboBox(ComboBox comboBox, float[] ChNumberList)
        {
            //Use the ComboBox of round function only
            comboBox.ItemsSource = ChNumberList;
            Property property = Informations.GetParameterProperty((Norremex.APSM.Struct.Param)Enum.Parse(typeof(Norremex.APSM.Struct.Param), comboBox.Name));

            setBinding(comboBox, Selector.SelectedValueProperty, property, "UIValue");
        }

        public static void setParameterNumericBox(NumericBox numericBox)
        {
            Property property = Informations.GetParameterProperty((Norremex.APSM.Struct.Param)Enum.Parse(typeof(Norremex.APSM.Struct.Param), numericBox.Name));
            // Text binds TwoWay by default and, by default, updates the parameter only when the
            // box loses focus.
            setBinding(numericBox, TextBox.TextProperty, property, "UIValue");
            numericBox.Minimum = (decimal)property.UIMinValue;
            numericBox.Maximum = (decimal)property.UIMaxValue;
        }

        #endregion
        #endregion
    }
}

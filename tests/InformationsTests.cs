/*
 * Checks Informations through its public accessors. The tests cover defaults from the constructor,
 * whole-table writes, Clear and value equality, the zoom scaling of radio UI values, the escaped
 * USB id and the channel-to-radio mapping. Each test builds fresh instances, so no state is shared
 * between tests.
 */
using System.Linq;
using Norremex.APSM.Struct;

namespace Norremex.Tests
{
    public class InformationsTests
    {
        [Fact]
        public void ConstructorGivesEveryParameterItsDefault()
        {
            Informations info = new Informations();

            Assert.Equal(1f, info.GetParameterValue(Param.PowerOffEnable));
            Assert.Equal(180f, info.GetParameterValue(Param.PowerOffTime));
            Assert.Equal(1f, info.GetParameterValue(Param.Aileron_Dir));
            Assert.Equal(6f, info.GetParameterValue(Param.BatteryCell));
            Assert.Equal(3.65f, info.GetParameterValue(Param.LPLevel2_Voltage));
            Assert.Equal(90f, info.GetParameterValue(Param.OSD_VisionAngle));
            Assert.Equal(14f, info.GetParameterValue(Param.ChNumber_PanReset));
            // Every index from 0 up to, but not including, Param.Length must have a property
            // object, so a missing entry for any parameter fails here.
            Assert.All(Enumerable.Range(0, (int)Param.Length), i => Assert.NotNull(info.GetParameterProperty((Param)i)));
        }

        [Fact]
        public void SetAllParameterValueWritesOnlyAFullTable()
        {
            Informations info = new Informations();
            float[] before = info.GetAllParameterValue();

            // The tests treat 51 values as a full table. A 50-element array is rejected with false
            // and must leave every stored value unchanged.
            Assert.False(info.SetAllParameterValue(new float[50]));
            Assert.Equal(before, info.GetAllParameterValue());

            float[] values = Enumerable.Range(0, 51).Select(i => (float)i).ToArray();
            Assert.True(info.SetAllParameterValue(values));
            Assert.Equal(values, info.GetAllParameterValue());
        }

        [Fact]
        public void ClearRestoresDefaultsAndEqualsComparesValues()
        {
            Informations info = new Informations();
            Informations other = new Informations();
            // Equals compares the held values, so two freshly built instances count as equal.
            Assert.True(info.Equals(other));

            info.SetParameterValue(Param.PowerOffTime, 300);
            info.GetRadioProperty(Radio.Throttle).Value = 200;
            Assert.False(info.Equals(other));

            // Clear puts parameters back to their defaults and radio values back to 0, which makes
            // the instance equal to a fresh one again.
            info.Clear();
            Assert.True(info.Equals(other));
            Assert.Equal(0f, info.GetRadioValue(Radio.Throttle));
        }

        [Fact]
        public void RadioUIValuesAreScaledByZoom()
        {
            Informations info = new Informations();
            RadioProperty aileron = info.GetRadioProperty(Radio.Aileron);
            RadioProperty elevator = info.GetRadioProperty(Radio.Elevator);

            Assert.Equal(-100f, aileron.UIMinValue);
            Assert.Equal(100f, aileron.UIMaxValue);
            // A negative zoom swaps the limits.
            Assert.Equal(-100f, elevator.UIMinValue);
            Assert.Equal(100f, elevator.UIMaxValue);

            // Setting a UI value of 25 stores a Value of 100, a factor of four between UI and
            // stored units.
            aileron.UIValue = 25;
            Assert.Equal(100f, aileron.Value);
            // Elevator's zoom is negative, so the same 25 stores -100, yet it reads back as 25
            // through UIValue.
            elevator.UIValue = 25;
            Assert.Equal(-100f, elevator.Value);
            Assert.Equal(25f, elevator.UIValue);
        }

        [Fact]
        public void UsbIdHoldsOneWqlEscapedBackslash()
        {
            // Pasted into a WQL LIKE string, where \\ stands for the one backslash of the
            // device's DeviceID (USB\VID_2A58&PID_00AA\...).
            Assert.Equal(@"USB\\VID_2A58&PID_00AA", new Informations().UsbID[0]);
        }

        [Fact]
        public void RadioMappingSendsChannelsOneToFourteenInOrder()
        {
            Radio[] mapping = new Informations().RadioMapping;
            // Index 0 of the mapping is not checked. Channel n must map to the Radio member with
            // value n - 1, from Aileron at channel 1 onward.
            for (int channel = 1; channel <= 14; channel++)
                Assert.Equal((Radio)(channel - 1), mapping[channel]);
        }
    }
}

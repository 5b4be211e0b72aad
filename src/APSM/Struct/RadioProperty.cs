/*
 * Defines the radio-channel value type, which adds nothing to Property and passes its limits,
 * default and zoom straight to the base constructor.
 */
namespace Norremex.APSM.Struct
{
    /// <summary>
    /// 遙控通道的輸出值；與 Property 相同，偏移量為 0
    /// </summary>
    public class RadioProperty : Property
    {
        public RadioProperty(float minValue, float maxValue, float defaultValue, float zoom)
            : base(minValue, maxValue, defaultValue, zoom)
        {
        }
    }
}

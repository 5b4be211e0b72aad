/*
 * Checks that float arrays round-trip through Converter's byte form at four bytes per float, and
 * that bytes past the last whole float are ignored.
 */
namespace Norremex.Tests
{
    public class ConverterTests
    {
        [Fact]
        public void FloatArraySurvivesByteConversionAndTrailingBytesAreDropped()
        {
            float[] values = { 1.5f, -3.65f, 180f };
            byte[] bytes = Converter.FloatArrayToByteArray(values);
            Assert.Equal(12, bytes.Length);
            Assert.Equal(values, Converter.ByteArrayToFloatArray(bytes));

            // With three extra bytes the array is 15 long, not a multiple of four, so the partial
            // float at the end must be dropped and the result still equals the three original
            // values.
            byte[] longer = new byte[bytes.Length + 3];
            bytes.CopyTo(longer, 0);
            Assert.Equal(values, Converter.ByteArrayToFloatArray(longer));
        }
    }
}

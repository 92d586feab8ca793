/*
 * Checks that the Type_ADAU_XO Response setter stores values 1, 2 and 0 while leaving Type_Method,
 * MuteFlag and Bypass unchanged.
 */
using PRILEREN.DLL_DspFlow;
using Xunit;

namespace PRILEREN.Tests
{
    public class TypeAdauXoTests
    {
        [Fact]
        public void ResponseSetterKeepsBothOfItsBitsAndTheOtherFields()
        {
            // The crossover resets write Response 1 (high pass) and 0 (low pass).
            Type_ADAU_XO xo = new Type_ADAU_XO();
            xo.Type_Method = 4;
            xo.MuteFlag = 1;
            xo.Bypass = 1;

            // Value 2 uses the second bit, and 0 clears both bits.
            foreach (byte response in new byte[] { 1, 2, 0 })
            {
                xo.Response = response;
                Assert.Equal(response, xo.Response);
                Assert.Equal(4, xo.Type_Method);
                Assert.Equal(1, xo.MuteFlag);
                Assert.Equal(1, xo.Bypass);
            }
        }
    }
}

using PRILEREN.DLL_Common;
using Xunit;

namespace PRILEREN.Tests
{
    public class UsbHidTests
    {
        [Fact]
        public void WriteWithNoDeviceOpenReturnsFalse()
        {
            // The sender writes every frame from start-up, amplifier or not.
            USBHID usbHID = new USBHID();

            Assert.False(usbHID.WriteUSBHID(new byte[64]));
            Assert.False(usbHID.WriteUSBHID(new byte[14]));
        }
    }
}

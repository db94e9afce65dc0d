using System;
using System.IO;
using System.Threading.Tasks;
using Xunit;

namespace DM65DeskTop.Tests
{
    /// <summary>
    /// Connect and read through DMDriver and the KeySightAdapter stand-in, which takes its
    /// instruments from two environment variables.
    /// </summary>
    public class DMDriverTests
    {
        /// <summary>
        /// The format is "resource|*IDN? reply". This instrument is refused when it is alone and
        /// listed first in the next case.
        /// </summary>
        private const string Other = "USB0::0x0957::0x1A07::OTHER::INSTR|OTHER CO,34401X,7,1.0";

        private static async Task<bool> ConnectTo(string devices)
        {
            // Closing first makes sure a connection left over from an earlier connect cannot count
            // as a success.
            DMDriver.adapter.Close();
            Environment.SetEnvironmentVariable("KEYSIGHT_SIM_DEVICES", devices);
            return await DMDriver.ConnectDevice();
        }

        [Fact]
        public async Task ConnectAcceptsMetersByModelOrVendorAndRefusesOthers()
        {
            Assert.False(await ConnectTo(Other));

            // This one is accepted even though it follows a refused instrument, and its whole
            // *IDN? reply becomes DeviceName.
            Assert.True(await ConnectTo(Other + ";TCPIP0::localhost::inst0::INSTR|Acme,dm65,S1,2.0"));
            Assert.Equal("Acme,dm65,S1,2.0", DMDriver.adapter.DeviceName);

            Assert.True(await ConnectTo("USB0::0x049F::0x505E::SIM1::INSTR|VENDOR,X1,S2,1.0"));
            Assert.Equal("VENDOR,X1,S2,1.0", DMDriver.adapter.DeviceName);
        }

        [Fact]
        public async Task ReadGivesTheMeterReadingAndAnErrorWhenDisconnected()
        {
            var readings = Path.GetTempFileName();
            // The file holds only one reading, so every READ? returns it whatever the stub's
            // shared reading position is.
            File.WriteAllText(readings, "+1.23450000E-03\n");
            Environment.SetEnvironmentVariable("KEYSIGHT_SIM_READINGS", readings);
            Assert.True(await ConnectTo("USB0::0x049F::0x505E::SIM1::INSTR|SIM,DM65,SIM1,1.0"));

            var result = DMDriver.Read();
            Assert.False(result.HasError);
            Assert.Equal("+1.23450000E-03", result.StringValue);

            DMDriver.adapter.Close();
            // After Close the stub answers "not connected", and Read must pass that on as an
            // error.
            Assert.True(DMDriver.Read().HasError);
        }
    }
}

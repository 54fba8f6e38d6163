/*
 * Checks which channel the device manager offers next after devices are saved on channels 1, 2 and
 * 4.
 */
using PrilaVia.Utils.Logging;
using TellaLin.Datafox.DataAccessLayer.Database;
using TellaLin.Datafox.Enums;
using Xunit;

namespace TellaLin.Tests.Datafox
{
    public class DeviceManagerTests
    {
        [Fact]
        public void NewChannelIsTheHighestFreeOneUpToDeviceCountPlusOne()
        {
            using (var db = new DatafoxDatabase())
            {
                var manager = new DeviceManager(new TechLogService());
                // Three devices leave channel 3 as the only free channel among 1 to 4, which is
                // the device count plus one.
                foreach (var channel in new[] { 1, 2, 4 })
                {
                    var device = manager.CreateDevice();
                    device.ChannelId = channel;
                    device.SerialNr = "SN" + channel;
                    device.DeviceType = DeviceType.Evo;
                    manager.SaveDevice(db.Connection, device);
                }

                // 4 is taken and 3 is free, so the expected answer is 3.
                Assert.Equal(3, manager.GetNewChannelId(db.Connection));
            }
        }
    }
}

using System;
using Microsoft.Win32;
using PenTouchCommon;
using ValdeFen;
using Xunit;

namespace Tests.Libraries
{
    /// <summary>
    /// PenTouchCommon's COM port output (Utils) with its settings in RegHelperCom. No serial
    /// device exists here, so a port never opens: these tests follow the open, the settings it
    /// takes and the error path, in the order the program calls them. Each test keeps the
    /// settings under a registry key of its own.
    /// </summary>
    [Collection("PenTouchCommon COM port")]
    public class ComPortTests : IDisposable
    {
        private readonly string testKey = "Software\\ValdeFenTests\\" + Guid.NewGuid().ToString("N");

        public ComPortTests()
        {
            PowerInkConfig.setStrkey(testKey);
            Reset();
        }

        public void Dispose()
        {
            Reset();
            Registry.CurrentUser.DeleteSubKeyTree(testKey, false);
        }

        /// <summary>What the program does when the COM port setting changes.</summary>
        private static void Reset()
        {
            Utils.ComSend_CloseTry();
            Utils.ErrorComIndex = null;
            RegHelperCom.Instance.ComPortSummary = "";
            RegHelperCom.Instance.ComPortError = "";
        }

        [Fact]
        public void PortThatFailsToOpenIsReportedAndSkippedUntilTheSettingChanges()
        {
            Utils.ComSend_Ready(40); // COM41

            Assert.Equal("CommError", RegHelperCom.Instance.ComPortSummary);
            Assert.NotEqual("", RegHelperCom.Instance.ComPortError);
            Assert.True(Utils.ErrorComIndex.ContainsKey(40));

            // The failed index is neither reopened nor written to.
            RegHelperCom.Instance.ComPortSummary = "";
            Utils.ComSend_CloseTry();
            Utils.ComSend_Ready(40);
            Utils.ComSendByte(40, new byte[] { 0x81, 0x01, 0x02, 0x03, 0x04 });
            Assert.Equal("", RegHelperCom.Instance.ComPortSummary);

            // Changing the port setting clears the failures, so the port is tried again.
            Reset();
            Utils.ComSend_Ready(40);
            Assert.Equal("CommError", RegHelperCom.Instance.ComPortSummary);
        }

        [Fact]
        public void OpenFailuresOfAnotherPortAndOfASendAreReportedNotThrown()
        {
            Utils.ComSend_Ready(44); // COM45 fails; the port object is kept
            Utils.ComSend_Ready(45); // and is tried again under the new name
            Assert.Equal("COM46", Utils._serialPort.PortName);
            Assert.True(Utils.ErrorComIndex.ContainsKey(45));

            Reset();
            Utils.ComSendByte(43, new byte[] { 0x81, 0x01, 0x02, 0x03, 0x04 });
            Assert.Equal("CommError", RegHelperCom.Instance.ComPortSummary);
            Assert.True(Utils.ErrorComIndex.ContainsKey(43));
        }

        [Fact]
        public void PortTakesTheSavedBaudRateAndFallsBackTo9600()
        {
            RegHelperCom.Instance.ComBaudRateIndex = 2;
            Utils.ComSend_Ready(41);
            Assert.Equal(19200, Utils._serialPort.BaudRate);
            Assert.Equal(2, new RegHelperCom().ComBaudRateIndex); // kept in the registry

            Reset();
            RegHelperCom.Instance.ComBaudRateIndex = 9; // no such entry
            Utils.ComSend_Ready(42);
            Assert.Equal(9600, Utils._serialPort.BaudRate);
        }
    }
}

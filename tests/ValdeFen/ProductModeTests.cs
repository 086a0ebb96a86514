/*
 * Checks RegHelperCom.getProductMode against a registry key unique to each test instance, set
 * through PowerInkConfig.setStrkey and removed in Dispose. With no ProductMode value, the mode
 * reads as PM_ANONYMOUS and that name is stored. A stored product name selects its mode, while a
 * bare number doesn't.
 */
using System;
using Microsoft.Win32;
using PenTouchCommon;
using global::ValdeFen;
using Xunit;

namespace Tests.ValdeFen
{
    /// <summary>
    /// The product mode App's licence rule reads (ByNotAdminRights: PM_ANONYMOUS never asks for
    /// administrator rights). Shares the collection of the other tests that move PowerInkConfig's key.
    /// </summary>
    [Collection("PenTouchCommon COM port")]
    public class ProductModeTests : IDisposable
    {
        private readonly string testKey = "Software\\ValdeFenTests\\" + Guid.NewGuid().ToString("N");

        public ProductModeTests()
        {
            PowerInkConfig.setStrkey(testKey);
        }

        public void Dispose()
        {
            Registry.CurrentUser.DeleteSubKeyTree(testKey, false);
        }

        [Fact]
        public void InstallationNamingNoProductIsAnonymous()
        {
            // On a fresh key, reading the mode also writes PM_ANONYMOUS as a string under
            // ProductMode, as the next check shows.
            Assert.Equal(RegHelperCom.enumProductMode.PM_ANONYMOUS, RegHelperCom.getProductMode());
            using (RegistryKey rk = Registry.CurrentUser.OpenSubKey(testKey))
                Assert.Equal("PM_ANONYMOUS", rk.GetValue("ProductMode"));
        }

        /// <summary>
        /// A stored "5" falls back to PM_ANONYMOUS rather than being taken as an enum number.
        /// </summary>
        [Theory]
        [InlineData("ValdeFen2018", RegHelperCom.enumProductMode.ValdeFen2018)]
        [InlineData("5", RegHelperCom.enumProductMode.PM_ANONYMOUS)]
        public void OnlyAProductNameSelectsAMode(string stored, RegHelperCom.enumProductMode expected)
        {
            using (RegistryKey rk = Registry.CurrentUser.CreateSubKey(testKey))
                rk.SetValue("ProductMode", stored);

            Assert.Equal(expected, RegHelperCom.getProductMode());
        }
    }
}

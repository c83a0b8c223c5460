/*
 * Round-trips strings, numbers, flags and GUIDs through RegSettings, both in the application key
 * and in a named subkey. It also checks that unreadable or missing values leave the caller's
 * variable alone. xUnit builds a new instance for each test, so the constructor points
 * RegistryPath at a test key before every test and Dispose removes that key from the current
 * user's hive afterwards.
 */
using System;
using Jaltafen.RegistryTools;
using Microsoft.Win32;
using Xunit;

namespace JaltafenRegistryTools.Tests
{
    public class RegSettingsTests : IDisposable
    {
        public RegSettingsTests()
        {
            // RegistryPath is static, so this path holds for every RegSettings call until
            // something sets it again.
            RegSettings.RegistryPath = @"Software\RegSettingsTests";
        }

        public void Dispose()
        {
            // Passing false keeps the delete quiet when a test wrote nothing.
            Registry.CurrentUser.DeleteSubKeyTree(RegSettings.RegistryPath, false);
        }

        [Fact]
        public void ValuesRoundTripInTheApplicationKey()
        {
            Guid guid = Guid.NewGuid();
            Assert.True(RegSettings.SetValue("Text", "hello"));
            Assert.True(RegSettings.SetValue("Number", 42));
            Assert.True(RegSettings.SetValue("Flag", true));
            Assert.True(RegSettings.SetValue("Guid", guid));

            int number = 0;
            bool flag = false;
            Assert.Equal("hello", RegSettings.GetStringValue("Text"));
            Assert.True(RegSettings.GetIntValue("Number", ref number));
            Assert.Equal(42, number);
            Assert.True(RegSettings.GetBoolValue("Flag", ref flag));
            Assert.True(flag);
            // A Guid is read back through GetValue as its string form.
            Assert.Equal(guid.ToString(), RegSettings.GetValue("Guid"));
        }

        [Fact]
        public void SubKeyValuesAreKeptApartAndDeletedWithTheSubKey()
        {
            RegSettings.SetValue("Cameras", "Name", "front");
            RegSettings.SetValue("Cameras", "Zoom", 7);

            int zoom = 0;
            Assert.Equal("front", RegSettings.GetStringValue("Cameras", "Name"));
            Assert.True(RegSettings.GetIntValue("Cameras", "Zoom", ref zoom));
            Assert.Equal(7, zoom);
            // The same value name at the top level stays unset.
            Assert.Null(RegSettings.GetStringValue("Name"));

            RegSettings.DeleteSubKey("Cameras");
            Assert.Null(RegSettings.GetStringValue("Cameras", "Name"));
            // Once the subkey is gone, the two getters differ: GetStringValue gives null, while
            // GetValue throws.
            Assert.ThrowsAny<Exception>(() => RegSettings.GetValue("Cameras", "Name"));
        }

        [Fact]
        public void UnreadableValuesLeaveTheCallersValue()
        {
            RegSettings.SetValue("Word", "abc");
            RegSettings.SetValue("One", 1);

            int number = 5;
            bool flag = true;
            // "abc" is no integer, so the call fails and number keeps 5; the int 1 is not taken as
            // a bool either.
            Assert.False(RegSettings.GetIntValue("Word", ref number));
            Assert.Equal(5, number);
            Assert.False(RegSettings.GetBoolValue("One", ref flag));
            Assert.True(flag);
            Assert.False(RegSettings.GetIntValue("Missing", ref number));
            // A missing top-level value gives null from GetValue, unlike a value in a missing
            // subkey.
            Assert.Null(RegSettings.GetValue("Missing"));
        }
    }
}

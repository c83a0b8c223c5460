/*
 * Checks that VlcPlayerHelper finds the engine through the machine's PROCESSOR_ARCHITECTURE
 * environment value and that DisposeVlcPlayer closes the context again.
 */
using Jaltafen.VlcView;
using Microsoft.Win32;
using Vlc.DotNet.Core;
using Xunit;

namespace JaltafenVlcView.Tests
{
    public class VlcPlayerHelperTests
    {
        private const string EnvironmentKey = @"SYSTEM\CurrentControlSet\Control\Session Manager\Environment";

        /// <summary>
        /// Mono has no machine environment key: the test makes it, first without the architecture.
        /// </summary>
        [Fact]
        public void InitFindsTheEngineByArchitectureAndDisposeClosesIt()
        {
            // made records whether the key was absent, so the test only creates and later deletes
            // a key it made and leaves an existing one alone.
            bool made = Registry.LocalMachine.OpenSubKey(EnvironmentKey) == null;
            try
            {
                if (made)
                {
                    Registry.LocalMachine.CreateSubKey(EnvironmentKey).Close();
                    // An empty key has no architecture, so InitVlcPlayer fails.
                    Assert.False(VlcPlayerHelper.InitVlcPlayer());
                    using (RegistryKey key = Registry.LocalMachine.CreateSubKey(EnvironmentKey))
                        key.SetValue("PROCESSOR_ARCHITECTURE", "x86");
                    Assert.True(VlcPlayerHelper.InitVlcPlayer());
                    // For x86, the expected engine folder is under C:\Program Files.
                    Assert.Equal(@"C:\Program Files\VideoLAN\VLC\", VlcContext.LibVlcDllsPath);
                }
                // Runs on every machine; where the key already existed, this is the only Init
                // call.
                Assert.True(VlcPlayerHelper.InitVlcPlayer());
                Assert.True(VlcContext.IsInitialized);

                Assert.True(VlcPlayerHelper.DisposeVlcPlayer());
                Assert.False(VlcContext.IsInitialized);
            }
            finally
            {
                if (made)
                    Registry.LocalMachine.DeleteSubKey(EnvironmentKey);
            }
        }
    }
}

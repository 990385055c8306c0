/*
 * Checks that VersionViewModel reads SuiteVersion from the registry value named to it, with an
 * empty string for a missing key. It also checks that AssemblyCopyright comes from the assembly.
 */
using Custom_Controls.About;
using Microsoft.Win32;
using Xunit;

namespace Beldemex.Tests.CustomControls
{
    public class AboutTests
    {
        public AboutTests()
        {
            RegistrySandbox.Use();
        }

        [Fact]
        public void VersionComesFromTheNamedRegistryValueAndCopyrightFromTheAssembly()
        {
            // Two values are written under one key to show that the named value, Build, is the one
            // read rather than Version.
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\Beldemex\ScrewDrivers\Version Test"))
            {
                key.SetValue("Version", "6.1.2");
                key.SetValue("Build", "6.1.2.345");
            }

            Assert.Equal("6.1.2.345", new VersionViewModel(@"SOFTWARE\Beldemex\ScrewDrivers\Version Test", "Build").SuiteVersion);
            Assert.Equal(string.Empty, new VersionViewModel(@"SOFTWARE\Beldemex\ScrewDrivers\Missing", "Version").SuiteVersion);
            Assert.Equal("Copyright © Beldemex", new VersionViewModel("x", "y").AssemblyCopyright);
        }
    }
}

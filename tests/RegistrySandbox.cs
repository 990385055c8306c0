using System;
using System.IO;
using System.Reflection;
using Xunit;

// Mono shares one handle per registry key between all threads and drops it when any of them
// closes the key, so tests that touch the same key must not run side by side.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Beldemex.Tests
{
    /// <summary>
    /// Points Mono's registry, machine and user hives, at a fresh temporary folder before any test
    /// touches it, so no test reads or writes the machine's own store. The machine hive follows
    /// MONO_REGISTRY_PATH; the user hive lives under HOME, which Mono reads only when it starts,
    /// so its cached path is set here instead.
    /// </summary>
    public static class RegistrySandbox
    {
        static RegistrySandbox()
        {
            string folder = Path.Combine(Path.GetTempPath(), "beldemex-registry-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", folder);
            Environment.SetEnvironmentVariable("HOME", folder);
            FieldInfo userStore = typeof(object).Assembly.GetType("Microsoft.Win32.KeyHandler")?.GetField("user_store", BindingFlags.NonPublic | BindingFlags.Static);
            if (userStore == null)
            {
                throw new PlatformNotSupportedException("The registry tests run under Mono only.");
            }
            userStore.SetValue(null, Path.Combine(folder, ".mono", "registry"));
        }

        public static void Use()
        {
        }
    }
}

using System;
using System.IO;

namespace Beldemex.Tests
{
    /// <summary>
    /// Points Mono's registry (machine and user hives) at a fresh temporary folder before any test
    /// touches it, so no test reads or writes the machine's own store.
    /// </summary>
    public static class RegistrySandbox
    {
        static RegistrySandbox()
        {
            string folder = Path.Combine(Path.GetTempPath(), "beldemex-registry-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", folder);
            Environment.SetEnvironmentVariable("HOME", folder);
        }

        public static void Use()
        {
        }
    }
}

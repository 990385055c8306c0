/*
 * Exercises the logging configuration against the sandboxed registry. Presets come from the
 * Presets.xml copied beside the test binaries. Enabling or disabling a preset writes the mode of
 * each log it names to the registry. Edited log options are saved and then read back through a
 * fresh collection. StoredModeAsync reads a log's mode from storage through a new object, so the
 * asserts see what was written rather than what is held in memory.
 */
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Beldemex.Library.Logging;
using Custom_Controls.Logging.LoggingModels;
using Xunit;

namespace Beldemex.Tests.CustomControls
{
    public class LoggingTests
    {
        public LoggingTests()
        {
            // Calling the empty Use method makes the sandbox's static constructor run, which
            // redirects the registry to a temporary folder before any test here touches it.
            RegistrySandbox.Use();
        }

        private static Task<System.Collections.Generic.List<Preset>> LoadShippedPresets()
        {
            // The path is built from the test's base directory, so the presets file must be copied
            // to a Presets folder next to the built tests.
            return PresetLoader.LoadPresetsFromXMLAsync(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Presets", "Presets.xml"));
        }

        [Fact]
        public async Task ShippedPresetsNameTheirLogs()
        {
            var presets = await LoadShippedPresets();

            Assert.Equal(new[] { "Printing", "Scanning" }, presets.Select(p => p.Name));
            Assert.Equal(new[] { "Endpoint Client", "Endpoint Tray" }, presets[0].Options);
            // A path that does not exist yields an empty list instead of an exception.
            Assert.Empty(await PresetLoader.LoadPresetsFromXMLAsync("Missing/Presets.xml"));
        }

        private static async Task<bool> StoredModeAsync(string name)
        {
            // A new object with default advanced options, so Mode holds only what ReadOptionsAsync
            // loads from storage.
            var stored = new LogOptions(name, new LogAdvancedOptions());
            await stored.ReadOptionsAsync();
            return stored.Mode;
        }

        [Fact]
        public async Task PresetSwitchesItsLogsOnAndOffInTheRegistry()
        {
            var defaults = new LogAdvancedOptions();
            var logs = new ObservableCollection<LogOptions>(new[] { "Endpoint Client", "Endpoint Tray", "Scanning Client" }.Select(n => new LogOptions(n, defaults)));
            // Scanning Client is switched on first so the test can show that disabling Printing
            // leaves logs outside the preset alone.
            Assert.True(await logs[2].SetModeAsync(true));
            var model = new LoggingConfigurationModel(logs, await LoadShippedPresets());
            Preset printing = model.Presets.Single(p => p.Name == "Printing");
            // Only Scanning Client is on at this point, yet UniversalLogging is expected true;
            // Printing is off because neither of its logs is on.
            Assert.True(model.UniversalLogging);
            Assert.False(printing.Mode);

            Assert.True(await model.EnablePresetAsync(printing));

            Assert.True(printing.Mode);
            // Each stored mode is read through its own new object, so a stale cached value cannot
            // satisfy the assert.
            Assert.True(await StoredModeAsync("Endpoint Client") && await StoredModeAsync("Endpoint Tray"));

            Assert.True(await model.DisablePresetAsync(printing));

            Assert.False(await StoredModeAsync("Endpoint Client") || await StoredModeAsync("Endpoint Tray"));
            Assert.True(await StoredModeAsync("Scanning Client"));
        }

        [Fact]
        public async Task EditedOptionsStayDirtyUntilSavedAndSurviveARead()
        {
            var log = new LogOptions("Edited Log", new LogAdvancedOptions());
            log.File = "edited.log";
            log.MaxFileSize = 2048;
            // Setting File and MaxFileSize marks the log dirty, and a successful save clears the
            // flag.
            Assert.True(log.IsDirty);

            Assert.True(await log.SaveOptionsAsync());
            Assert.False(log.IsDirty);

            // A new collection reads every stored log from the registry, so the reread object
            // shares nothing with the one that was saved.
            var collection = new LogOptionsCollection(new LogAdvancedOptions { DefaultLogDirectory = "Logs" });
            Assert.True(await collection.ReadOptionsAsync());
            // Mono keeps registry key names in lower case.
            LogOptions reread = collection.Logs.Single(l => l.Name.Equals("Edited Log", StringComparison.OrdinalIgnoreCase));
            Assert.Equal("edited.log", reread.File);
            Assert.Equal(2048, reread.MaxFileSize);
            // A log freshly read from storage starts clean.
            Assert.False(reread.IsDirty);
        }
    }
}

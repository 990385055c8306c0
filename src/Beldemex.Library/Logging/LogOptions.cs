/*
 * Loads, edits and saves one log's settings as named values in a registry subkey made from the
 * Logs key path and the log's name. ReadOptionsAsync fills every property and then clears IsDirty,
 * SaveOptionsAsync writes them all back and clears it, and SetModeAsync writes Mode alone. The
 * fallback file path comes from the shared LogAdvancedOptions, so those defaults should be read
 * before any log is.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using Beldemex.Library.RegistryAccess;

namespace Beldemex.Library.Logging
{
    /// <summary>
    /// The settings of one log, kept as values of its subkey under the Logs key. Mode is written
    /// at once by SetModeAsync; the other options are written by SaveOptionsAsync and mark the log
    /// dirty until then.
    /// </summary>
    public class LogOptions : DirtyObservableObject, IRegistryAccessor
    {
        private const string REG_VALUE_MODE = "Mode";
        private const string REG_VALUE_FILE = "File";
        private const string REG_VALUE_LEVEL = "Level";
        private const string REG_VALUE_MAX_FILE_SIZE = "MaxFileSize";
        private const string REG_VALUE_EXPIRE_MINUTES = "ExpireMinutes";
        private const string REG_VALUE_CLEAN_MINUTES = "CleanMinutes";
        private const string REG_VALUE_REFRESH_MS = "RefreshMS";
        private const string LOG_FILE_EXTENSION = ".log";

        /// <summary>
        /// Shared defaults; only DefaultLogDirectory is used, at read time, to build the fallback
        /// file path.
        /// </summary>
        private readonly LogAdvancedOptions _defaults;

        public LogOptions(string name, LogAdvancedOptions defaults)
        {
            Name = name;
            _defaults = defaults;
        }

        public string Name { get; }

        private bool _mode;
        /// <summary>
        /// The setter raises the change without going through Set, so switching Mode never marks
        /// the log dirty.
        /// </summary>
        public bool Mode
        {
            get { return _mode; }
            set { _mode = value; OnPropertyChanged(); }
        }

        private string _file = string.Empty;
        public string File
        {
            get { return _file; }
            set { Set(ref _file, value); }
        }

        private LogLevel _level = LogLevel.Warning;
        public LogLevel Level
        {
            get { return _level; }
            set { Set(ref _level, value); }
        }

        private int _maxFileSize;
        public int MaxFileSize
        {
            get { return _maxFileSize; }
            set { Set(ref _maxFileSize, value); }
        }

        private int _expireMinutes;
        public int ExpireMinutes
        {
            get { return _expireMinutes; }
            set { Set(ref _expireMinutes, value); }
        }

        private int _cleanMinutes;
        public int CleanMinutes
        {
            get { return _cleanMinutes; }
            set { Set(ref _cleanMinutes, value); }
        }

        private int _refreshMS;
        public int RefreshMS
        {
            get { return _refreshMS; }
            set { Set(ref _refreshMS, value); }
        }

        private string RegistryKeyPath
        {
            get { return Definitions.REG_KEY_WOW64_SL_LOGS + Name; }
        }

        /// <summary>
        /// A log with no file of its own writes to its name in the default log directory.
        /// </summary>
        public async Task<bool> ReadOptionsAsync()
        {
            return await Utilities.UseSubKeyAsync(RegistryKeyPath, true, false, async key =>
            {
                // Built from DefaultLogDirectory as it is now: with directory D and name N the
                // fallback is D\N.log; if the defaults have not been read yet, the directory is
                // still empty and Path.Combine yields just N.log.
                string defaultFile = Path.Combine(_defaults.DefaultLogDirectory, Name + LOG_FILE_EXTENSION);
                // Mode is stored as an int; any non-zero value reads as on.
                Mode = await key.GetValueAsync<int>(REG_VALUE_MODE, 0) != 0;
                File = await key.GetValueAsync<string>(REG_VALUE_FILE, defaultFile);
                // The stored int is cast straight to LogLevel, so a number that matches no member
                // of the enum is kept as it is.
                Level = (LogLevel)await key.GetValueAsync<int>(REG_VALUE_LEVEL, (int)LogLevel.Warning);
                MaxFileSize = await key.GetValueAsync<int>(REG_VALUE_MAX_FILE_SIZE, 0);
                ExpireMinutes = await key.GetValueAsync<int>(REG_VALUE_EXPIRE_MINUTES, 0);
                CleanMinutes = await key.GetValueAsync<int>(REG_VALUE_CLEAN_MINUTES, 0);
                RefreshMS = await key.GetValueAsync<int>(REG_VALUE_REFRESH_MS, 0);
                // Every assignment above except Mode went through Set and marked the log dirty, so
                // the flag is cleared only after the last one; moving this earlier would leave a
                // freshly read log looking unsaved.
                IsDirty = false;
            });
        }

        public async Task<bool> SaveOptionsAsync()
        {
            return await Utilities.UseSubKeyAsync(RegistryKeyPath, true, false, async key =>
            {
                // Mode is written here too, as 1 or 0, so a save also stores whatever Mode holds
                // in memory.
                await key.SetValueAsync(REG_VALUE_MODE, Mode ? 1 : 0);
                await key.SetValueAsync(REG_VALUE_FILE, File);
                await key.SetValueAsync(REG_VALUE_LEVEL, (int)Level);
                await key.SetValueAsync(REG_VALUE_MAX_FILE_SIZE, MaxFileSize);
                await key.SetValueAsync(REG_VALUE_EXPIRE_MINUTES, ExpireMinutes);
                await key.SetValueAsync(REG_VALUE_CLEAN_MINUTES, CleanMinutes);
                await key.SetValueAsync(REG_VALUE_REFRESH_MS, RefreshMS);
                IsDirty = false;
            });
        }

        /// <summary>
        /// Switches the log on or off and writes only that to the registry.
        /// </summary>
        public async Task<bool> SetModeAsync(bool mode)
        {
            // Mode changes in memory before the write and keeps the new value even when the write
            // reports false.
            Mode = mode;
            return await Utilities.UseSubKeyAsync(RegistryKeyPath, true, false, key => key.SetValueAsync(REG_VALUE_MODE, mode ? 1 : 0));
        }
    }
}

/*
 * Stores scanning profiles in the local-machine registry, one numbered subkey per profile under a
 * Profiles root, with Colormode, DPI and Source subkeys holding 1/0 flags. Profile reads go
 * through Get, which opens the native root's {id} key and fills a Profile from its values and
 * three subkeys; GetAll lists that root's numeric subkey names and calls Get for each. Writes are
 * mirrored: Update saves the same profile under both the native root and its Wow6432Node copy,
 * Delete removes both, and SetEnabled sets flags in both trees. Create derives the next id and a
 * default name from the full current list before saving. Every registry key opened here is closed
 * in a finally block.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.Win32;
using DAO = Beldemex.Library.DataAccess;

namespace Beldemex.Library.RegistryAccess.Scanning
{
    /// <summary>
    /// Implements the scanning profile repository over the registry; an instance holds only the
    /// default-name generator, so all profile state lives in the registry and each call re-reads or
    /// rewrites it.
    /// </summary>
    public class ProfilesRegistryAccessor : DAO.IScanningProfileRepository
    {
        /// <summary>
        /// The name given here seeds the generator that Create uses to name new profiles; nothing
        /// else here uses it.
        /// </summary>
        public ProfilesRegistryAccessor(string defaultProfileName)
        {
            this._defaultNameGenerator = new DefaultNameGenerator(defaultProfileName);
        }

        #region DAO.IScanningProfileRepository implementation

        /// <summary>
        /// Lists only the native root; the Wow6432Node copy is never read here. Subkey names that
        /// do not parse as int are skipped: keys "3" and "7" yield two profiles, while a key "old"
        /// is ignored. Each profile is loaded by a separate Get call, which reopens its key by
        /// name.
        /// </summary>
        public async Task<IEnumerable<Profile>> GetAll()
        {
            IList<Profile> profiles = new List<Profile>();
            RegistryKey profilesKey = null;
            try
            {
                // The key comes from Utilities.CreateSubKeyAsync; a null result leaves the
                // returned list empty.
                profilesKey = await Utilities.CreateSubKeyAsync(ProfilesRegistryAccessor.REG_KEY_SCAN_SERVER_PROFILES_ROOT, true, false);
                if (profilesKey != null)
                {
                    foreach (string profileKeyName in profilesKey.GetSubKeyNames())
                    {
                        int profileId;
                        if (int.TryParse(profileKeyName, out profileId))
                        {
                            profiles.Add(await this.Get(profileId));
                        }
                    }
                }
            }
            finally
            {
                if (profilesKey != null)
                {
                    profilesKey.Close();
                }
            }
            return profiles;
        }

        /// <summary>
        /// The returned Id comes from the ProfileId value, not the key name. A missing ProfileId
        /// gives 0, and a missing ProfileName gives an empty string. A value stored as a type other
        /// than the cast expects makes that read throw. The loaded profile is marked clean, since
        /// it matches what is stored.
        /// </summary>
        public async Task<Profile> Get(int profileId)
        {
            Profile profile = null;
            RegistryKey profileKey = null;
            try
            {
                // Opened, not created, so an id with no stored profile gives null and leaves no key.
                profileKey = await Task.Run(() => Registry.LocalMachine.OpenSubKey($"{REG_KEY_SCAN_SERVER_PROFILES_ROOT}\\{profileId}"));
                if (profileKey != null)
                {
                    profile = new Profile
                    {
                        Id = await Task.Run(() => (int) profileKey.GetValue(REG_OPTION_PROFILE_ID, 0)),
                        Name = await Task.Run(() => (string) profileKey.GetValue(REG_OPTION_PROFILE_NAME, string.Empty)),
                        ColorMode = await this.ReadColorMode(profileKey),
                        DPI = await this.ReadDPI(profileKey),
                        Source = await this.ReadSource(profileKey),
                        IsDirty = false,
                    };
                }
            }
            finally
            {
                if (profileKey != null)
                {
                    profileKey.Close();
                }
            }
            return profile;
        }

        /// <summary>
        /// The caller's object itself is modified and returned: its Id and Name are replaced
        /// whatever they held. The id and the name each come from a separate GetAll, so the
        /// registry is listed twice before the save.
        /// </summary>
        public async Task<Profile> Create(Profile entity)
        {
            Profile newProfile = entity;
            // Example: stored ids 0, 2 and 5 give 6; with no profiles the first id is 0.
            newProfile.Id = await this.GetNextId();
            newProfile.Name = await this.GetNextDefaultName();
            // Update writes the profile under both roots and clears IsDirty where keys were
            // obtained.
            newProfile = await this.Update(newProfile.Id, newProfile);
            return newProfile;
        }

        /// <summary>
        /// Forces profile.Id to the given id before saving, so the key written is {root}\{id}
        /// regardless of the Id the caller set. The native root is written first; if that Save
        /// throws, the Wow6432Node copy is not attempted.
        /// </summary>
        public async Task<Profile> Update(int id, Profile profile)
        {
            profile.Id = id;
            await this.Save(REG_KEY_SCAN_SERVER_PROFILES_ROOT, profile);
            await this.Save(REG_KEY_WOW64_SCAN_SERVER_PROFILES_ROOT, profile);
            return profile;
        }

        /// <summary>
        /// The &amp;&amp; short-circuits, so when the native deletion reports false the Wow6432Node
        /// copy is left in place.
        /// </summary>
        public async Task<bool> Delete(int profileId)
        {
            var isSuccessfulDeletion = 
                await this.Delete(REG_KEY_SCAN_SERVER_PROFILES_ROOT, profileId)
                && await this.Delete(REG_KEY_WOW64_SCAN_SERVER_PROFILES_ROOT, profileId);
            return isSuccessfulDeletion;
        }

        /// <summary>
        /// Only the Enabled value under the native Profiles root counts; the ProfilesEnabled values
        /// and the Wow6432Node copies that SetEnabled also writes are not consulted. A missing
        /// value reads as 0, and any stored value other than 1 also gives false.
        /// </summary>
        public async Task<bool> IsEnabled()
        {
            var isEnabled = false;
            RegistryKey profilesKey = null;
            try
            {
                profilesKey = await Utilities.CreateSubKeyAsync(REG_KEY_SCAN_SERVER_PROFILES_ROOT, true, false);
                isEnabled = await Task.Run(() => (int) profilesKey.GetValue(REG_OPTION_PROFILES_ENABLED, 0) == 1);
            }
            finally
            {
                if (profilesKey != null)
                {
                    profilesKey.Close();
                }
            }
            return isEnabled;
        }

        /// <summary>
        /// Writes the flag in four places: Enabled under each Profiles root and ProfilesEnabled
        /// under each parent Scanning key, native tree first.
        /// </summary>
        public async Task<bool> SetEnabled(bool enabled)
        {
            var isSaved = await this.SetEnabled(REG_KEY_SCAN_SERVER_PROFILES_ROOT, REG_OPTION_PROFILES_ENABLED, enabled);
            // The non-short-circuit & still runs this write when the first one failed, while
            // keeping the combined result false.
            isSaved = isSaved & await this.SetEnabled("SOFTWARE\\Beldemex\\ScrewDrivers\\Scanning", REG_OPTION_PROFILES_ENABLED_ROOT, enabled);
            // The Wow6432Node writes run only if both native writes succeeded, so a native failure
            // leaves that tree unchanged and the call returns false.
            if (isSaved)
            {
                isSaved = isSaved & await this.SetEnabled(REG_KEY_WOW64_SCAN_SERVER_PROFILES_ROOT, REG_OPTION_PROFILES_ENABLED, enabled);
                isSaved = isSaved & await this.SetEnabled("SOFTWARE\\Wow6432Node\\Beldemex\\ScrewDrivers\\Scanning", REG_OPTION_PROFILES_ENABLED_ROOT, enabled);
            }
            return isSaved;
        }

        #endregion DAO.IScanningProfileRepository implementation

        // Profiles: SOFTWARE\Beldemex\ScrewDrivers\Scanning\Profiles\{N}
        private const string REG_KEY_SCAN_SERVER_PROFILES_ROOT = "SOFTWARE\\Beldemex\\ScrewDrivers\\Scanning\\Profiles";
        // Profiles: SOFTWARE\Wow6432Node\Beldemex\ScrewDrivers\Scanning\Profiles\{N}
        private const string REG_KEY_WOW64_SCAN_SERVER_PROFILES_ROOT = "SOFTWARE\\Wow6432Node\\Beldemex\\ScrewDrivers\\Scanning\\Profiles";
        // Profiles: enabled
        private const string REG_OPTION_PROFILES_ENABLED = "Enabled";
        // root: profiles-enabled
        private const string REG_OPTION_PROFILES_ENABLED_ROOT = "ProfilesEnabled";
        // Profiles: profile id
        private const string REG_OPTION_PROFILE_ID = "ProfileId";
        // Profiles: profile name
        private const string REG_OPTION_PROFILE_NAME = "ProfileName";
        // Profiles: Colormode subkey
        private const string REG_SUBKEY_SCAN_SERVER_PROFILE_COLORMODE = "Colormode";
        // Profiles: Colormode all allowed
        private const string REG_OPTION_COLORMODE_ALLOW_ALL = "Allow All";
        // Profiles: Colormode Black/White
        private const string REG_OPTION_COLORMODE_BLACK_WHITE = "Black/White";
        // Profiles: Colormode Full Color
        private const string REG_OPTION_COLORMODE_FULL_COLOR = "Full Color";
        // Profiles: Colormode Grayscale
        private const string REG_OPTION_COLORMODE_GRAYSCALE = "Grayscale";
        // Profiles: DPI sub-key
        private const string REG_SUBKEY_SCAN_SERVER_PROFILE_DPI = "DPI";
        // Profiles: DPI 100
        private const string REG_OPTION_DPI_100 = "100 DPI";
        // Profiles: DPI 1200
        private const string REG_OPTION_DPI_1200 = "1200 DPI";
        // Profiles: DPI 150
        private const string REG_OPTION_DPI_150 = "150 DPI";
        // Profiles: DPI 200
        private const string REG_OPTION_DPI_200 = "200 DPI";
        // Profiles: DPI 300
        private const string REG_OPTION_DPI_300 = "300 DPI";
        // Profiles: DPI 600
        private const string REG_OPTION_DPI_600 = "600 DPI";
        // Profiles: DPI 75
        private const string REG_OPTION_DPI_75 = "75 DPI";
        // Profiles: DPI allow all
        private const string REG_OPTION_DPI_ALLOW_ALL = "Allow All";
        // Profiles: Max DPI
        private const string REG_OPTION_DPI_MAX_DPI = "Max DPI";
        // Profiles: Source sub-key
        private const string REG_SUBKEY_SCAN_SERVER_PROFILE_SOURCE = "Source";
        // Profiles: Source all allowed
        private const string REG_OPTION_SOURCE_ALLOW_ALL = "Allow All";
        // Profiles: Source document bed
        private const string REG_OPTION_SOURCE_DOCUMENT_BED = "Document Bed";
        // Profiles: Source document feeder
        private const string REG_OPTION_SOURCE_DOCUMENT_FEEDER = "Document Feeder";
        // Profiles: Source duplexer
        private const string REG_OPTION_SOURCE_DUPLEXER = "Duplexer";

        /// <summary>
        /// Builds default names from the names already in use; created once in the constructor and
        /// read only by GetNextDefaultName.
        /// </summary>
        private readonly DefaultNameGenerator _defaultNameGenerator;

        /// <summary>
        /// Writes the profile's values under {keyPath}\{Id}, then its three option subkeys in turn.
        /// IsDirty on the profile and on each part is cleared only when its key was obtained, so a
        /// null key leaves the flags set and nothing written.
        /// </summary>
        private async Task Save(string keyPath, Profile profile)
        {
            RegistryKey profileKey = null;
            try
            {
                profileKey = await Utilities.CreateSubKeyAsync($"{keyPath}\\{profile.Id}", true, false);
                if (profileKey != null)
                {
                    await Task.Run(() => profileKey.SetValue(REG_OPTION_PROFILE_ID, profile.Id));
                    // A null name is stored as an empty string, the same value Get yields for a
                    // missing name.
                    await Task.Run(() => profileKey.SetValue(REG_OPTION_PROFILE_NAME, profile.Name ?? string.Empty));
                    await this.SaveColorMode(profileKey, profile.ColorMode);
                    await this.SaveDPI(profileKey, profile.DPI);
                    await this.SaveSource(profileKey, profile.Source);

                    profile.IsDirty = false;
                }
            }
            finally
            {
                if (profileKey != null)
                {
                    profileKey.Close();
                }
            }
        }

        /// <summary>
        /// Stores the flag as 1 or 0. Returns false instead of throwing when the key can't be
        /// obtained or any step throws, which lets the public SetEnabled combine results.
        /// </summary>
        private async Task<bool> SetEnabled(string keyPath, string keyName, bool enabled)
        {
            var success = false;
            RegistryKey profilesKey = null;
            try
            {
                profilesKey = await Utilities.CreateSubKeyAsync(keyPath, true, false);
                if (profilesKey != null)
                {
                    await Task.Run(() => profilesKey.SetValue(keyName, enabled ? 1 : 0));
                    success = true;
                }
            }
            catch (Exception)
            {
                success = false;
            }
            finally
            {
                if (profilesKey != null)
                {
                    profilesKey.Close();
                }
            }
            return success;
        }

        /// <summary>
        /// Obtains the root key and removes the profile's whole subtree, including its Colormode,
        /// DPI and Source subkeys.
        /// </summary>
        private async Task<bool> Delete(string keyPath, int profileId)
        {
            var success = false;
            RegistryKey profilesKey = null;
            try
            {
                profilesKey = await Utilities.CreateSubKeyAsync(keyPath, true, false);
                if (profilesKey != null)
                {
                    // DeleteSubKeyTree throws when no subkey with this name exists, so deleting an
                    // unknown id ends in the catch and returns false.
                    profilesKey.DeleteSubKeyTree(profileId.ToString());
                    success = true;
                }
            }
            catch (Exception)
            {
                success = false;
            }
            finally
            {
                if (profilesKey != null)
                {
                    profilesKey.Close();
                }
            }
            return success;
        }

        /// <summary>
        /// Returns a default ColorMode when the subkey can't be obtained. When Allow All is 1 the
        /// three individual flags are forced true without being read, so their stored values are
        /// ignored: Allow All 1 with Black/White 0 stored reads back with BlackWhite true.
        /// </summary>
        private async Task<ColorMode> ReadColorMode(RegistryKey profileKey)
        {
            var colorMode = new ColorMode();
            RegistryKey colorModeKey = null;
            try
            {
                colorModeKey = profileKey.CreateSubKey(REG_SUBKEY_SCAN_SERVER_PROFILE_COLORMODE);
                if (colorModeKey != null)
                {
                    colorMode.AllowAll = await Task.Run(() => (int) colorModeKey.GetValue(REG_OPTION_COLORMODE_ALLOW_ALL, 0) == 1);
                    if (colorMode.AllowAll)
                    {
                        colorMode.BlackWhite = true;
                        colorMode.FullColor = true;
                        colorMode.Grayscale = true;
                    }
                    else
                    {
                        colorMode.BlackWhite = await Task.Run(() => (int) colorModeKey.GetValue(REG_OPTION_COLORMODE_BLACK_WHITE, 0) == 1);
                        colorMode.FullColor = await Task.Run(() => (int) colorModeKey.GetValue(REG_OPTION_COLORMODE_FULL_COLOR, 0) == 1);
                        colorMode.Grayscale = await Task.Run(() => (int) colorModeKey.GetValue(REG_OPTION_COLORMODE_GRAYSCALE, 0) == 1);
                    }

                    colorMode.IsDirty = false;
                }
            }
            finally
            {
                if (colorModeKey != null)
                {
                    colorModeKey.Close();
                }
            }
            return colorMode;
        }

        /// <summary>
        /// Writes all four flags exactly as held, individual flags alongside Allow All; only
        /// ReadColorMode applies the Allow All override.
        /// </summary>
        private async Task SaveColorMode(RegistryKey profileKey, ColorMode colorMode)
        {
            RegistryKey colorModeKey = null;
            try
            {
                colorModeKey = profileKey.CreateSubKey(REG_SUBKEY_SCAN_SERVER_PROFILE_COLORMODE);
                if (colorModeKey != null)
                {
                    await Task.Run(() => colorModeKey.SetValue(REG_OPTION_COLORMODE_ALLOW_ALL, colorMode.AllowAll ? 1 : 0));
                    await Task.Run(() => colorModeKey.SetValue(REG_OPTION_COLORMODE_BLACK_WHITE, colorMode.BlackWhite ? 1 : 0));
                    await Task.Run(() => colorModeKey.SetValue(REG_OPTION_COLORMODE_FULL_COLOR, colorMode.FullColor ? 1 : 0));
                    await Task.Run(() => colorModeKey.SetValue(REG_OPTION_COLORMODE_GRAYSCALE, colorMode.Grayscale ? 1 : 0));

                    colorMode.IsDirty = false;
                }
            }
            finally
            {
                if (colorModeKey != null)
                {
                    colorModeKey.Close();
                }
            }
        }

        /// <summary>
        /// Unlike color mode and source, Allow All here does not override the individual DPI flags;
        /// each is read as stored, and a missing value reads as 0 and so false.
        /// </summary>
        private async Task<DPI> ReadDPI(RegistryKey profileKey)
        {
            var dpi = new DPI();
            RegistryKey dpiKey = null;
            try
            {
                dpiKey = profileKey.CreateSubKey(REG_SUBKEY_SCAN_SERVER_PROFILE_DPI);
                if (dpiKey != null)
                {
                    dpi.DPI100 = await Task.Run(() => (int) dpiKey.GetValue(REG_OPTION_DPI_100, 0) == 1);
                    dpi.DPI1200 = await Task.Run(() => (int) dpiKey.GetValue(REG_OPTION_DPI_1200, 0) == 1);
                    dpi.DPI150 = await Task.Run(() => (int) dpiKey.GetValue(REG_OPTION_DPI_150, 0) == 1);
                    dpi.DPI200 = await Task.Run(() => (int) dpiKey.GetValue(REG_OPTION_DPI_200, 0) == 1);
                    dpi.DPI300 = await Task.Run(() => (int) dpiKey.GetValue(REG_OPTION_DPI_300, 0) == 1);
                    dpi.DPI600 = await Task.Run(() => (int) dpiKey.GetValue(REG_OPTION_DPI_600, 0) == 1);
                    dpi.DPI75 = await Task.Run(() => (int) dpiKey.GetValue(REG_OPTION_DPI_75, 0) == 1);
                    dpi.AllowAll = await Task.Run(() => (int) dpiKey.GetValue(REG_OPTION_DPI_ALLOW_ALL, 0) == 1);

                    // Max DPI holds the integer value of a DPIOption, with 0 meaning no maximum. A
                    // stored nonzero value is cast back to DPIOption and turns max mode on; 0
                    // turns it off and leaves MaxDPI at the value new DPI() gave it.
                    var maxDPI = await Task.Run(() => (int) dpiKey.GetValue(REG_OPTION_DPI_MAX_DPI, 0));
                    if (maxDPI != 0)
                    {
                        dpi.MaxDPI = (DPIOption) maxDPI;
                        dpi.IsMaxDPIMode = true;
                    }
                    else
                    {
                        dpi.IsMaxDPIMode = false;
                    }

                    dpi.IsDirty = false;
                }
            }
            finally
            {
                if (dpiKey != null)
                {
                    dpiKey.Close();
                }
            }
            return dpi;
        }

        private async Task SaveDPI(RegistryKey profileKey, DPI dpi)
        {
            RegistryKey dpiKey = null;
            try
            {
                dpiKey = profileKey.CreateSubKey(REG_SUBKEY_SCAN_SERVER_PROFILE_DPI);
                if (dpiKey != null)
                {
                    await Task.Run(() => dpiKey.SetValue(REG_OPTION_DPI_100, dpi.DPI100 ? 1 : 0));
                    await Task.Run(() => dpiKey.SetValue(REG_OPTION_DPI_1200, dpi.DPI1200 ? 1 : 0));
                    await Task.Run(() => dpiKey.SetValue(REG_OPTION_DPI_150, dpi.DPI150 ? 1 : 0));
                    await Task.Run(() => dpiKey.SetValue(REG_OPTION_DPI_200, dpi.DPI200 ? 1 : 0));
                    await Task.Run(() => dpiKey.SetValue(REG_OPTION_DPI_300, dpi.DPI300 ? 1 : 0));
                    await Task.Run(() => dpiKey.SetValue(REG_OPTION_DPI_600, dpi.DPI600 ? 1 : 0));
                    await Task.Run(() => dpiKey.SetValue(REG_OPTION_DPI_75, dpi.DPI75 ? 1 : 0));
                    await Task.Run(() => dpiKey.SetValue(REG_OPTION_DPI_ALLOW_ALL, dpi.AllowAll ? 1 : 0));
                    // Outside max mode 0 is written whatever MaxDPI holds, so MaxDPI is not kept
                    // and comes back as the default on the next read.
                    if (dpi.IsMaxDPIMode)
                    {
                        await Task.Run(() => dpiKey.SetValue(REG_OPTION_DPI_MAX_DPI, (int) dpi.MaxDPI));
                    }
                    else
                    {
                        await Task.Run(() => dpiKey.SetValue(REG_OPTION_DPI_MAX_DPI, 0));
                    }

                    dpi.IsDirty = false;
                }
            }
            finally
            {
                if (dpiKey != null)
                {
                    dpiKey.Close();
                }
            }
        }

        /// <summary>
        /// Same pattern as ReadColorMode: Allow All set to 1 makes DocumentBed, DocumentFeeder and
        /// Duplexer all true without reading their values.
        /// </summary>
        private async Task<Source> ReadSource(RegistryKey profileKey)
        {
            var source = new Source();
            RegistryKey sourceKey = null;
            try
            {
                sourceKey = profileKey.CreateSubKey(REG_SUBKEY_SCAN_SERVER_PROFILE_SOURCE);
                if (sourceKey != null)
                {
                    source.AllowAll = await Task.Run(() => (int) sourceKey.GetValue(REG_OPTION_SOURCE_ALLOW_ALL, 0) == 1);
                    if (source.AllowAll)
                    {
                        source.DocumentBed = true;
                        source.DocumentFeeder = true;
                        source.Duplexer = true;
                    }
                    else
                    {
                        source.DocumentBed = await Task.Run(() => (int) sourceKey.GetValue(REG_OPTION_SOURCE_DOCUMENT_BED, 0) == 1);
                        source.DocumentFeeder = await Task.Run(() => (int) sourceKey.GetValue(REG_OPTION_SOURCE_DOCUMENT_FEEDER, 0) == 1);
                        source.Duplexer = await Task.Run(() => (int) sourceKey.GetValue(REG_OPTION_SOURCE_DUPLEXER, 0) == 1);
                    }

                    source.IsDirty = false;
                }
            }
            finally
            {
                if (sourceKey != null)
                {
                    sourceKey.Close();
                }
            }
            return source;
        }

        /// <summary>
        /// Writes the four flags as held; the Allow All override happens only on reading.
        /// </summary>
        private async Task SaveSource(RegistryKey profileKey, Source source)
        {
            RegistryKey sourceKey = null;
            try
            {
                sourceKey = profileKey.CreateSubKey(REG_SUBKEY_SCAN_SERVER_PROFILE_SOURCE);
                if (sourceKey != null)
                {
                    await Task.Run(() => sourceKey.SetValue(REG_OPTION_SOURCE_ALLOW_ALL, source.AllowAll ? 1 : 0));
                    await Task.Run(() => sourceKey.SetValue(REG_OPTION_SOURCE_DOCUMENT_BED, source.DocumentBed ? 1 : 0));
                    await Task.Run(() => sourceKey.SetValue(REG_OPTION_SOURCE_DOCUMENT_FEEDER, source.DocumentFeeder ? 1 : 0));
                    await Task.Run(() => sourceKey.SetValue(REG_OPTION_SOURCE_DUPLEXER, source.Duplexer ? 1 : 0));

                    source.IsDirty = false;
                }
            }
            finally
            {
                if (sourceKey != null)
                {
                    sourceKey.Close();
                }
            }
        }

        /// <summary>
        /// Takes the highest stored ProfileId plus one, so gaps left by deletions are not reused:
        /// ids 0 and 4 give 5. Because it reads ProfileId values, not key names, a profile with no
        /// ProfileId value counts as 0.
        /// </summary>
        private async Task<int> GetNextId()
        {
            var ids = (await this.GetAll()).Select(p => p.Id);
            return ids.Count() > 0 ?
                ids.Max() + 1 :
                0;
        }

        /// <summary>
        /// The generator receives every current profile name, including empty ones from profiles
        /// without a stored name.
        /// </summary>
        private async Task<string> GetNextDefaultName()
        {
            var names = (await this.GetAll()).Select(p => p.Name);
            return this._defaultNameGenerator.GetNextDefaultName(names);
        }

    }
}

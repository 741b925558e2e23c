/*
 * Wraps reads, writes and existence checks of named values under one registry subkey of a chosen
 * hive and view. Each call opens the subkey afresh and closes it before returning, while the base
 * key stays open for the object's lifetime.
 */
using System;
using Microsoft.Win32;
using System.Linq;
using PelreLin.Common.Log;

namespace PelreLin.Model.Io
{
    public class RegistryIo
    {
        private RegistryKey _baseKey;
        private string _subKey;

        /// <summary>
        /// The view defaults to the 32-bit registry view. A null subkey is rejected, but an empty
        /// one is accepted.
        /// </summary>
        public RegistryIo(RegistryHive baseKey, string subKey, RegistryView view = RegistryView.Registry32)
        {
            Logger.WriteInfo("RegistryIO.RegistryIO: start (baseKey = {0}, subKey = {1})", baseKey, subKey);

            if (subKey == null)
            {
                throw new ArgumentException("subKey");
            }

            _baseKey = RegistryKey.OpenBaseKey(baseKey, view);
            _subKey = subKey;
        }

        public object Load(string name)
        {
            Logger.WriteInfo("RegistryIO.Load: start (name = {0})", name);

            using (var key = _baseKey.OpenSubKey(_subKey, false))
            {
                return key.GetValue(name);
            }
        }

        public void Save(object value, string name)
        {
            Logger.WriteInfo("RegistryIO.Save: start (value = {0}, name = {1})", value, name);

            // CreateSubKey opens the subkey for writing and first creates any missing part of the
            // path.
            using (var key = _baseKey.CreateSubKey(_subKey))
            {
                key.SetValue(name, value);
            }
        }

        public bool Exists(string name)
        {
            Logger.WriteInfo("RegistryIO.Exists: start (name = {0})", name);

            using (var key = _baseKey.OpenSubKey(_subKey))
            {
                // A missing subkey gives false instead of an error. Contains compares names with
                // case-sensitive string equality.
                return key != null && key.GetValueNames().Contains(name);
            }
        }
    }
}

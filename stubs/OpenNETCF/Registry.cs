// Stand-in for OpenNETCF.Win32 (OpenNETCF Smart Device Framework), which wraps the Windows CE registry.
// Hands on to Microsoft.Win32; under Mono the registry lives in files (MONO_REGISTRY_PATH moves them).
using System;

namespace OpenNETCF.Win32
{
    public sealed class Registry
    {
        public static readonly RegistryKey LocalMachine = new RegistryKey(Microsoft.Win32.Registry.LocalMachine);
    }

    public sealed class RegistryKey
    {
        readonly Microsoft.Win32.RegistryKey _key;

        internal RegistryKey(Microsoft.Win32.RegistryKey key)
        {
            _key = key;
        }

        static RegistryKey Wrap(Microsoft.Win32.RegistryKey key)
        {
            return key == null ? null : new RegistryKey(key);
        }

        public RegistryKey CreateSubKey(string subkey)
        {
            return Wrap(_key.CreateSubKey(subkey));
        }

        public RegistryKey OpenSubKey(string name)
        {
            return Wrap(_key.OpenSubKey(name));
        }

        public object GetValue(string name)
        {
            return _key.GetValue(name);
        }

        public void SetValue(string name, object value)
        {
            _key.SetValue(name, value);
        }

        public void Close()
        {
            _key.Close();
        }
    }

    public class WinAPIException : Exception
    {
        public WinAPIException(string message) : base(message)
        {
        }
    }
}

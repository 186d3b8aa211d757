// Stand-in for the SenseLock USB protection key and its driver (the device API that DALDARA.Service.Library calls).
// Each emulated key is a file "<serial as 16 hex digits>.key" in the folder named by the appSettings
// key "senseLockKeysFolder" (relative paths from the program's folder). An empty file is a key in
// factory state: no root directory, developer PIN 123456781234567812345678, user PIN 12345678.
// The file changes only through the calls below. f00N functions decrypt with the 16-byte key and
// 8-byte IV in d001 (two-key Triple DES, CBC over 8-byte blocks).
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using Newtonsoft.Json;

namespace DALDARA.SenseLock
{
    public class SenseLockController
    {
        private static readonly byte[] DefaultAdminPin = new byte[] { 0x31, 0x32, 0x33, 0x34, 0x35, 0x36, 0x37, 0x38, 0x31, 0x32, 0x33, 0x34, 0x35, 0x36, 0x37, 0x38, 0x31, 0x32, 0x33, 0x34, 0x35, 0x36, 0x37, 0x38 };
        private static readonly byte[] DefaultUserPin = new byte[] { 0x31, 0x32, 0x33, 0x34, 0x35, 0x36, 0x37, 0x38 };

        private class KeyFile
        {
            public byte Type { get; set; }
            public byte[] Data { get; set; }
        }

        private class KeyDirectory
        {
            public byte[] AdminPin { get; set; } = DefaultAdminPin;
            public byte[] UserPin { get; set; } = DefaultUserPin;
            public Dictionary<string, KeyFile> Files { get; set; } = new Dictionary<string, KeyFile>();
            public Dictionary<string, KeyDirectory> Directories { get; set; } = new Dictionary<string, KeyDirectory>();
        }

        private enum Access { None, User, Admin }

        private readonly string _path;
        private readonly byte[] _serialNumber;
        private KeyDirectory _root;
        private KeyDirectory _current;
        private Access _access;
        private bool _isOpen;

        private SenseLockController(string path, byte[] serialNumber)
        {
            _path = path;
            _serialNumber = serialNumber;
        }

        public static List<SenseLockController> GetConnectedDevices()
        {
            var folder = ConfigurationManager.AppSettings["senseLockKeysFolder"];
            if (string.IsNullOrEmpty(folder)) return new List<SenseLockController>();
            folder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, folder);
            if (!Directory.Exists(folder)) return new List<SenseLockController>();

            var devices = new List<SenseLockController>();
            foreach (var path in Directory.GetFiles(folder, "*.key").OrderBy(p => p))
            {
                var name = Path.GetFileNameWithoutExtension(path);
                if (name.Length == 16 && name.All(Uri.IsHexDigit))
                    devices.Add(new SenseLockController(path, Enumerable.Range(0, 8).Select(i => Convert.ToByte(name.Substring(i * 2, 2), 16)).ToArray()));
            }
            return devices;
        }

        public bool Open()
        {
            if (!File.Exists(_path)) return false;
            var text = File.ReadAllText(_path);
            _root = string.IsNullOrWhiteSpace(text) ? null : JsonConvert.DeserializeObject<KeyDirectory>(text);
            _current = _root;
            _access = Access.None;
            _isOpen = true;
            return true;
        }

        public bool Close()
        {
            var wasOpen = _isOpen;
            _isOpen = false;
            _root = _current = null;
            _access = Access.None;
            return wasOpen;
        }

        public bool Reset()
        {
            if (!_isOpen) return false;
            _current = _root;
            _access = Access.None;
            return true;
        }

        public byte[] GetSerialNumber()
        {
            return _isOpen ? (byte[])_serialNumber.Clone() : null;
        }

        public bool ChangeDirectory(string path)
        {
            if (!_isOpen || _root == null || path == null) return false;
            var directory = path.StartsWith("\\") ? _root : _current;
            foreach (var name in path.Split(new[] { '\\' }, StringSplitOptions.RemoveEmptyEntries))
                if (directory == null || !directory.Directories.TryGetValue(name, out directory)) return false;
            if (directory == null) return false;
            _current = directory;
            _access = Access.None;
            return true;
        }

        /// <summary>User authorization in the current directory.</summary>
        public bool Authorize(byte[] pin)
        {
            return Authorize(false, pin);
        }

        public bool Authorize(bool isAdmin, byte[] pin)
        {
            if (!_isOpen || _current == null || pin == null) return false;
            if (!pin.SequenceEqual(isAdmin ? _current.AdminPin : _current.UserPin)) return false;
            _access = isAdmin ? Access.Admin : Access.User;
            return true;
        }

        /// <summary>Needs no authorization, only the old PIN of the current directory.</summary>
        public bool ChangePin(bool isAdmin, byte[] oldPin, byte[] newPin)
        {
            if (!_isOpen || _current == null || oldPin == null || newPin == null) return false;
            if (!oldPin.SequenceEqual(isAdmin ? _current.AdminPin : _current.UserPin)) return false;
            if (isAdmin) _current.AdminPin = newPin; else _current.UserPin = newPin;
            return Save();
        }

        public bool CreateRootDirectory()
        {
            if (!_isOpen || _root != null) return false;
            _root = _current = new KeyDirectory();
            _access = Access.None;
            return Save();
        }

        /// <summary>Creates a directory under the current one (developer access) and enters it.</summary>
        public bool CreateDirectory(string name, uint size)
        {
            if (!_isOpen || _current == null || _access != Access.Admin || string.IsNullOrEmpty(name) || _current.Directories.ContainsKey(name)) return false;
            var directory = new KeyDirectory();
            _current.Directories.Add(name, directory);
            _current = directory;
            _access = Access.None;
            return Save();
        }

        /// <summary>Empties the current directory (developer access) and puts its PINs back to factory values.</summary>
        public bool DeleteDirectory()
        {
            if (!_isOpen || _current == null || _access != Access.Admin) return false;
            _current.Files.Clear();
            _current.Directories.Clear();
            _current.AdminPin = DefaultAdminPin;
            _current.UserPin = DefaultUserPin;
            _access = Access.None;
            return Save();
        }

        public bool WriteFile(string name, byte[] data, byte type)
        {
            if (!_isOpen || _current == null || _access != Access.Admin || string.IsNullOrEmpty(name) || data == null) return false;
            _current.Files[name] = new KeyFile { Type = type, Data = data };
            return Save();
        }

        /// <summary>
        /// Decrypts the first 240 bytes of input. A 240-byte input chains from the IV in d001; a
        /// 248-byte input carries its chaining bytes at 240-247. Null on any failure.
        /// </summary>
        public byte[] ExecuteFunction(string name, byte[] input)
        {
            if (!_isOpen || _current == null || _access == Access.None || input == null) return null;
            if (!_current.Files.TryGetValue(name, out var function) || function.Type != 0x08) return null;
            if (!_current.Files.TryGetValue("d001", out var data) || data.Data.Length < 24) return null;
            if (input.Length != 240 && input.Length != 248) return null;

            try
            {
                using (var des = TripleDES.Create())
                {
                    des.Mode = CipherMode.CBC;
                    des.Padding = PaddingMode.None;
                    des.Key = data.Data.Take(16).ToArray();
                    des.IV = input.Length == 248 ? input.Skip(240).ToArray() : data.Data.Skip(16).Take(8).ToArray();
                    using (var decryptor = des.CreateDecryptor())
                        return decryptor.TransformFinalBlock(input, 0, 240);
                }
            }
            catch (CryptographicException)
            {
                // A weak Triple DES key.
                return null;
            }
        }

        private bool Save()
        {
            try
            {
                File.WriteAllText(_path, JsonConvert.SerializeObject(_root));
                return true;
            }
            catch (IOException)
            {
                return false;
            }
        }
    }
}

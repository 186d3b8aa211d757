/*
 * Decrypt opens, authorizes and finally resets and closes the device itself, running the device
 * function f001 over the input in 240-byte blocks. The first block is sent alone; each later block
 * is sent with the last 8 encrypted bytes of the block before it appended. The user PIN passed to
 * flashing matches the one used for lookups and decryption.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DALDARA.SenseLock;

namespace DALDARA.Service.Library
{
    /// <summary>
    /// Same device lookup as the DALDARA controller, but for the "fadd" program directory and its
    /// own remembered serial. It also adds block decryption on the device.
    /// </summary>
    public static class ReplacerSenseLockController
    {
        private static readonly string ProgramDir = "fadd";
        private static readonly byte[] ChipToolsUserPin = new byte[] { 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00 };

        private static byte[] _currentSerialNumber = null;
        public static void ClearContext()
        {
            _currentSerialNumber = null;
        }

        public static bool GetSenseLock(out SenseLockController outSenseLockController)
        {
            outSenseLockController = null;

            var connectedDevices = SenseLockController.GetConnectedDevices();
            if (connectedDevices == null) return false;

            var validDevices = new List<SenseLockController>();
            foreach (var senseLockController in connectedDevices)
                if (IsChipTools(senseLockController))
                    validDevices.Add(senseLockController);

            if (validDevices.Count == 1)
            {
                outSenseLockController = validDevices[0];
                _currentSerialNumber = CommonSenseLockController.GetSerialNumber(outSenseLockController);
                return true;
            }

            if (_currentSerialNumber != null)
            {
                foreach (var senseLockController in validDevices)
                {
                    var serialNumber = CommonSenseLockController.GetSerialNumber(senseLockController);
                    if (serialNumber != null)
                        if (serialNumber.SequenceEqual(_currentSerialNumber))
                        {
                            outSenseLockController = senseLockController;
                            return true;
                        }
                }
            }

            return false;
        }

        /// <summary>
        /// Public probe that leaves the device closed whether it returns true or false; a failed
        /// Reset or Close also yields false.
        /// </summary>
        public static bool IsChipTools(SenseLockController senseLockController)
        {
            if (senseLockController.Open() == false) return false;

            if (senseLockController.ChangeDirectory(ProgramDir) == false)
            {
                senseLockController.Reset();
                senseLockController.Close();
                return false;
            }

            if (senseLockController.Authorize(ChipToolsUserPin) == false)
            {
                senseLockController.Reset();
                senseLockController.Close();
                return false;
            }

            if (senseLockController.Reset() == false)
            {
                senseLockController.Close();
                return false;
            }

            if (senseLockController.Close() == false)
                return false;

            return true;
        }

        /// <summary>
        /// Only one function is passed, so the flashed device gets just f001, the file Decrypt
        /// executes; the directory comes from programDir, and Decrypt and the probe only find it
        /// when that equals ProgramDir.
        /// </summary>
        public static bool InitializeChipToolsSenseLock(SenseLockController senseLockController, byte[] userKey, byte[] userIv, byte[] customAdminPassword, string programDir, uint programDirSize, out bool programDirAuthorizationError, out bool rootAuthorizationError, out string errorMessage, byte[] function)
        {
            return CommonSenseLockController.FlashSenseLock(senseLockController, userKey, userIv, customAdminPassword, ChipToolsUserPin, programDir, programDirSize, out programDirAuthorizationError, out rootAuthorizationError, out errorMessage, function);
        }

        /// <summary>
        /// On true the device stays open and authorized in ProgramDir until DisposeSenseLock.
        /// </summary>
        public static bool InitializeSenseLock(SenseLockController senseLockController)
        {
            return CommonSenseLockController.InitializeSenseLock(senseLockController, ProgramDir, ChipToolsUserPin);
        }

        public static bool DisposeSenseLock(SenseLockController senseLockController)
        {
            return CommonSenseLockController.DisposeSenseLock(senseLockController);
        }


        /// <summary>
        /// decryptedData always has the input's length, even when false is returned, and then holds
        /// only what was decrypted before the failure. A null encryptedData throws before any
        /// device call. An empty input still runs f001 once on a zeroed block and returns true with
        /// an empty array.
        /// </summary>
        public static bool Decrypt(SenseLockController senseLockController, byte[] encryptedData, out byte[] decryptedData)
        {
            decryptedData = new byte[encryptedData.Length];

            if (senseLockController.Open() == false)
            {
                senseLockController.Reset();
                senseLockController.Close();
                return false;
            }

            if (senseLockController.ChangeDirectory(ProgramDir) == false)
            {
                senseLockController.Reset();
                senseLockController.Close();
                return false;
            }

            if (senseLockController.Authorize(ChipToolsUserPin) == false)
            {
                senseLockController.Reset();
                senseLockController.Close();
                return false;
            }

            var buffer = new byte[240];
            byte[] decryptedBuffer = null;

            // Input shorter than 240 bytes is zero-padded: 100 bytes fill buffer[0..99] and the
            // other 140 stay zero.
            Array.Copy(encryptedData, buffer, encryptedData.Length < 240 ? encryptedData.Length : 240);
            if ((decryptedBuffer = senseLockController.ExecuteFunction("f001", buffer)) == null)
            {
                senseLockController.Reset();
                senseLockController.Close();
                return false;
            }
            // At most the input length is kept, so a 100-byte input keeps 100 decrypted bytes even
            // if the device returns a full block.
            Array.Copy(decryptedBuffer, decryptedData, decryptedData.Length < decryptedBuffer.Length ? decryptedData.Length : decryptedBuffer.Length);

            var encryptedIv = new byte[8];

            // i is the block offset and j its index, so i equals j * 240; a 500-byte input gives
            // blocks at 240 (240 bytes) and 480 (20 bytes).
            for (int i = 240, j = 1; i < encryptedData.Length; i += 240, j++)
            {
                var bufferLength = encryptedData.Length - j * 240 >= 240 ? 240 : encryptedData.Length - j * 240;

                // buffer still holds the previous block sent, so bytes 232-239 are the last 8
                // encrypted bytes of that full block.
                Array.Copy(buffer, 232, encryptedIv, 0, 8);

                // Later blocks are 248 bytes: data in 0-239, zero-padded when short, and the
                // chaining bytes in 240-247.
                buffer = new byte[248];

                Array.Copy(encryptedIv, 0, buffer, 240, 8);
                Array.Copy(encryptedData, i, buffer, 0, bufferLength);

                if (senseLockController.Authorize(ChipToolsUserPin) == false)
                {
                    senseLockController.Reset();
                    senseLockController.Close();
                    return false;
                }

                if ((decryptedBuffer = senseLockController.ExecuteFunction("f001", buffer)) == null)
                {
                    senseLockController.Reset();
                    senseLockController.Close();
                    return false;
                }

                // Copies bufferLength bytes, so the device result must hold at least that many or
                // Array.Copy throws.
                Array.Copy(decryptedBuffer, 0, decryptedData, i, bufferLength);
            }

            // Reset and Close results are ignored here, so true is returned even if either fails.
            senseLockController.Reset();
            senseLockController.Close();
            return true;
        }
    }
}

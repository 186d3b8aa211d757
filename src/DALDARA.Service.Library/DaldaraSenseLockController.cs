/*
 * Finds the one connected device that opens into the "face" directory with this class's user PIN,
 * and keeps its serial in static state so later lookups among several such devices return the same
 * one and a second, different device can be told apart from it. ClearContext forgets that serial.
 * Session and release calls pass this class's directory and PIN to CommonSenseLockController, and
 * flashing passes the PIN.
 */
using System;
using System.Linq;
using DALDARA.SenseLock;

namespace DALDARA.Service.Library
{
    public class DaldaraSenseLockController
    {
        private static readonly byte[] DaldaraUserPin = new byte[] { 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00 };
        private static readonly string ProgramDir = "face";

        /// <summary>
        /// Static, so shared by all callers until ClearContext; null when nothing is stored or the
        /// serial read failed.
        /// </summary>
        private static byte[] _currentSerialNumber;

        public static void ClearContext()
        {
            _currentSerialNumber = null;
        }

        /// <summary>
        /// With exactly one valid device it is returned and its serial stored, replacing any
        /// earlier one. With none or several, the valid device whose serial equals the stored one
        /// is returned; e.g. two valid keys plus a serial stored by an earlier single-key call
        /// yields that earlier key, and with no stored serial the result is false.
        /// </summary>
        public static bool GetSenseLock(out SenseLockController outSenseLockController)
        {
            outSenseLockController = null;

            var connectedDevices = SenseLockController.GetConnectedDevices();
            if (connectedDevices == null) return false;

            // IsDALDARA opens and closes each device in turn, so no device is left open after this
            // filter.
            var validDevices = connectedDevices.Where(IsDALDARA).ToList();
            if (validDevices.Count == 1)
            {
                outSenseLockController = validDevices[0];
                // A failed serial read stores null here, so later multi-device lookups fail until
                // a single valid device is seen again.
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
        /// Returns the one connected device, of any kind, whose serial differs from the remembered
        /// one. GetSenseLock must have stored a serial first; without one it finds no second key.
        /// </summary>
        public static bool GetSecondSenseLock(out SenseLockController outSenseLockController)
        {
            outSenseLockController = null;

            var connectedDevices = SenseLockController.GetConnectedDevices();
            if (connectedDevices == null) return false;
            // Exactly two connected devices are required, counting any kind; with one or three it
            // returns false.
            if (connectedDevices.Count != 2) return false;
            if (_currentSerialNumber == null) return false;

            // Whichever device carries the stored serial, the other one is returned.
            if (CommonSenseLockController.GetSerialNumber(connectedDevices[0]).SequenceEqual(_currentSerialNumber))
            {
                outSenseLockController = connectedDevices[1];
            }
            else if (CommonSenseLockController.GetSerialNumber(connectedDevices[1]).SequenceEqual(_currentSerialNumber))
            {
                outSenseLockController = connectedDevices[0];
            }
            else
                return false;

            return true;
        }

        /// <summary>
        /// A device is valid only if it opens, enters ProgramDir and accepts the user PIN; it is
        /// reset and closed on every path, and a failed Reset or Close also counts as invalid.
        /// </summary>
        private static bool IsDALDARA(SenseLockController senseLockController)
        {
            if (senseLockController.Open() == false) return false;

            if (senseLockController.ChangeDirectory(ProgramDir) == false)
            {
                senseLockController.Reset();
                senseLockController.Close();
                return false;
            }

            if (senseLockController.Authorize(DaldaraUserPin) == false)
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
        /// On true the device stays open and authorized in ProgramDir until DisposeSenseLock.
        /// </summary>
        public static bool InitializeSenseLock(SenseLockController senseLockController)
        {
            return CommonSenseLockController.InitializeSenseLock(senseLockController, ProgramDir, DaldaraUserPin);
        }

        public static bool DisposeSenseLock(SenseLockController senseLockController)
        {
            return CommonSenseLockController.DisposeSenseLock(senseLockController);
        }

        public static bool InitializeSecondSenseLock(SenseLockController senseLockController, byte[] userKey, byte[] userIv, byte[] customAdminPassword, string programDir, uint programDirSize, out bool programDirAuthorizationError, out bool rootAuthorizationError, out string errorMessage, params byte[][] functions)
        {
            // The user PIN is fixed to this class's PIN, so later probes by IsDALDARA can
            // authorize on the flashed device.
            return CommonSenseLockController.FlashSenseLock(senseLockController, userKey, userIv, customAdminPassword, DaldaraUserPin, programDir, programDirSize, out programDirAuthorizationError, out rootAuthorizationError, out errorMessage, functions);
        }
    }
}

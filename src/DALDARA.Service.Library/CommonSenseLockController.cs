/*
 * Wraps multi-step SenseLock device sequences: opening a device into a program directory with a
 * user PIN, resetting and closing it, reading its serial, and flashing a device with directories,
 * PINs, function files and a key file. Every method except DisposeSenseLock opens the device
 * itself, and most failed steps are followed by Reset then Close before false or null is returned.
 * InitializeSenseLock is the only one that returns with the device still open, and
 * DisposeSenseLock ends that session. FlashSenseLock chooses one of three setup paths by which
 * directories it can enter, then writes the same files on every path.
 */
using System;
using DALDARA.SenseLock;

namespace DALDARA.Service.Library
{
    public static class CommonSenseLockController
    {
        /// <summary>
        /// The user PIN a device is expected to have before flashing; FlashSenseLock changes it
        /// from this to the caller's userPin.
        /// </summary>
        private static readonly byte[] DefaultUserPassword = new byte[] { 0x31, 0x32, 0x33, 0x34, 0x35, 0x36, 0x37, 0x38 }; // 12345678
        /// <summary>
        /// Admin password expected on an unconfigured directory; every admin-side ChangePin starts
        /// from it, and root authorization tries it first.
        /// </summary>
        private static readonly byte[] DefaultAdminPassword = new byte[] { 0x31, 0x32, 0x33, 0x34, 0x35, 0x36, 0x37, 0x38, 0x31, 0x32, 0x33, 0x34, 0x35, 0x36, 0x37, 0x38, 0x31, 0x32, 0x33, 0x34, 0x35, 0x36, 0x37, 0x38 }; // 123456781234567812345678
        /// <summary>
        /// Second admin password tried at the root when DefaultAdminPassword is refused, before
        /// customAdminPassword.
        /// </summary>
        private static readonly byte[] BasicAdminPassword = new byte[] { 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00 };

        /// <summary>
        /// Returns true only with the device left open, inside programDir and authorized with pin;
        /// the caller then holds that session and ends it with DisposeSenseLock. A null controller
        /// or a failed Open returns false without Reset or Close.
        /// </summary>
        internal static bool InitializeSenseLock(SenseLockController senseLockController, string programDir, byte[] pin)
        {
            if (senseLockController == null) return false;
            if (senseLockController.Open() == false) return false;

            if (senseLockController.ChangeDirectory(programDir) == false)
            {
                senseLockController.Reset();
                senseLockController.Close();
                return false;
            }

            if (senseLockController.Authorize(pin) == false)
            {
                senseLockController.Reset();
                senseLockController.Close();
                return false;
            }

            return true;
        }

        /// <summary>
        /// Close runs even when Reset fails, but the result is then false; true needs both to
        /// succeed.
        /// </summary>
        internal static bool DisposeSenseLock(SenseLockController senseLockController)
        {
            if (senseLockController == null) return false;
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
        /// Opens the device just to read its serial, then resets and closes it; a failed Open,
        /// Reset or Close yields null, discarding a serial already read.
        /// </summary>
        internal static byte[] GetSerialNumber(this SenseLockController senseLockController)
        {
            if (senseLockController == null) return null;
            if (senseLockController.Open() == false) return null;

            var serialNumber = senseLockController.GetSerialNumber();

            if (senseLockController.Reset() == false)
            {
                senseLockController.Close();
                return null;
            }

            if (senseLockController.Close() == false)
                return null;

            return serialNumber;
        }

        /// <summary>
        /// Brings the device to an admin session inside programDir, writes each entry of functions
        /// as a file, then writes a 48-byte key file, and always resets and closes before
        /// returning. The two out flags mark the authorization failures a caller may report
        /// differently: rootAuthorizationError when no admin password is accepted at the root,
        /// programDirAuthorizationError when none is accepted in an existing program directory;
        /// every other failure sets only errorMessage. The path taken depends on whether the root
        /// and then programDir can be entered.
        /// </summary>
        internal static bool FlashSenseLock(SenseLockController senseLockController, byte[] userKey, byte[] userIv, byte[] customAdminPassword, byte[] userPin, string programDir, uint programDirSize, out bool programDirAuthorizationError, out bool rootAuthorizationError, out string errorMessage, params byte[][] functions)
        {
            programDirAuthorizationError = false;
            rootAuthorizationError = false;
            errorMessage = string.Empty;

            if (senseLockController.Open() == false)
            {
                errorMessage = "Не удалось открыть ключ";
                senseLockController.Reset();
                senseLockController.Close();
                return false;
            }

            // Находимся ли мы в корне (на этом ключе разработчик еще не был)
            // или нам еще необходимо переключиться в корень и авторизоваться
            if (senseLockController.ChangeDirectory("\\") == false)
            {
                // Создаем корневую директорию
                if (senseLockController.CreateRootDirectory() == false)
                {
                    // This block is reached when the root cannot be entered, which is handled as a
                    // blank device: the root is created, its admin PIN moved from
                    // DefaultAdminPassword to customAdminPassword, and the session authorized with
                    // the new one.
                    errorMessage = "Не удалось создать корневую директорию";
                    senseLockController.Reset();
                    senseLockController.Close();
                    return false;
                }

                // Сбрасываем пароль разработчика
                if (senseLockController.ChangePin(true, DefaultAdminPassword, customAdminPassword) == false)
                {
                    errorMessage = "Не удалось установить пин-код разработчика";
                    senseLockController.Reset();
                    senseLockController.Close();
                    return false;
                }

                // Авторизуемся в корневой директории
                if (senseLockController.Authorize(true, customAdminPassword) == false)
                {
                    errorMessage = "Не удалось авторизоваться в корневой директории";
                    senseLockController.Reset();
                    senseLockController.Close();
                    return false;
                }
                
                // Создаем директорию для программы
                if (senseLockController.CreateDirectory(programDir, programDirSize) == false)
                {
                    // No ChangeDirectory follows, so the PIN changes and Authorize below act on
                    // whichever directory CreateDirectory leaves current.
                    errorMessage = "Не удалось создать директорию для программы";
                    senseLockController.Reset();
                    senseLockController.Close();
                    return false;
                }

                // Сбрасываем пароль разработчика
                if (senseLockController.ChangePin(true, DefaultAdminPassword, customAdminPassword) == false)
                {
                    errorMessage = "Не удалось установить пин-код разработчика";
                    senseLockController.Reset();
                    senseLockController.Close();
                    return false;
                }

                // Сбрасываем пароль пользователя
                if (senseLockController.ChangePin(false, DefaultUserPassword, userPin) == false)
                {
                    // The user PIN moves from DefaultUserPassword to userPin; the device-specific
                    // classes pass their own probe PIN here so their lookups can authorize on the
                    // flashed device.
                    errorMessage = "Не удалось установить пин-код пользователя";
                    senseLockController.Reset();
                    senseLockController.Close();
                    return false;
                }

                // Авторизуемся в созданной директории для программы
                if (senseLockController.Authorize(true, customAdminPassword) == false)
                {
                    errorMessage = "Не удалось авторизоваться в директории программы";
                    senseLockController.Reset();
                    senseLockController.Close();
                    return false;
                }
            }
            else
            {
                // Можем мы авторизоваться в директории программы
                if (senseLockController.ChangeDirectory(programDir) == false)
                {
                    // Если не можем, значит это был первый запуск и мы в корне

                    // Авторизуемся в корневой дерриктории (используем стандартный пароль)
                    if (senseLockController.Authorize(true, DefaultAdminPassword) == false)
                    {
                        // The root is entered but programDir is not, so the directory is created
                        // on this path; root authorization tries DefaultAdminPassword,
                        // BasicAdminPassword and customAdminPassword in that order, and only when
                        // all three are refused is rootAuthorizationError set.
                        if(senseLockController.Authorize(true, BasicAdminPassword) == false)
                        {
                            if (senseLockController.Authorize(true, customAdminPassword) == false)
                            {
                                rootAuthorizationError = true;
                                errorMessage = "Не удалось авторизоваться в корневой директории";
                                senseLockController.Reset();
                                senseLockController.Close();
                                return false;
                            }
                        }
                    }

                    // Создаем директорию для программы
                    if (senseLockController.CreateDirectory(programDir, programDirSize) == false)
                    {
                        // From here the steps repeat the blank-device path: create programDir, set
                        // both PINs, authorize with customAdminPassword.
                        errorMessage = "Не удалось создать директорию для программы";
                        senseLockController.Reset();
                        senseLockController.Close();
                        return false;
                    }

                    // Сбрасываем пароль разработчика
                    if (senseLockController.ChangePin(true, DefaultAdminPassword, customAdminPassword) == false)
                    {
                        errorMessage = "Не удалось установить пин-код разработчика";
                        senseLockController.Reset();
                        senseLockController.Close();
                        return false;
                    }

                    // Сбрасываем пароль пользователя
                    if (senseLockController.ChangePin(false, DefaultUserPassword, userPin) == false)
                    {
                        errorMessage = "Не удалось установить пин-код пользователя";
                        senseLockController.Reset();
                        senseLockController.Close();
                        return false;
                    }

                    // Авторизуемся в созданной директории для программы
                    if (senseLockController.Authorize(true, customAdminPassword) == false)
                    {
                        errorMessage = "Не удалось авторизоваться в директории программы";
                        senseLockController.Reset();
                        senseLockController.Close();
                        return false;
                    }                    
                }
                else
                {
                    // Если мы можем авторизоватьяс в директорию программы, значит это не первый запуск,
                    // но возможно эта директория отформатирована и не защищена дефолтным паролем.
                    // Попробуем авторизоваться дефолтным паролем разработчика и если не получится, то
                    // заданным паролем разработчика
                    if (senseLockController.Authorize(true, DefaultAdminPassword) == false)
                    {
                        // programDir exists, so only DefaultAdminPassword and customAdminPassword
                        // are tried, and refusal of both sets programDirAuthorizationError.
                        if (senseLockController.Authorize(true, customAdminPassword) == false)
                        {
                            programDirAuthorizationError = true;
                            errorMessage = "Не удалось авторизоваться в директории программы";
                            senseLockController.Reset();
                            senseLockController.Close();
                            return false;
                        }
                    }

                    // Очищаем директорию для программы
                    if (senseLockController.DeleteDirectory() == false)
                    {
                        // DeleteDirectory takes no name, so it acts on the current directory,
                        // which is programDir after the earlier ChangeDirectory; the PINs are then
                        // set and the session authorized again as on the other paths.
                        errorMessage = "Не удалось очистить директорию программы";
                        senseLockController.Reset();
                        senseLockController.Close();
                        return false;
                    }

                    // Сбрасываем пароль разработчика
                    if (senseLockController.ChangePin(true, DefaultAdminPassword, customAdminPassword) == false)
                    {
                        errorMessage = "Не удалось установить пин-код разработчика";
                        senseLockController.Reset();
                        senseLockController.Close();
                        return false;
                    }

                    // Сбрасываем пароль пользователя
                    if (senseLockController.ChangePin(false, DefaultUserPassword, userPin) == false)
                    {
                        errorMessage = "Не удалось установить пин-код пользователя";
                        senseLockController.Reset();
                        senseLockController.Close();
                        return false;
                    }

                    // Авторизуемся в директории для программы
                    if (senseLockController.Authorize(true, customAdminPassword) == false)
                    {
                        errorMessage = "Не удалось авторизоваться в директории программы";
                        senseLockController.Reset();
                        senseLockController.Close();
                        return false;
                    }
                }
            }

            // Записываем файлы функций
            var i = 1;
            // Functions are written in order as f001, f002 and so on, built from a literal "f00"
            // prefix, so a tenth entry is named f0010; the first failed write stops everything,
            // including the key file. ReplacerSenseLockController.Decrypt runs f001.
            foreach (var function in functions)
            {
                if (senseLockController.WriteFile($"f00{i}", function, 0x08) == false)
                {
                    errorMessage = "Не удалось записать файл";
                    senseLockController.Reset();
                    senseLockController.Close();
                    return false;
                }
                i++;
            }

            // Создаем массив для данных токена
            var securityData = new byte[48];
            try
            {
                securityData.Initialize();
                // A null userKey or userIv, or one shorter than 16 or 8 bytes, makes Array.Copy
                // throw, and the catch turns that into false; extra bytes are ignored.
                Array.Copy(userKey, securityData, 16);
                Array.Copy(userIv, 0, securityData, 16, 8);
            }
            catch
            {
                errorMessage = "Не удалось создать токен безопасности";
                senseLockController.Reset();
                senseLockController.Close();
                return false;
            }
            // Записываем токен безопасности
            if (senseLockController.WriteFile("d001", securityData, 0x09) == false)
            {
                errorMessage = "Не удалось записать файл";
                senseLockController.Reset();
                senseLockController.Close();
                return false;
            }

            // On success the results of Reset and Close are ignored, so true is returned even if
            // either fails.
            senseLockController.Reset();
            senseLockController.Close();
            return true;
        }
    }
}

using System;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using DALDARA.API;
using DALDARA.Data;
using DALDARA.Data.Entities.Flashing;
using DALDARA.Data.Entities.Users;
using DALDARA.SenseLock;
using DALDARA.Service.Library;
using Xunit;

namespace DALDARA.Service.Tests
{
	public class ServiceFixture : IDisposable
	{
		/// <summary>
		/// One Service instance is shared by every test in the class; its port comes from
		/// configuration.
		/// </summary>
		public readonly Library.Service Service = new Library.Service(int.Parse(ConfigurationManager.AppSettings["servicePort"]));

		public ServiceFixture()
		{
			Service.Start();
		}

		public void Dispose()
		{
			Service.Stop();
		}
	}

	/// <summary>
	/// The DALDARA.API clients against a Service on emulated keys. Keys are blank files; the first DALDARA key is
	/// flashed through DALDARA.Service.Library's own public method, as the tests begin behind the key check.
	/// </summary>
	public class ServiceTests : IClassFixture<ServiceFixture>
	{
		private const string Daldara = "00000000000000A1";
		private const string Second = "00000000000000B2";
		/// <summary>
		/// 16 bytes make a two-key TripleDES key, and the 8-byte IV matches the cipher's block
		/// size.
		/// </summary>
		private static readonly byte[] Key = Enumerable.Range(1, 16).Select(i => (byte)i).ToArray();
		private static readonly byte[] Iv = { 9, 8, 7, 6, 5, 4, 3, 2 };
		private static readonly byte[] AdminPassword = Enumerable.Repeat((byte)0x5A, 24).ToArray();

		private readonly SecurityProvider _security = new SecurityProvider();
		private readonly SenseLockProvider _senseLock = new SenseLockProvider();

		public ServiceTests(ServiceFixture fixture)
		{
			// Each test starts from a fresh folder holding only the blank DALDARA key. Clearing
			// both controller contexts drops state left over from the previous test.
			var folder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, ConfigurationManager.AppSettings["senseLockKeysFolder"]);
			if (Directory.Exists(folder)) Directory.Delete(folder, true);
			Directory.CreateDirectory(folder);
			File.WriteAllText(Path.Combine(folder, Daldara + ".key"), "");
			DaldaraSenseLockController.ClearContext();
			ReplacerSenseLockController.ClearContext();
		}

		private static void PlugBlankSecondKey()
		{
			File.WriteAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, ConfigurationManager.AppSettings["senseLockKeysFolder"], Second + ".key"), "");
		}

		private static void FlashDaldaraKey()
		{
			// Single() needs exactly one connected key, so this must run before
			// PlugBlankSecondKey.
			var device = SenseLockController.GetConnectedDevices().Single();
			Assert.True(DaldaraSenseLockController.InitializeSecondSenseLock(device, Key, Iv, AdminPassword, "face", 1024, out _, out _, out _, new byte[] { 1 }));
		}

		private static SecretInfo Secret(string programDir, byte[] key, byte[] adminPassword = null)
		{
			return new SecretInfo
			{
				SecretKey = key.ToHexString(), Iv = Iv.ToHexString(), CustomAdminPassword = (adminPassword ?? AdminPassword).ToHexString(),
				ProgramDir = programDir, ProgramDirSize = 1024, Functions = new[] { "0102" }
			};
		}

		private static byte[] Encrypt(byte[] key, byte[] data)
		{
			using (var des = TripleDES.Create())
			{
				des.Mode = CipherMode.CBC;
				// Zero padding rounds the ciphertext up to a multiple of 8 bytes, so 500 bytes
				// become 504.
				des.Padding = PaddingMode.Zeros;
				using (var encryptor = des.CreateEncryptor(key, Iv))
					return encryptor.TransformFinalBlock(data, 0, data.Length);
			}
		}

		[Fact]
		public void AuthenticateAndSecurityTokenAnswerFromTheDaldaraKey()
		{
			FlashDaldaraKey();

			var authentication = _security.GetAuthenticationCookie();
			var token = _security.GetSecurityTokenCookie();

			Assert.Equal(Daldara, authentication.Value);
			Assert.Equal(Daldara, token.Value);
			Assert.NotEqual(authentication.Name, token.Name);
		}

		[Fact]
		public void WithoutDaldaraKeyAuthenticateIs409AndNothingIsFlashed()
		{
			PlugBlankSecondKey();

			Assert.Equal("Ключ DALDARA не найден", Assert.Throws<ApiException>(() => _security.GetAuthenticationCookie()).Message);
			// With no DALDARA key, the token comes back null instead of throwing as authentication
			// does.
			Assert.Null(_security.GetSecurityTokenCookie());
			Assert.Equal(FlashingResults.NoSenseLock, _senseLock.FlashChipToolsSenseLock(Secret("fadd", Key)).Result);
			Assert.False(_senseLock.IsChipToolsSenseLock());
		}

		[Fact]
		public void ChipToolsKeyFlashedOnABlankKeyDecrypts500Bytes()
		{
			FlashDaldaraKey();
			PlugBlankSecondKey();
			Assert.False(_senseLock.IsChipToolsSenseLock());

			var result = _senseLock.FlashChipToolsSenseLock(Secret("fadd", Key));

			Assert.Equal(FlashingResults.Success, result.Result);
			Assert.Equal(Second, result.SerialNumber);
			Assert.True(_senseLock.IsChipToolsSenseLock());
			var data = Enumerable.Range(0, 500).Select(i => (byte)(i * 7)).ToArray();
			// Only the first 500 bytes are compared, because the decrypted output also carries the
			// 4 padding zeros.
			Assert.Equal(data, _senseLock.Decrypt(Encrypt(Key, data)).Take(500));
		}

		[Fact]
		public void FlashAnotherKeyOnARootWithoutItsProgramDirectory()
		{
			FlashDaldaraKey();
			PlugBlankSecondKey();
			Assert.Equal(FlashingResults.Success, _senseLock.FlashChipToolsSenseLock(Secret("fadd", Key)).Result);

			var result = _senseLock.FlashKey(Secret("face", Key));

			Assert.Equal(FlashingResults.Success, result.Result);
			// Once the DALDARA key file is gone, authentication answers from the second key, which
			// FlashKey gave the "face" directory.
			File.Delete(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, ConfigurationManager.AppSettings["senseLockKeysFolder"], Daldara + ".key"));
			Assert.Equal(Second, _security.GetAuthenticationCookie().Value);
		}

		[Fact]
		public void ReflashingAnExistingProgramDirectoryReplacesItsSecret()
		{
			FlashDaldaraKey();
			PlugBlankSecondKey();
			_senseLock.FlashChipToolsSenseLock(Secret("fadd", Key));
			var newKey = Key.Reverse().ToArray();

			Assert.Equal(FlashingResults.Success, _senseLock.FlashChipToolsSenseLock(Secret("fadd", newKey)).Result);

			var data = Enumerable.Range(0, 240).Select(i => (byte)i).ToArray();
			// 240 is a multiple of 8, so no padding is added and the whole output must match.
			Assert.Equal(data, _senseLock.Decrypt(Encrypt(newKey, data)));
		}

		[Fact]
		public void WrongAdminPasswordIsRefusedInRootAndInProgramDirectory()
		{
			FlashDaldaraKey();
			PlugBlankSecondKey();
			_senseLock.FlashChipToolsSenseLock(Secret("fadd", Key));
			var wrong = Enumerable.Repeat((byte)0x33, 24).ToArray();

			// An existing program directory checks the password there, while a new directory is
			// refused at the root.
			Assert.Equal(FlashingResults.ProgramDirectoryAuthorizationError, _senseLock.FlashChipToolsSenseLock(Secret("fadd", Key, wrong)).Result);
			Assert.Equal(FlashingResults.RootAuthorizationError, _senseLock.FlashKey(Secret("face", Key, wrong)).Result);
			// Refused flashes leave the earlier ChipTools secret in place.
			Assert.True(_senseLock.IsChipToolsSenseLock());
		}
	}
}

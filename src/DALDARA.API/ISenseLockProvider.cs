using DALDARA.Data.Entities.Flashing;
using DALDARA.Data.Entities.Users;

namespace DALDARA.API
{
	/// <summary>
	/// Operations on the hardware protection key served by the local security service.
	/// </summary>
	public interface ISenseLockProvider
	{
		FlashingResult FlashKey(SecretInfo secretInfo);

		bool IsChipToolsSenseLock();

		FlashingResult FlashChipToolsSenseLock(SecretInfo secretInfo);

		byte[] Decrypt(byte[] encryptedBytes);
	}
}

/*
 * Enumerations shared across the namespace: currencies, request channels and keys, statuses,
 * setting names and mixers.
 */
namespace RENRELOR
{
	public enum Axis
	{
		Vertical,
		Horizontal
	}

	public enum CurrencyType
	{
		Silver,
		Gold,
		Exp
	}

	public enum DataType
	{
		UI,
		Server
	}

	public enum DataKey
	{
		BuyProductForCashSteam,
		BuyProductForCashSteamCancel,
		BuyProductForCashSteamFinalize,
		BuyUnit,
		BuyVip,
		Consumables,
		Crew,
		CrewBoost,
		CrewTrain,
		/// <summary>
		/// Program sends this key on DataType.UI when the bank button is pressed.
		/// </summary>
		GetBankItems,
		PlayerStat,
		SaveProfile,
		SellUnit
	}

	public enum ServerDataType
	{
		Slots,
		RewardsData
	}

	public enum Setting
	{
		HP,
		Duration,
		Cooldown
	}

	public enum Status
	{
		Unlocked,
		Bought,
		Installed,
		InProgress,
		Examined,
		Completed
	}

	public enum SoundMixer
	{
		UI
	}
}

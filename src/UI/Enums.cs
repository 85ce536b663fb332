/*
 * Names the UI's windows, pages, items, events and window contents that the UI code passes around.
 */
namespace RENRELOR
{
	#region Windows and pages
	/// <summary>
	/// PSYGUI.Show loads the prefab at "UI/" plus the member's name and names the window after it,
	/// so renaming a member changes which prefab opens.
	/// </summary>
	public enum PSYWindow
	{
		Hangar,
		PanelBot,
		Shop,
		Donation,
		Module,
		OurGames,
		MonthBonus,
		MessageBox,
		Notification,
		NotificationMini,
		NotificationPointer,
		PopupPlayer
	}

	/// <summary>
	/// ARGUEManager.Layout looks each page up in its table, so a page added here without an entry
	/// there throws.
	/// </summary>
	public enum ARPage
	{
		Hangar,
		Shop,
		Upgrades,
		Donation,
		OurGames
	}

	public enum PSYItem
	{
		None,
		Button,
		ButtonChat,
		ButtonRating,
		EquipGroup,
		MonthBonus,
		OurGames
	}
	#endregion

	#region Events
	public enum PSYEvent
	{
		BuyModule,
		BuyUnit,
		MessageBox,
		MessageBoxResult,
		ModuleBought,
		ModuleTypeSelected,
		NotificationResult,
		PlayerRequest,
		SoundRequestUI,
		WindowOpened
	}

	public enum PSYAnimationEvent
	{
		Open,
		Enable,
		Disable,
		Custom1,
		Custom2
	}

	public enum PSYUpdateType
	{
		Sec1
	}

	/// <summary>
	/// ARController reads the input axis with the key's name, so each member must match an axis of
	/// that name.
	/// </summary>
	public enum ButtonKey
	{
		Esc
	}
	#endregion

	#region Window contents
	public enum MessageBoxType
	{
		Quit,
		QuitToHangar,
		NotEnoughMoney,
		BuySlot,
		UnitSell,
		UnitMax,
		TankBought,
		Loyalty
	}

	public enum NPointerType
	{
		Chat,
		Rating,
		Decal,
		Equipment,
		Ammunition,
		Gear,
		Camouflage
	}

	public enum PlayerActionRequest
	{
		AddFriend,
		RemoveFriend,
		OurGame
	}

	public enum ModuleType
	{
		Gun,
		Turret,
		Engine,
		Tracks
	}
	#endregion
}

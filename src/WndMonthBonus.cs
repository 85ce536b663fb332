/*
 * Shows a month of daily bonuses as a grid, plus a detail panel for the picked day. OnSetup takes
 * the IUIMonthAwards and its Days list, and Init builds one child per day, so setup must come
 * first or the grid stays empty. Days that are not completed get the lock icon. The current day
 * hides its icon, is marked clickOnStart and is opened in the panel, and selecting any item shows
 * that day. UIMonthAwards and UIDailyBonus build fixed in-memory data: 30 days, the first six
 * completed, the seventh current and the rest unlocked.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

namespace RENRELOR
{
	/*#####################################################
	 * Window with Daily Bonuses
	 *####################################################*/
	public class WndMonthBonus : ARController
	{
		public Transform grid;
		public ARController itemsParent;
		public Sprite iconLock;
		public ItemDailyBonus panel;
		
		IUIMonthAwards content;
		List<ARController> items = new List<ARController>();
		List<IUIDailyBonus> days = new List<IUIDailyBonus>();

		protected override void OnSetup (PSYParams param)
		{
			content = param.Get<IUIMonthAwards>();
			if (content == null)
				return;
			
			days = content.Days;
		}
		
		protected override void Init ()
		{
			ARController daily = null;
			for (int i = 0; i < days.Count; i++)
			{
				daily = (ARController) itemsParent.AddChild(PSYItem.MonthBonus, grid);
				daily.view.index = i;
				// Four columns 310 apart, with rows stepping 70 down from -70. For example, i = 5
				// lands at x 310, y -140.
				daily.SetPosition(new Vector3((i % 4) * 310, -70 * (i / 4 + 1), 0));
				
				daily.view.SetWidget("Text", PSYGUI.Localize("UI_Day") + " " + days[i].ID);
				
				if (!days[i].Completed)
				{
					daily.view.SetWidget("Icon", iconLock);
					daily.view.SetWidget ("Icon", Color.white);
				}
				
				// The current day is not completed, so it first gets the lock icon and then has
				// the icon hidden.
				if (days[i].Current)
					daily.view.EnableWidget("Icon", false);
				
				daily.view.SetWidget("Image", days[i].Sprite);
				
				if (days[i].Current)
				{
					daily.view.clickOnStart = true;
					PickDay(i);
				}
			}
		}
		
		
		protected override void OnChildSelect (PSYViewEventArgs e, bool selected)
		{
			switch(e.item)
			{
			case PSYItem.MonthBonus:
				if (selected)
				{
					PickDay(e.index);
				}
				break;
			}
		}
		
		/// <summary>
		/// The panel is set up again for every pick but opened only if it is closed.
		/// </summary>
		void PickDay(int index)
		{
			panel.Setup(PSYParams.New(days[index]));
			if (!panel.view.isOpened)
				panel.view.Open(false);
		}
	}
	
	class UIMonthAwards : IUIMonthAwards 
	{
		private List<IUIDailyBonus> list = new List<IUIDailyBonus>();

		public UIMonthAwards ()
		{
			list = new List<IUIDailyBonus>();
			for (int i = 0; i < 30; i++)
			{
				// Days 1-6 are Completed, day 7 is Examined (current) and days 8-30 are Unlocked.
				list.Add (new UIDailyBonus(i + 1, i < 6 ? Status.Completed : i == 6 ? Status.Examined : Status.Unlocked));
			}
		}
		
		public System.Collections.Generic.List<IUIDailyBonus> Days {
			get {
				return list;
			}
		}
	}
	
	
	
	class UIDailyBonus : IUIDailyBonus
	{
		private int id;
		private List<IUIParameter> param = new List<IUIParameter>();
		private Status status = Status.Unlocked;
		
		public UIDailyBonus (int ID, Status status)
		{
			id = ID;
			this.status = status;
			
			for (int i = 0; i < 7; i++) 
			{
				param.Add(new UIParameter());
			}
			
		}
		
		#region IUIDailyBonus implementation

		public int ID {
			get {
				return id;
			}
		}
		
		#endregion

		#region IUIItem implementation

		public string Name {
			get {
				return "NaMe";
			}
		}

		public UnityEngine.Sprite Sprite {
			get {
				// Each read builds the name with a fresh PSYTools.GetRandom(5) value, so repeated
				// reads may return different stickers.
				return ARGUETools.LoadSprite("Decals/Q2", "Sticker_70" + PSYTools.GetRandom(5));
			}
		}

		public string Description {
			get {
				return "Empty";
			}
		}

		public CurrencyValue Currency {
			get {
				return null;
			}
		}

		public Status Status {
			get {
				return status;
			}
		}
		
		/// <summary>
		/// Both setters ignore the assigned value: any assignment sets Completed or Examined.
		/// </summary>
		public bool Completed {
			get {
				return status == Status.Completed;
			}
			set {
				status = Status.Completed;
			}
		}
		
		public bool Current {
			get {
				return status == Status.Examined;
			}
			set {
				status = Status.Examined;
			}
		}

		public List<IUIParameter> UIParameters {
			get {
				return param;
			}
		}

		#endregion

		/// <summary>
		/// Each read returns a new PSYTools.GetRandom(2000) value.
		/// </summary>
		public int Time {
			get {
				return PSYTools.GetRandom(2000);
			}
		}
	}
	
}

/*
 * Holds an offer's identity, duration, description and price, and reports the seconds left until a
 * stored end time. The constructor sets the ID and duration, but endTime is a public field that
 * must be assigned from outside. The price is set either field by field or from a whole currency
 * value.
 */
using System;
using RENRELOR;

public class VipOffer : IUIFullScreenSale
    {
	public int durationInSeconds;
	public int endTime;
	public bool fullScreen;
	public string stringID = string.Empty;
	string spriteName = string.Empty;
	RENRELOR.CurrencyValue priceReal = new RENRELOR.CurrencyValue();

	public VipOffer(string id, int duration)
	{
		stringID = id;
		durationInSeconds = duration;
	}

	public VipOffer()
	{
	}

	public int Time
	{
		get
		{
			// Whole seconds since the Unix epoch; for example, endTime 1000 at current time 900
			// gives 100, and the result goes negative once endTime has passed.
			int currentTime = (int)(DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalSeconds;
			return endTime - currentTime;
		}
	}

	public string[] Description { get; set; }

	public RENRELOR.CurrencyValue Price
	{
		get
		{
			return priceReal;
		}
	}

	public RENRELOR.CurrencyValue OldPrice
	{
		get
		{
			return priceReal;
		}
	}

	public string StringID
	{
		get
		{
			return stringID;
		}
	}

	/// <summary>
	/// Changes the current price object in place, so a reference already obtained from Price sees
	/// the new values.
	/// </summary>
	public void SetPriceValueString(string type, float amount)
	{
		priceReal.StringCurrency = type;
		priceReal.Amount = amount;
	}

	public void SetDescription(string description)
	{
		Description = new string[] { description };
	}

	public void SetPrice(RENRELOR.CurrencyValue price)
	{
		priceReal = price.Clone();
	}

	public void SetOldPrice(RENRELOR.CurrencyValue price)
	{

	}

    public int ID { get; set; }
    

    public UnityEngine.Sprite Sprite
    {
        get;
    }

    public int Discount
    {
        get;
        set;
    }

    public string StringId
    {
        get
        {
            return stringID;
        }
    }

    public int Duration
    {
        get
        {
            return durationInSeconds;
        }
    }
}

using System;
using System.Collections.Generic;
using UnityEngine;

namespace RENRELOR
{
	/// <summary>
	/// An amount of one currency.
	/// </summary>
	[Serializable]
	public class CurrencyValue
	{
		[SerializeField] CurrencyType type;
		[SerializeField] float amount;

		public CurrencyValue()
		{
		}

		public CurrencyValue(CurrencyType type, double amount)
		{
			this.type = type;
			this.amount = (float) amount;
		}

		public CurrencyType Type
		{
			get
			{
				return type;
			}
		}

		public float Amount
		{
			get
			{
				return amount;
			}
			set
			{
				amount = value;
			}
		}

		/// <summary> The store's currency code when the price is in real money. </summary>
		public string StringCurrency { get; set; }

		public void SetAmount(float amount)
		{
			this.amount = amount;
		}

		public CurrencyValue Clone()
		{
			return new CurrencyValue(type, amount) { StringCurrency = StringCurrency };
		}
	}

	/// <summary>
	/// A balance of every currency.
	/// </summary>
	[Serializable]
	public class Currency
	{
		[SerializeField] List<CurrencyValue> values = new List<CurrencyValue>();

		/// <summary> The amount of that currency; zero when there is none. </summary>
		public CurrencyValue this[CurrencyType type]
		{
			get
			{
				CurrencyValue value = values.Find(v => v.Type == type);

				if (value == null)
				{
					value = new CurrencyValue(type, 0);
					values.Add(value);
				}

				return value;
			}
		}

		/// <summary> Sets the balance of that currency. </summary>
		public void Add(CurrencyValue value)
		{
			this[value.Type].Amount = value.Amount;
		}

		public bool Enough(CurrencyValue value)
		{
			return this[value.Type].Amount >= value.Amount;
		}
	}
}

// Stands in for the game server connection (the DataHandler service): on its first frame it delivers the server's data from GameServer.json, then keeps each server request it gets; it answers a BuyVip on its next frame from its own catalog and the profile's balance, and any other request only when a test or the host calls Respond.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using UnityEngine;

namespace RENRELOR
{
	public class DataHandler : SenderService, ISubscriber
	{
		/// <summary> The parameters of each DataRequest(Server, ...) received, in order. </summary>
		public readonly List<object[]> Requests = new List<object[]>();

		/// <summary> The product codes of the BuyVip requests not yet answered. </summary>
		readonly Queue<string> vips = new Queue<string>();

		bool delivered;

		/// <summary> Answers as the server would: DataResponse with these parameters. </summary>
		public void Respond(params object[] parameters)
		{
			Event(Message.DataResponse, parameters);
		}

		public void Reaction(Message message, params object[] parameters)
		{
			if (message == Message.DataRequest && parameters.Get<DataType>(0) == DataType.Server)
			{
				Requests.Add(parameters);

				if (parameters.Get<DataKey>(0) == DataKey.BuyVip)
				{
					vips.Enqueue(parameters.Get<string>(1));
				}
			}
		}

		/// <summary>
		/// A VIP bought with game currency: a game-currency product of the catalog whose price the
		/// balance covers is paid from the balance and granted; anything else is refused.
		/// </summary>
		void BuyVip(string id)
		{
			Dictionary<string, object> product = GameData.products.Cast<Dictionary<string, object>>().FirstOrDefault(p => p.ExtractOrDefault("id", "") == id && !p.ExtractOrDefault("forCash", true));
			Dictionary<string, object> price = product.ExtractOrDefault<Dictionary<string, object>>("price", null);
			CurrencyValue balance = price == null ? null : StaticContainer.Profile.Balance[(CurrencyType) Enum.Parse(typeof(CurrencyType), price.ExtractOrDefault("currency", ""), true)];
			float amount = price.ExtractOrDefault("value", 0f);

			if (balance == null || balance.Amount < amount)
			{
				Respond(DataType.Server, DataKey.BuyVip, false);
				return;
			}

			balance.Amount -= amount;
			Respond(DataType.Server, DataKey.BuyVip, true, new Dictionary<string, string> { { "productCode", id } });
		}

		/// <summary> The server's data at start: the catalog, the balance, the hangar slots. </summary>
		void Deliver()
		{
			Dictionary<string, object> data = (Dictionary<string, object>) Parse(JsonDocument.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Resources", "GameServer.json"))).RootElement);

			GameData.products = (List<object>) data["products"];
			GameData.bankOffersList = (List<object>) data["bankOffersList"];
			GameData.vipsOffersList = (List<object>) data["vipsOffersList"];
			GameData.vehicleOffersList = (List<object>) data["vehicleOffersList"];
			GameData.socialPrices = (Dictionary<string, object>) data["socialPrices"];
			GameData.levelUpAwardCoefficientSilver = data.ExtractOrDefault("levelUpAwardCoefficientSilver", 0f);
			GameData.levelUpAwardCoefficientGold = data.ExtractOrDefault("levelUpAwardCoefficientGold", 0f);

			Profile profile = StaticContainer.Get<Profile>(StaticType.Profile);

			foreach (CurrencyValue value in Values(data["balance"]))
			{
				profile.Balance.Add(value);
			}

			profile.Inited = true;
			GameData.ServerDataReceived = true;

			Event(Message.ServerDataReceived, ServerDataType.Slots, data.ExtractOrDefault("startSlots", 0), Values(data["slotPrices"]));
			Event(Message.ProfileUpdated);
		}

		static CurrencyValue[] Values(object list)
		{
			return ((List<object>) list).ConvertAll(o =>
			{
				Dictionary<string, object> value = (Dictionary<string, object>) o;
				return new CurrencyValue((CurrencyType) Enum.Parse(typeof(CurrencyType), (string) value["type"]), value.ExtractOrDefault("amount", 0f));
			}).ToArray();
		}

		/// <summary> JSON as the game reads it: Dictionary&lt;string, object&gt;, List&lt;object&gt;, string, bool, int or double. </summary>
		static object Parse(JsonElement element)
		{
			switch (element.ValueKind)
			{
				case JsonValueKind.Object:
					Dictionary<string, object> dictionary = new Dictionary<string, object>();

					foreach (JsonProperty property in element.EnumerateObject())
					{
						dictionary[property.Name] = Parse(property.Value);
					}

					return dictionary;

				case JsonValueKind.Array:
					List<object> list = new List<object>();

					foreach (JsonElement item in element.EnumerateArray())
					{
						list.Add(Parse(item));
					}

					return list;

				case JsonValueKind.String:
					return element.GetString();

				case JsonValueKind.Number:
					int number;
					return element.TryGetInt32(out number) ? (object) number : element.GetDouble();

				case JsonValueKind.True:
					return true;

				case JsonValueKind.False:
					return false;

				default:
					return null;
			}
		}

		public override StaticType StaticType
		{
			get
			{
				return StaticType.DataHandler;
			}
		}

		#region MonoBehaviour
		void Update()
		{
			if (!delivered)
			{
				delivered = true;
				Deliver();
			}

			while (vips.Count > 0)
			{
				BuyVip(vips.Dequeue());
			}
		}
		#endregion
	}
}

// Stands in for the game server connection (the DataHandler service): on its first frame it delivers the server's data from GameServer.json, then keeps each server request it gets and answers only when a test or the host calls Respond.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using UnityEngine;

namespace RENRELOR
{
	public class DataHandler : SenderService, ISubscriber
	{
		/// <summary> The parameters of each DataRequest(Server, ...) received, in order. </summary>
		public readonly List<object[]> Requests = new List<object[]>();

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
			}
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
		}
		#endregion
	}
}

// Stands in for the receipt validation service (IapBillValidator, IapPayment): a purchase is declined unless a test's own call made its product validate; the answer comes on the next frame, as a web answer would.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;

namespace RENRELOR
{
	public class IapPayment
	{
		public Product product;
		public string receipt;
	}

	/// <summary> Validates purchases; sits on the bank's object. </summary>
	public class IapBillValidator : MonoBehaviour
	{
		public event Action<IapPayment> onPurchaseValidatedEvent = delegate { };
		public event Action<IapPayment> onPurchaseDeclinedEvent = delegate { };

		readonly List<string> valid = new List<string>();
		readonly List<IapPayment> waiting = new List<IapPayment>();

		/// <summary> A test's own call: purchases of this product validate. </summary>
		public void Validate(string productId)
		{
			valid.Add(productId);
		}

		/// <summary> Hands a paid product over for validation. </summary>
		public void onPurchasedCallback(Product product)
		{
			waiting.Add(new IapPayment { product = product, receipt = product.receipt });
		}

		void Update()
		{
			IapPayment[] payments = waiting.ToArray();
			waiting.Clear();

			foreach (IapPayment payment in payments)
			{
				if (valid.Contains(payment.product.definition.id))
				{
					onPurchaseValidatedEvent(payment);
				}
				else
				{
					onPurchaseDeclinedEvent(payment);
				}
			}
		}
	}
}

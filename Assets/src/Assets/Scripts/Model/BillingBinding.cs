/*
 * Serializable inspector record tying a button and label to an Android SKU and a billing item.
 */
using System;
using UnityEngine;

namespace Assets.Scripts.Model
{
	[Serializable]
	public class BillingBinding
	{
		public GameObject Button;
		public UILabel Label;
		public string AndroidSku;
		public BillingItem BillingItem;
	}
}

// Stand-in for the Batch plug-in (Batch), a billing and offers service. It answers unpaid: a code is
// refused and a restore finds nothing. Only a test's own call to DeliverOffer delivers an offer.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Batch {
	public class Config {
		public string AndroidAPIKey;
	}

	public enum FailReason { UNEXPECTED_ERROR }

	public class CodeErrorInfo {}

	public class Feature {
		public string Reference;
	}

	public class Resource {
		public string Reference;
		public int Quantity;
	}

	public class Offer {
		public Dictionary<string, string> AdditionalParameters = new Dictionary<string, string>();
		public List<Feature> Features = new List<Feature>();
		public List<Resource> Resources = new List<Resource>();
	}

	public class BatchPlugin : MonoBehaviour {
		public event Action<Offer> RedeemAutomaticOffer;
		public event Action<string, Offer> RedeemCodeSuccess;
		public event Action<string, FailReason, CodeErrorInfo> RedeemCodeFailed;
		public event Action<List<Feature>> RestoreSuccess;
		public event Action<FailReason> RestoreFailed;

		public void StartPlugin(Config config) {}

		public void RedeemCode(string code) {
			Console.WriteLine("[batch] code " + code + " refused");
			if (RedeemCodeFailed != null) RedeemCodeFailed(code, FailReason.UNEXPECTED_ERROR, new CodeErrorInfo());
		}

		public void Restore() {
			if (RestoreSuccess != null) RestoreSuccess(new List<Feature>());
		}

		public void DeliverOffer(Offer offer) {
			if (RedeemAutomaticOffer != null) RedeemAutomaticOffer(offer);
		}
	}
}

/*
 * Starts the Batch plugin, subscribes its redeem and restore events, and turns each granted
 * feature into a PlayerPrefs flag named "Feature_" plus the feature's reference, set to 1. Results
 * are reported through the scene's offer panel.
 */
using UnityEngine;

public class BatchManager : Singleton<BatchManager>
{
	public Batch.BatchPlugin BatchPlugin;

	// Use this for initialization
	void Start ()
	{
		BatchPlugin.RedeemAutomaticOffer+= BatchRedeemAutomaticOffer;
		Batch.Config config = new Batch.Config();
		config.AndroidAPIKey = "YOUR_BATCH_ANDROID_API_KEY";
		BatchPlugin.StartPlugin(config);
		BatchPlugin.RedeemCodeSuccess+= BatchRedeemCodeSuccess;
		BatchPlugin.RedeemCodeFailed+= BatchRedeemCodeFailed;
		BatchPlugin.RestoreSuccess+= BatchRestoreSuccess;
		BatchPlugin.RestoreFailed+= BatchRestoreFailed;
	}
	
	private void GetOffer(Batch.Offer offer){
		// TryGetValue leaves the string null when a key is absent, so DispOffer can receive null
		// text.
		string title; offer.AdditionalParameters.TryGetValue("title", out title);
		string body; offer.AdditionalParameters.TryGetValue("body", out body);
		string button; offer.AdditionalParameters.TryGetValue("button", out button);

		foreach(Batch.Feature f in offer.Features){
			UnlockFeature(f);
		}

		foreach(Batch.Resource rc in offer.Resources){
			string reference = rc.Reference;
			int quantity = rc.Quantity;
		}
		// Writes the feature flags set by UnlockFeature to disk before the offer panel is shown.
		PlayerPrefs.Save();
		SceneManager.Instance.offerPanel.DispOffer(title, body, button);
	}

	private void BatchRedeemAutomaticOffer(Batch.Offer offer){
		GetOffer(offer);
	}

	private void UnlockFeature(Batch.Feature feature){
		// For example, a feature with reference "X" sets the key "Feature_X" to 1.
		PlayerPrefs.SetInt("Feature_"+feature.Reference, 1);
	}

	public void RedeemCode(string code){
		BatchPlugin.RedeemCode(code);
	}
	private void BatchRedeemCodeSuccess(string code, Batch.Offer offer){
		GetOffer(offer);
	}
	
	private void BatchRedeemCodeFailed(string code, Batch.FailReason reason, Batch.CodeErrorInfo infos){
		
	}
	
	public void Restore(){
		BatchPlugin.Restore();
	}
	
	/// <summary>
	/// Each restored feature opens its own panel. An empty list is passed to BatchRestoreFailed,
	/// which shows "No feature restored".
	/// </summary>
	private void BatchRestoreSuccess(System.Collections.Generic.List<Batch.Feature> features){
		int restored =0;
		foreach(Batch.Feature feature in features){
			UnlockFeature(feature);
			SceneManager.Instance.offerPanel.DispOffer("Feture restored", feature.Reference, "OK");
			restored++;
		}
		if(restored==0){
			BatchRestoreFailed(Batch.FailReason.UNEXPECTED_ERROR);
		}
	}
	
	private void BatchRestoreFailed(Batch.FailReason reason){
		SceneManager.Instance.offerPanel.DispOffer("Nothing ?", "No feature restored", "Ok");
	}
}

/*
 * On click, sends the input's non-empty text to batch-manager redemption.
 */
using UnityEngine;

public class BatchRedeemInput:MonoBehaviour
{
public UIInput input;

public virtual void OnClick()
{
if(input.text!=string.Empty)
{
Singleton<BatchManager>.Instance.RedeemCode(input.text);
}
}
}

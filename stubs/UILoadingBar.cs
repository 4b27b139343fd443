/*
 * Stands in for the UI asset's loading bar (UILoadingBar): FillAmountChanged shows FillAmount on the
 * bar's Image, if it has one.
 */
using UnityEngine;
using UnityEngine.UI;

public class UILoadingBar : MonoBehaviour
{
	public float FillAmount;

	public void FillAmountChanged()
	{
		Image image = GetComponent<Image>();
		if (image != null)
		{
			image.fillAmount = FillAmount;
		}
	}
}

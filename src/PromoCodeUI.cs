/*
 * Promo-code entry popup. Submit passes the typed code to GameManager. A valid code fades from the
 * input panel to a success panel that shows the unlocked ID; otherwise an invalid or
 * already-redeemed message appears.
 */
using UnityEngine;
using UnityEngine.UI;
using Resource;
using Resource.UI;

public class PromoCodeUI : PopupElement
{
	#region Serialized Variables

	[SerializeField] private FadeElement inputPanel;
	[SerializeField] private InputField inputField;

	[Header("Error Details")] 
	[SerializeField] private Text errorTextField;

	[Header("Success Panel Details")] 
	[SerializeField] private FadeElement successPanel;
	[SerializeField] private Text unlockedTextField; 

	[SerializeField] private string invalidCodeText = "Invalid code";
	[SerializeField] private string redeemedCodeText = "Code already redeemed";

	#endregion // Serialized Variables

	#region Public Functions

	/// <summary>
	/// A result type not handled by the switch leaves the panels and the error text unchanged. The
	/// input field is cleared after every submission, whatever the result.
	/// </summary>
	public void Submit()
	{
		PromoResult result = Singleton<GameManager>.Instance.ProcessCode(this.inputField.text);

		switch(result.Type)
		{
            case PromoResultType.Valid:
                this.errorTextField.gameObject.SetActive(false);
				this.unlockedTextField.text = result.UnlockedID;
				this.inputPanel.FadeOut();
				this.successPanel.FadeIn();
				break;
			case PromoResultType.Invalid:
				this.errorTextField.gameObject.SetActive(true);
				this.errorTextField.text = this.invalidCodeText;
				break;
			case PromoResultType.Redeemed:
				this.errorTextField.gameObject.SetActive(true);
				this.errorTextField.text = this.redeemedCodeText;
				break;
		}

		this.inputField.text = string.Empty;
	}

	/// <summary>
	/// Rewrites the field's whole text in upper case; for example, abc12 becomes ABC12.
	/// </summary>
	public void ForceUpperCase()
	{
		this.inputField.text = this.inputField.text.ToUpper();
	}

	#endregion // Public Functions
}

/*
 * Holds the email and password the user submits through input callbacks and hands them to
 * SSOEmailLoginScene on request. It shows a prefilled email or a localized placeholder, and in the
 * editor it reads the label text directly instead of the submitted strings.
 */
using System.Collections;
using UnityEngine;

// Controller for Login by Email View
public class SSOEmailLoginViewController : HNViewController
{
	public UILabel emailLabel;
	public UILabel passwordLabel;

	private string emailString;
	private string passwordString;

	private static readonly float STANDARD_SCREEN_OFFSET_Y = 0.068f;
	private static readonly float STANDARD_SCREEN_RATIO = 1.5f;
	private static readonly float HIGH_SCREEN_OFFSET_Y = 0.04f;
	private static readonly float HIGH_SCREEN_RATIO = 1.78f;

	public override void LoadData(Hashtable data)
	{
		// A Hashtable returns null for a missing key, so a view without "email" shows the
		// placeholder.
		if (data["email"] != null)
		{
			emailString = data["email"].ToString();
			HNLocalizationUtils.SetUILabelText(emailLabel, emailString);
		}
		else
		{
			SetDefaultEamilLabel();
		}
	}

	public string GetEmail()
	{
		// In the editor the label text is returned, even if nothing was submitted.
		if (Application.isEditor)
		{
			// Override the input when testing in editor.
			return emailLabel.text;
		}
		return emailString;
	}

	public string GetPassword()
	{
		if (Application.isEditor)
		{
			// Override the input when testing in editor.
			return passwordLabel.text;
		}
		return passwordString;
	}

	public void OnEmailSubmit(string inputString)
	{
		emailString = inputString;
		// An empty submission is stored as the email, and the label goes back to the placeholder
		// text.
		if (string.IsNullOrEmpty(inputString))
		{
			SetDefaultEamilLabel();
		}
	}

	public void OnPasswordSubmit(string inputString)
	{
		passwordString = inputString;
	}

	private void SetDefaultEamilLabel()
	{
		HNLocalizationUtils.SetUILabelText(emailLabel, HNStrings.Get("EMAIL_ADDRESS"));
	}
}

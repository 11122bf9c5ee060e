/*
 * Turns failed HTTP responses for device registration and for key retrieval into an AuthResultCode
 * plus a short ErrorMessage. Each handler overrides HandleErrorBody and first lets the base class
 * try. Only when the base declines does it check the text for WebException statuses, then for
 * fixed server phrases (registration only), then for certificate or CRL failures recorded in
 * ErrorDetails, and finally against a table of known error texts. The out flag reports whether the
 * handler claimed the error. Registration maps to FAULT_CONTACT_* codes and key retrieval to
 * FAULT_MSG_* codes.
 */
namespace Presence2
{
	using System;
	using System.Net;

	using evlaVo.Messenger.SquareApi.Enumeration;
	using evlaVo.Messenger.SquareApi.HttpResponseEntry;
	using evlaVo.Messenger.SquareApi.InfoStore;
	using evlaVo.Messenger.Utility.Log;

	internal class RegisterDeviceHandler : StoreBackedRequest<RegisterDeviceRequest, RegisterDeviceResponseEntry, RegistrationInfoStore>
	{
		/// <summary>
		/// Only written on paths that claim the error; when nothing matches it keeps its earlier or
		/// default value.
		/// </summary>
		internal AuthResultCode ResultCode;

		/// <summary>
		/// Holds either the raw response text or a short replacement chosen during classification;
		/// empty when the fallback finds no match.
		/// </summary>
		internal string ErrorMessage = string.Empty;

		internal RegisterDeviceHandler()
		{
			this.Mode = RequestKind.Auth;

			// HandleErrorBody reads Request.body, so the request object has to exist before any
			// response is handled.
			this.Request = new RegisterDeviceRequest();
		}

		/// <summary>
		/// Texts loaded from StringResources; the fallback scan compares each against the response
		/// case-insensitively, in array order.
		/// </summary>
		private static string[] KnownErrorTexts = new string[]
		{
			StringResources.ReadPrefixedString(31343),
			StringResources.ReadPrefixedString(31364),
			StringResources.ReadPrefixedString(31385),
			StringResources.ReadPrefixedString(31406),
			StringResources.ReadPrefixedString(31427),
			StringResources.ReadPrefixedString(31448),
			StringResources.ReadPrefixedString(31469),
			StringResources.ReadPrefixedString(31490),
			StringResources.ReadPrefixedString(31511),
			StringResources.ReadPrefixedString(27136),
			StringResources.ReadPrefixedString(31532),
			StringResources.ReadPrefixedString(31555),
			StringResources.ReadPrefixedString(31578),
			StringResources.ReadPrefixedString(31603),
			StringResources.ReadPrefixedString(31622),
			StringResources.ReadPrefixedString(149444),
			StringResources.ReadPrefixedString(149465),
			StringResources.ReadPrefixedString(149486)
		};

		protected override bool HandleErrorBody(string sResponse, out bool bResponsibleForTheException)
		{
			string text = sResponse;

			// A null response becomes empty here, so the Contains checks below on ErrorMessage
			// never see null.
			text = (sResponse ?? string.Empty);

			this.ErrorMessage = text;

			// If the base class claims the error, its result is returned as is and none of the
			// classification below runs.
			bool result = base.HandleErrorBody(sResponse, out bResponsibleForTheException);

			if (bResponsibleForTheException)
			{
				return result;
			}

			// From here on the result is false on every path; the responsibility flag starts true
			// and only the final else branch may clear it.
			result = false;

			bResponsibleForTheException = true;

			// Connect, send, DNS and proxy DNS failures give CONNECTFAILURE, while TLS trust and
			// secure-channel failures give CERTIFYFAILURE. Any other status gives UNKNOWN.
			// ErrorMessage keeps the raw text in these cases.
			if (NetworkErrorClassifier.IsWebException(this.ErrorMessage))
			{
				if (NetworkErrorClassifier.HasStatus(this.ErrorMessage, new WebExceptionStatus[] { WebExceptionStatus.ConnectFailure, WebExceptionStatus.SendFailure, WebExceptionStatus.NameResolutionFailure, WebExceptionStatus.ProxyNameResolutionFailure }))
				{
					this.ResultCode = AuthResultCode.FAULT_CONTACT_CONNECTFAILURE;
				}
				else if (NetworkErrorClassifier.HasStatus(this.ErrorMessage, new WebExceptionStatus[] { WebExceptionStatus.TrustFailure, WebExceptionStatus.SecureChannelFailure }))
				{
					this.ResultCode = AuthResultCode.FAULT_CONTACT_CERTIFYFAILURE;
				}
				else
				{
					this.ResultCode = AuthResultCode.FAULT_CONTACT_UNKNOWN;
				}
			}
			// After deregistration the server answers 'Request not allowed',
			// so the app is forcefully deregistered from the device
			else if (this.ErrorMessage.Contains("Request not allowed", StringComparison.InvariantCultureIgnoreCase))
			{
				DeviceListStore.DeregistrationRequired = true;

				this.ResultCode = AuthResultCode.FAULT_CONTACT_UNKNOWN;

				// The full body is replaced by the fixed phrase, so callers compare against a
				// short known string.
				this.ErrorMessage = "Request not allowed";
			}
			// else if to 'Restricted from user policy' string
			else if (this.ErrorMessage.Contains("Restricted from user policy"))
			{
				// Whether a Cookie was sent is only logged; it does not change the result code.
				if (this.Request.body.ContainsKey("Cookie"))
				{
					AppLog.Info("Response Error : Cookie Available");
				}
				else
				{
					AppLog.Info("Response Error : No Cookie Available");
				}

				this.ResultCode = AuthResultCode.FAULT_CONTACT_UNKNOWN;

				this.ErrorMessage = "Restricted from user policy";
			}
			// else if to 'JSON parser timeout' string
			else if (this.ErrorMessage.Contains("JSON parser timeout"))
			{
				if (this.Request.body.ContainsKey("Cookie"))
				{
					AppLog.Info("Response Error : Cookie Available");
				}
				else
				{
					AppLog.Info("Response Error : No Cookie Available");
				}

				this.ResultCode = AuthResultCode.FAULT_CONTACT_UNKNOWN;

				this.ErrorMessage = "JSON parser timeout";
			}
			else
			{
				// The handler claims the error here only if a certificate or CRL failure was
				// recorded or a known text matches.
				bResponsibleForTheException = false;

				if (ErrorDetails.IsThisCertificationError)
				{
					this.ResultCode = AuthResultCode.FAULT_CONTACT_UNKNOWN;

					// The recorded validation status's text becomes the message.
					this.ErrorMessage = ErrorDetails.ValidationStatus.ToString();

					bResponsibleForTheException = true;
				}
				else if (ErrorDetails.IsThisCrlError)
				{
					this.ResultCode = AuthResultCode.FAULT_CONTACT_UNKNOWN;

					this.ErrorMessage = ErrorDetails.CrlStatus.ToString();

					bResponsibleForTheException = true;
				}
				else
				{
					// Cleared so that an unmatched response leaves ErrorMessage empty instead of
					// holding the raw body.
					this.ErrorMessage = string.Empty;
				}

				// Runs even after a certificate or CRL match and then overrides ErrorMessage. If
				// the response contains two known texts, the one earlier in the array wins because
				// of the break.
				if (!string.IsNullOrEmpty(sResponse))
				{
					string[] array = KnownErrorTexts;

					foreach (string text2 in array)
					{
						if (sResponse.Contains(text2, StringComparison.InvariantCultureIgnoreCase))
						{
							bResponsibleForTheException = true;

							this.ResultCode = AuthResultCode.FAULT_CONTACT_UNKNOWN;

							this.ErrorMessage = text2;

							break;
						}
					}
				}
			}

			return result;
		}
	}

	/// <summary>
	/// Same classification as RegisterDeviceHandler but with FAULT_MSG_* codes, RequestKind.Key,
	/// and no checks for specific server phrases.
	/// </summary>
	internal class GetKeysHandler : StoreBackedRequest<DeviceStatusRequest, GetKeysResponseEntry, EncryptionKeyStore>
	{
		internal AuthResultCode ResultCode;

		internal string ErrorMessage = string.Empty;

		internal GetKeysHandler()
		{
			this.Mode = RequestKind.Key;

			this.Request = new DeviceStatusRequest();
		}

		/// <summary>
		/// Matched case-insensitively against the response in array order; the first hit ends the
		/// scan.
		/// </summary>
		private static string[] KnownErrorTexts = new string[]
		{
			StringResources.ReadPrefixedString(26611),
			StringResources.ReadPrefixedString(26632),
			StringResources.ReadPrefixedString(26653),
			StringResources.ReadPrefixedString(26674),
			StringResources.ReadPrefixedString(26695),
			StringResources.ReadPrefixedString(26716),
			StringResources.ReadPrefixedString(26737),
			StringResources.ReadPrefixedString(26758),
			StringResources.ReadPrefixedString(26779),
			StringResources.ReadPrefixedString(26800),
			StringResources.ReadPrefixedString(26821),
			StringResources.ReadPrefixedString(26842),
			StringResources.ReadPrefixedString(26842),
			StringResources.ReadPrefixedString(26863),
			StringResources.ReadPrefixedString(26863),
			StringResources.ReadPrefixedString(26884),
			StringResources.ReadPrefixedString(26905),
			StringResources.ReadPrefixedString(26926),
			StringResources.ReadPrefixedString(26947),
			StringResources.ReadPrefixedString(26968),
			StringResources.ReadPrefixedString(26989),
			StringResources.ReadPrefixedString(27010),
			StringResources.ReadPrefixedString(27031),
			StringResources.ReadPrefixedString(27052),
			StringResources.ReadPrefixedString(27073),
			StringResources.ReadPrefixedString(27094),
			StringResources.ReadPrefixedString(27115),
			StringResources.ReadPrefixedString(27136),
			StringResources.ReadPrefixedString(27136)
		};

		protected override bool HandleErrorBody(string sResponse, out bool bResponsibleForTheException)
		{
			string text = sResponse;

			text = (sResponse ?? string.Empty);

			this.ErrorMessage = text;

			// A claim by the base class short-circuits everything below.
			bool result = base.HandleErrorBody(sResponse, out bResponsibleForTheException);

			if (bResponsibleForTheException)
			{
				return result;
			}

			bResponsibleForTheException = true;

			result = false;

			if (NetworkErrorClassifier.IsWebException(this.ErrorMessage))
			{
				if (NetworkErrorClassifier.HasStatus(this.ErrorMessage, new WebExceptionStatus[] { WebExceptionStatus.ConnectFailure, WebExceptionStatus.SendFailure, WebExceptionStatus.NameResolutionFailure, WebExceptionStatus.ProxyNameResolutionFailure }))
				{
					this.ResultCode = AuthResultCode.FAULT_MSG_CONNECTFAILURE;
				}
				else if (NetworkErrorClassifier.HasStatus(this.ErrorMessage, new WebExceptionStatus[] { WebExceptionStatus.TrustFailure, WebExceptionStatus.SecureChannelFailure }))
				{
					this.ResultCode = AuthResultCode.FAULT_MSG_CERTIFYFAILURE;
				}
				else
				{
					this.ResultCode = AuthResultCode.FAULT_MSG_UNKNOWN;
				}
			}
			else
			{
				// Non-network failures are claimed only through ErrorDetails or a known-text
				// match.
				bResponsibleForTheException = false;

				if (ErrorDetails.IsThisCertificationError)
				{
					this.ResultCode = AuthResultCode.FAULT_MSG_UNKNOWN;

					this.ErrorMessage = ErrorDetails.ValidationStatus.ToString();

					bResponsibleForTheException = true;
				}
				else if (ErrorDetails.IsThisCrlError)
				{
					this.ResultCode = AuthResultCode.FAULT_MSG_UNKNOWN;

					this.ErrorMessage = ErrorDetails.CrlStatus.ToString();

					bResponsibleForTheException = true;
				}
				else
				{
					this.ErrorMessage = string.Empty;
				}

				// A known-text match overrides any certificate or CRL message set just above.
				if (!string.IsNullOrEmpty(sResponse))
				{
					string[] array = KnownErrorTexts;

					foreach (string text2 in array)
					{
						if (sResponse.Contains(text2, StringComparison.InvariantCultureIgnoreCase))
						{
							bResponsibleForTheException = true;

							this.ResultCode = AuthResultCode.FAULT_MSG_UNKNOWN;

							this.ErrorMessage = text2;

							break;
						}
					}
				}
			}

			return result;
		}
	}
}

/*
 * Requests the server address with a GET carrying device info, and turns a failed response into an
 * AuthResultCode plus a short message. HandleErrorBody lets the base handler decide first. If the
 * base does not stop, the failure is classified by network status (name resolution, connect, send,
 * trust or secure channel). Otherwise it is classified by matching the body against known strings.
 * On that path it always sets isStop to true and returns false.
 */
using System;
using evlaVo.Messenger.SquareApi.HttpResponseEntry;
using evlaVo.Messenger.SquareApi.InfoStore;
using evlaVo.Messenger.SquareApi.Enumeration;
using evlaVo.Messenger.SquareApi.Util;
using System.Net;

namespace Presence2 {
	internal class ServerAddressHandler : StoreBackedRequest<DeviceInfoParams, GldGetServerAddressResponseEntry, ServerInfoStore> {
		private AuthResultCode _authResultCode;
		private string _authResultMessage;
		internal AuthResultCode ResultCode {
			get {
				return this._authResultCode;
			}
			set {
				this._authResultCode = value;
			}
		}
		internal string AuthResultMessage {
			get {
				return this._authResultMessage;
			}
			private set {
				this._authResultMessage = value;
			}
		}
		internal ServerAddressHandler() {
			base.Mode = RequestKind.GET;
			base.Request = new DeviceInfoParams();
		}
		/// <summary>
		/// Known error strings, tried in order by HandleErrorBody; the first one contained in the
		/// body becomes AuthResultMessage.
		/// </summary>
		private static string[] compareMessages = new string[] { StringResources.ReadPrefixedString(161578), StringResources.ReadPrefixedString(161599), StringResources.ReadPrefixedString(161620), StringResources.ReadPrefixedString(161641), StringResources.ReadPrefixedString(161662), StringResources.ReadPrefixedString(161683), StringResources.ReadPrefixedString(161704), StringResources.ReadPrefixedString(161725), StringResources.ReadPrefixedString(161746), StringResources.ReadPrefixedString(161767), StringResources.ReadPrefixedString(161788), StringResources.ReadPrefixedString(161809), StringResources.ReadPrefixedString(161830), StringResources.ReadPrefixedString(161462), StringResources.ReadPrefixedString(161462), StringResources.ReadPrefixedString(161851), StringResources.ReadPrefixedString(161872), StringResources.ReadPrefixedString(161557) };
		protected override bool HandleErrorBody(string message, out bool isStop) {
			// A null body is stored as an empty string, so AuthResultMessage is never null when
			// given to the classifier.
			string authResultMessage = message;
			if (message == null) {
				authResultMessage = string.Empty;
			}
			this.AuthResultMessage = authResultMessage;
			bool result = base.HandleErrorBody(message, out isStop);
			// If the base handler already stopped, its result is returned unchanged and ResultCode
			// keeps its previous value.
			if (isStop) {
				return result;
			}
			isStop = true;
			result = false;
			if (NetworkErrorClassifier.IsNetworkError(this.AuthResultMessage)) {
				// A failed name resolution, direct or through a proxy, maps to the same
				// FAULT_GLD_CONNECTFAILURE code as a plain connect failure.
				if (NetworkErrorClassifier.HasStatus(this.AuthResultMessage, new WebExceptionStatus[] { WebExceptionStatus.NameResolutionFailure, WebExceptionStatus.ProxyNameResolutionFailure })) {
					this.ResultCode = AuthResultCode.FAULT_GLD_CONNECTFAILURE;
				} else {
					bool check1 = NetworkErrorClassifier.HasStatus(this.AuthResultMessage, new WebExceptionStatus[] { WebExceptionStatus.ConnectFailure });
					if (check1) {
						this.ResultCode = AuthResultCode.FAULT_GLD_CONNECTFAILURE;
					} else {
						bool check2 = NetworkErrorClassifier.HasStatus(this.AuthResultMessage, new WebExceptionStatus[] { WebExceptionStatus.SendFailure });
						if (check2) {
							this.ResultCode = AuthResultCode.FAULT_GLD_SENDFAILURE;
						} else {
							bool check3 = NetworkErrorClassifier.HasStatus(this.AuthResultMessage, new WebExceptionStatus[] { WebExceptionStatus.TrustFailure, WebExceptionStatus.SecureChannelFailure });
							if (check3) {
								this.ResultCode = AuthResultCode.FAULT_GLD_CERTIFYFAILURE;
							} else {
								this.ResultCode = AuthResultCode.FAULT_GLD_UNKNOWN;
							}
						}
					}
				}
			} else {
				this.ResultCode = AuthResultCode.FAULT_GLD_UNKNOWN;
				// For non-network errors the message starts as the received status code's text, or
				// empty when no status code arrived.
				if (Failure.ReceivedStatusCode) {
					this.AuthResultMessage = Failure.StatusCode.ToString();
				} else {
					this.AuthResultMessage = string.Empty;
				}
				if (!String.IsNullOrEmpty(message)) {
					// This case-insensitive match is the only branch here that moves ResultCode
					// off FAULT_GLD_UNKNOWN.
					if (message.Contains(StringResources.ReadPrefixedString(161557), StringComparison.InvariantCultureIgnoreCase)) {
						this.ResultCode = AuthResultCode.INVALID_GRANT;
						this.AuthResultMessage = StringResources.ReadPrefixedString(161557);
					} else {
						foreach (string compareMessage in compareMessages) {
							// A match replaces the status-code text with the matched known string.
							// With no match, the status text stays.
							if (message.Contains(compareMessage, StringComparison.InvariantCultureIgnoreCase)) {
								this.AuthResultMessage = compareMessage;
								break;
							}
						}
					}
				}
			}
			return result;
		}
	}
}

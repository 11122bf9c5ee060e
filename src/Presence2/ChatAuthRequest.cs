/*
 * Fetches the user's chat authority and stores derived policies in PolicyStore. The constructor
 * first resets the creation-authority policy to "AVCMF" and the sign-up and privacy URLs to empty,
 * and these defaults hold until a non-null response overwrites them. OnResult builds a letter code
 * from the three authority flags, localises the privacy URL, saves all three policies and then
 * raises the auth-done event unless suppressed.
 */
using evlaVo.Messenger.SquareApi;
using evlaVo.Messenger.SquareApi.Enumeration;
using evlaVo.Messenger.SquareApi.HttpResponseEntry;
using evlaVo.Messenger.SquareApi.InfoStore;
using evlaVo.Messenger.Utility.Log;
using evlaVo.Messenger.Utility.Resource;
using System;

namespace Presence2
{
    internal class ChatAuthRequest : ApiRequestBase<ClientIdentityRequest, VIVChatAuthResponseEntry>
    {
        /// <summary>
        /// When true, OnResult still updates the policies but does not raise the auth-done event
        /// through SquareApiManager.
        /// </summary>
        bool baseOnlyResponseEvent = false;

        internal ChatAuthRequest(bool onlyResponseEvent = false)
        {
            this.baseOnlyResponseEvent = onlyResponseEvent;

            PolicyStore.SavePolicy(FeaturePolicyCode.VChatCreateAuth, "AVCMF");
            PolicyStore.SavePolicy(FeaturePolicyCode.VChatSignUpUrl, string.Empty);
            PolicyStore.SavePolicy(FeaturePolicyCode.VChatPolicyUrl, string.Empty);

            this.Mode = RequestKind.VChatAuth;
            this.Request = new ClientIdentityRequest();
        }

        protected override bool HandleErrorBody(string exceptionMessage, out bool isIngoreToast)
        {
            AppLog.VChatInfo("[VChat][Auth] Auth Response Parse Error: " + exceptionMessage);
            isIngoreToast = true;
            return false;
        }

        protected override bool OnResult(VIVChatAuthResponseEntry responseEntry)
        {
            if (responseEntry != null)
            {
                // 인증 성공 시, 생성 권한을 보여줄지 관리하는 메소드.
                AppLog.VChatInfo("[VChat][Auth] AcAuth: {0}, VcAuth: {1}, Membership: {2}, SignUpUrl: {3}", responseEntry.AcAuthority.ToString(), responseEntry.VcAuthority.ToString(), responseEntry.Membership.ToString(), responseEntry.SignUpUrl);
                // Letters accumulate in a fixed order; for example, AcAuthority and Membership
                // true with VcAuthority false gives "AC".
                string createAuth = string.Empty;

                if (responseEntry.AcAuthority == true)
                {
                    createAuth += "A";
                }

                if (responseEntry.VcAuthority == true)
                {
                    createAuth += "V";
                }

                if (responseEntry.Membership)
                {
                    createAuth += "C";
                }

                string privacyAgree = "";
                if (!string.IsNullOrEmpty(responseEntry.PrivacyAgreementUrl))
                {
                    // Substitutes the current language code for the #{lang} placeholder, except
                    // that "ar" is replaced by "en".
                    privacyAgree = responseEntry.PrivacyAgreementUrl.Replace("#{lang}", AppResource.LangCode.Equals("ar") == true ? "en" : AppResource.LangCode);
                }

                // If no flag is set, the empty code falls back to the same "AVCMF" default the
                // constructor stored.
                PolicyStore.SavePolicy(FeaturePolicyCode.VChatCreateAuth, string.IsNullOrEmpty(createAuth) ? "AVCMF" : createAuth);
                PolicyStore.SavePolicy(FeaturePolicyCode.VChatSignUpUrl, responseEntry.SignUpUrl);
                PolicyStore.SavePolicy(FeaturePolicyCode.VChatPolicyUrl, privacyAgree);
            }

            // This event is raised even when the response is null, and in that case the
            // constructor's defaults remain in PolicyStore.
            if (baseOnlyResponseEvent == false)
                SquareApiManager.Instance.RaiseAuthDone(responseEntry);

            return base.OnResult(responseEntry);
        }
    }
}

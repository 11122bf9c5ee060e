/*
 * Builds a batch request whose key 23558 is picked from the app's language code: three known codes
 * map to their own resource values, and any other code falls back to resource 22008.
 */
using System;
using Presence2;
using evlaVo.Messenger.SquareApi;
using evlaVo.Messenger.SquareApi.InfoStore;
using evlaVo.Messenger.SquareApi.Util;
using evlaVo.Messenger.Utility.Resource;

namespace Presence2
{
	internal class LanguageSettingRequest : BatchRequest
	{
        // Constructor
		public LanguageSettingRequest()
		{
            pathSuffix = StringResources.ReadPrefixedString(23531);
            body[StringResources.ReadPrefixedString(22776)] = evlaVo.Messenger.SquareApi.Util.UniqueId.Value;
			// LangCode must not be null, since Equals is called on it; the comparisons are exact
			// and case-sensitive, so a code that differs only in case takes the fallback branch.
			string langCode = AppResource.LangCode;
			if (langCode.Equals(StringResources.ReadPrefixedString(8908)))
			{
                body[StringResources.ReadPrefixedString(23558)] = StringResources.ReadPrefixedString(22015);
			}
			else if (langCode.Equals(StringResources.ReadPrefixedString(23575)))
			{
                body[StringResources.ReadPrefixedString(23558)] = StringResources.ReadPrefixedString(23580);
			}
			else if (langCode.Equals(StringResources.ReadPrefixedString(23587)))
			{
                body[StringResources.ReadPrefixedString(23558)] = StringResources.ReadPrefixedString(23592);
			}
			else
			{
                body[StringResources.ReadPrefixedString(23558)] = StringResources.ReadPrefixedString(22008);
			}
		}
	}
}

/*
 * Builds a media batch request like MediaSendRequest but without ids: number, target, data type,
 * limit, count and service come from the caller, with the fixed value 3 under key 22818.
 */
using System.Collections.Generic;
using Presence2;
using evlaVo.Messenger.SquareApi;
using evlaVo.Messenger.SquareApi.InfoStore;
using evlaVo.Messenger.SquareApi.Util;
using evlaVo.Messenger.Utility.Resource;
using System.Collections;

namespace Presence2
{
	internal class MediaUploadRequest : BatchRequest
	{
        // Constructor
        public MediaUploadRequest(long number, string target, string dataType, int limit, IEnumerable<int> sessionIds, string timestamp, string count, string service)
		{
            pathSuffix = StringResources.ReadPrefixedString(23162);
            body[StringResources.ReadPrefixedString(22776)] = evlaVo.Messenger.SquareApi.Util.UniqueId.Value;
            body[StringResources.ReadPrefixedString(17204)] = number;
            body[StringResources.ReadPrefixedString(22847)] = target;
            body[StringResources.ReadPrefixedString(23207)] = dataType;
            body[StringResources.ReadPrefixedString(22795)] = limit;
            // Key 23224 is present only when dataType equals resource 8226; otherwise the
            // sessionIds argument is ignored, so it may be null in that case.
            if (dataType == StringResources.ReadPrefixedString(8226))
			{
				body[StringResources.ReadPrefixedString(23224)] = sessionIds;
			}
            // For example, passing an empty timestamp sends Timestamp.StringValue with 23253 set
            // to 8226, while passing any non-empty string sends it unchanged with 23253 set to
            // 7248.
            if (string.IsNullOrEmpty(timestamp))
			{
                body[StringResources.ReadPrefixedString(21195)] = Timestamp.StringValue;
                body[StringResources.ReadPrefixedString(23253)] = StringResources.ReadPrefixedString(8226);
			}
			else
			{
                body[StringResources.ReadPrefixedString(21195)] = timestamp;
                body[StringResources.ReadPrefixedString(23253)] = StringResources.ReadPrefixedString(7248);
			}
            body[StringResources.ReadPrefixedString(23290)] = count;
            body[StringResources.ReadPrefixedString(23327)] = service;
            body[StringResources.ReadPrefixedString(22818)] = 3;
		}
	}
}

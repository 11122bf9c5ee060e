/*
 * Builds a media batch request from the caller's number, ids, target, data type, limit, count and
 * service. Session ids are added only for one data type, and the timestamp comes from the clock
 * when none is given. MediaUploadRequest builds the same body without the ids key.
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
	internal class MediaSendRequest : BatchRequest
	{
        // Constructor
        public MediaSendRequest(long number, string ids, string target, string dataType, int limit, IEnumerable<int> sessionIds, string timestamp, string count, string service)
		{
            pathSuffix = StringResources.ReadPrefixedString(23472);
            body[StringResources.ReadPrefixedString(22776)] = evlaVo.Messenger.SquareApi.Util.UniqueId.Value;
            body[StringResources.ReadPrefixedString(17204)] = number;
            body[StringResources.ReadPrefixedString(22940)] = ids;
            body[StringResources.ReadPrefixedString(22847)] = target;
            body[StringResources.ReadPrefixedString(23207)] = dataType;
            body[StringResources.ReadPrefixedString(22795)] = limit;
            // Session ids are sent only when dataType equals resource 8226; for any other type,
            // key 23224 is left out.
            if (dataType == StringResources.ReadPrefixedString(8226))
			{
				body[StringResources.ReadPrefixedString(23224)] = sessionIds;
			}
            // A null or empty timestamp takes the current Timestamp.StringValue and marks key
            // 23253 with resource 8226; a supplied timestamp is sent as is and marked with 7248.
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

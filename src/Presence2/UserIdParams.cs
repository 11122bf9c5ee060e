/*
 * Builds a GET request whose path suffix and query carry the given user id plus one fixed
 * parameter taken from the string resources.
 */
using evlaVo.Messenger.SquareApi.Util;

namespace Presence2 {
	internal class UserIdParams : DefaultGetRequest {
		public UserIdParams(long userId) {
			this.pathSuffix = StringResources.ReadPrefixedString(161989);
			this.queryParams[StringResources.ReadPrefixedString(138213)] = userId;
			this.queryParams[StringResources.ReadPrefixedString(19663)] = StringResources.ReadPrefixedString(19676);
		}
	}
}

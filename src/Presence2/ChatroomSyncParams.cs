/*
 * Builds the chatroom sync request's path and query parameters from store state at construction
 * time.
 */
using evlaVo.Messenger.SquareApi.Util;
using System.Collections.Generic;
using evlaVo.Messenger.SquareApi.InfoStore;

namespace Presence2 {
	internal class ChatroomSyncParams : MessageRequest {
		public ChatroomSyncParams() {
			this.pathSuffix = StringResources.ReadPrefixedString(161893);
			if (SystemInfoStore.IsIntelNotiSender) {
				List<long> UserIDs = new List<long>();
				UserIDs.Add(7);
				UserIDs.Add(8);
				this.queryParams[StringResources.ReadPrefixedString(161928)] = UserIDs;
			}
			// The next start index is sent only when the store reports more chatroom info;
			// otherwise the parameter is absent.
			if (ChatroomStore.HasMoreChatroomInfo) {
				this.queryParams[StringResources.ReadPrefixedString(161963)] = ChatroomStore.NextStartIdx;
			}
		}
	}
}

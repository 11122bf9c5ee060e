/*
 * Builds the request objects for a set of chat-room calls. Each class derives from BatchRequest
 * and does all its work in the constructor: it sets the inherited pathSuffix and writes values
 * into the inherited body under keys read from StringResources. Every constructor first stores
 * UniqueId.Value under the same key, and most then add the room id and room key under shared keys,
 * so the classes differ mainly in path and extra fields. Several read PolicyStore and AppResource
 * while being built, so their bodies hold the settings in effect at construction time.
 */
using System;
using System.Collections.Generic;
using System.Web;
using evlaVo.Messenger.SquareApi.Enumeration;
using evlaVo.Messenger.SquareApi.Util;
using evlaVo.Messenger.Utility.Resource;

namespace Presence2 {
	internal class ActorChatRequest : BatchRequest {
		public ActorChatRequest (long chatRoomId, string chatRoomKey, evlaVo.Messenger.SquareApi.Enumeration.ActorType actorType, string itemId, string itemValue, int itemCount)
		{
			pathSuffix = StringResources.ReadPrefixedString (28503);
			body [StringResources.ReadPrefixedString (22776)] = evlaVo.Messenger.SquareApi.Util.UniqueId.Value;
			body [StringResources.ReadPrefixedString (17204)] = chatRoomId;
			body [StringResources.ReadPrefixedString (22940)] = chatRoomKey;
			// Only ActorType.VC selects the string read with 28584; every other enum value,
			// including any added later, selects the one read with 28579.
			body [StringResources.ReadPrefixedString (28548)] = (actorType != evlaVo.Messenger.SquareApi.Enumeration.ActorType.VC) ? StringResources.ReadPrefixedString (28579) : StringResources.ReadPrefixedString (28584);
			body [StringResources.ReadPrefixedString (28589)] = itemId;
			body[StringResources.ReadPrefixedString (28616)] = itemValue;
			// itemCount and itemValue are stored as given, with no range or null check.
			body[StringResources.ReadPrefixedString (28649)] = itemCount;
		}
	}

	/// <summary>
	/// Carries only the unique id and a path, with no room data.
	/// </summary>
	internal class ClientIdentityRequest : BatchRequest {
		public ClientIdentityRequest ()
		{
			this.pathSuffix = StringResources.ReadPrefixedString (28690);
			this.body[StringResources.ReadPrefixedString (22776)] = evlaVo.Messenger.SquareApi.Util.UniqueId.Value;
		}
	}

	internal class IdListRequest3 : BatchRequest {
		public IdListRequest3 (long chatRoomId, System.Collections.Generic.IEnumerable<long> chatRoomIds)
		{
			pathSuffix = StringResources.ReadPrefixedString (28719);
			body [StringResources.ReadPrefixedString (22776)] = evlaVo.Messenger.SquareApi.Util.UniqueId.Value;
			// A nonzero chatRoomId wins and the list is ignored; for example (5, [1, 2]) sends
			// only 5. With 0 and a null list, the body holds just the unique id.
			if (chatRoomId != 0L) {
				body [StringResources.ReadPrefixedString (17204)] = chatRoomId;
				return;
			}
			if (chatRoomIds != null) {
				// The sequence object itself is stored, not a copy, so a deferred query is
				// enumerated only when body is later read.
				body [StringResources.ReadPrefixedString (20617)] = chatRoomIds;
			}
		}
	}

	internal class SelectionRequest : BatchRequest {
		public SelectionRequest (long chatRoomId, string chatRoomKey, System.Collections.Generic.IEnumerable<long> userIds, System.Collections.Generic.IEnumerable<string> userKeys)
		{
			pathSuffix = StringResources.ReadPrefixedString (28758);
			body [StringResources.ReadPrefixedString (22776)] = evlaVo.Messenger.SquareApi.Util.UniqueId.Value;
			body [StringResources.ReadPrefixedString (17204)] = chatRoomId;
			body [StringResources.ReadPrefixedString (22940)] = chatRoomKey;
			// Null and empty sequences are both left out of the body. Count walks the whole
			// sequence here, and a lazy sequence is walked again when body is read.
			if (userIds != null && (global::System.Linq.Enumerable.Count<long> (userIds) > 0)) {
				body [StringResources.ReadPrefixedString (28787)] = userIds;
			}
			if (userKeys != null && (global::System.Linq.Enumerable.Count<string> (userKeys) > 0)) {
				body [StringResources.ReadPrefixedString (28816)] = userKeys;
			}
		}

		/// <summary>
		/// Uses the same path as the user-list overload but sends positions under their own key
		/// instead of user ids or keys.
		/// </summary>
		public SelectionRequest (long chatRoomId, string chatRoomKey, System.Collections.Generic.IEnumerable<int> indexes)
		{
			pathSuffix = StringResources.ReadPrefixedString (28758);
			body [StringResources.ReadPrefixedString (22776)] = evlaVo.Messenger.SquareApi.Util.UniqueId.Value;
			body [StringResources.ReadPrefixedString (17204)] = chatRoomId;
			body [StringResources.ReadPrefixedString (22940)] = chatRoomKey;
			if (indexes != null && (global::System.Linq.Enumerable.Count<int> (indexes) > 0)) {
				body [StringResources.ReadPrefixedString (23224)] = indexes;
			}
		}
	}

	internal class SimpleIdRequest : BatchRequest {
		public SimpleIdRequest (long chatRoomId)
		{
			pathSuffix = StringResources.ReadPrefixedString (28845);
			body [StringResources.ReadPrefixedString (22776)] = evlaVo.Messenger.SquareApi.Util.UniqueId.Value;
			body [StringResources.ReadPrefixedString (17204)] = chatRoomId;
		}
	}

	internal class NamedRequest : BatchRequest {
		/// <summary>
		/// Base form that sets the path, id and key; the two overloads below chain to it through
		/// this(...) so these fields are written before their one extra field.
		/// </summary>
		public NamedRequest (long chatRoomId, string chatRoomKey)
		{
			pathSuffix = StringResources.ReadPrefixedString (28902);
			body [StringResources.ReadPrefixedString (22776)] = evlaVo.Messenger.SquareApi.Util.UniqueId.Value;
			body [StringResources.ReadPrefixedString (17204)] = chatRoomId;
			body [StringResources.ReadPrefixedString (22940)] = chatRoomKey;
		}

		public NamedRequest (long chatRoomId, string chatRoomKey, string name) : this (chatRoomId, chatRoomKey)
		{
			// A null name is stored as null rather than omitted.
			body[StringResources.ReadPrefixedString (28929)] = name;
		}

		public NamedRequest (long chatRoomId, string chatRoomKey, bool flag) : this (chatRoomId, chatRoomKey)
		{
			body [StringResources.ReadPrefixedString (28948)] = flag;
		}
	}

	internal class VChatStatusRequest : BatchRequest {
		public VChatStatusRequest (long chatRoomId, string chatRoomKey, bool useSpeechToText)
		{
			pathSuffix = StringResources.ReadPrefixedString (28973);
			body [StringResources.ReadPrefixedString (22776)] = evlaVo.Messenger.SquareApi.Util.UniqueId.Value;
			body [StringResources.ReadPrefixedString (17204)] = chatRoomId;
			body [StringResources.ReadPrefixedString (22940)] = chatRoomKey;
			// This constant is the same 3 used by VChatStatusInquiry, MemberLimitRequest and
			// VChatMemberListRequest.
			body [StringResources.ReadPrefixedString (22818)] = 3;
			// The room id is sent a second time as its decimal string, so 42 also appears as "42".
			body [StringResources.ReadPrefixedString (29016)] = chatRoomId.ToString();
			// The string read with 8226 is chosen only when the policy enables speech-to-text and
			// the caller asks for it. Policy true with useSpeechToText false, or policy false with
			// true, both give 7248.
			body [StringResources.ReadPrefixedString (23055)] = ((!evlaVo.Messenger.SquareApi.InfoStore.PolicyStore.EnableVchatSTT || !useSpeechToText) ? StringResources.ReadPrefixedString (7248) : StringResources.ReadPrefixedString (8226));
			this.body[StringResources.ReadPrefixedString (29043)] = evlaVo.Messenger.Utility.Resource.AppResource.LangCode;
		}
	}

	/// <summary>
	/// Matches VChatStatusRequest field for field except for its path and the missing string copy
	/// of the room id.
	/// </summary>
	internal class VChatStatusInquiry : BatchRequest {
		public VChatStatusInquiry (long chatRoomId, string chatRoomKey, bool useSpeechToText)
		{
			pathSuffix = StringResources.ReadPrefixedString (29066);
			body [StringResources.ReadPrefixedString (22776)] = evlaVo.Messenger.SquareApi.Util.UniqueId.Value;
			body [StringResources.ReadPrefixedString (17204)] = chatRoomId;
			body [StringResources.ReadPrefixedString (22940)] = chatRoomKey;
			body [StringResources.ReadPrefixedString (22818)] = 3;
			body [StringResources.ReadPrefixedString (23055)] = ((!evlaVo.Messenger.SquareApi.InfoStore.PolicyStore.EnableVchatSTT || !useSpeechToText) ? StringResources.ReadPrefixedString (7248) : StringResources.ReadPrefixedString (8226));
			this.body[StringResources.ReadPrefixedString (29043)] = evlaVo.Messenger.Utility.Resource.AppResource.LangCode;
		}
	}

	internal class FlagRequest : BatchRequest {
		public FlagRequest (long chatRoomId, string chatRoomKey, string value)
		{
			pathSuffix = StringResources.ReadPrefixedString (29101);
			body [StringResources.ReadPrefixedString (22776)] = evlaVo.Messenger.SquareApi.Util.UniqueId.Value;
			body [StringResources.ReadPrefixedString (17204)] = chatRoomId;
			body [StringResources.ReadPrefixedString (22940)] = chatRoomKey;
			body [StringResources.ReadPrefixedString (29140)] = value;
			// This field is always true, whatever the caller passes.
			body [StringResources.ReadPrefixedString (29155)] = true;
		}
	}

	internal class MemberLimitRequest : BatchRequest {
		public MemberLimitRequest (long chatRoomId, bool useSpeechToText)
		{
			pathSuffix = StringResources.ReadPrefixedString (29184);
			body [StringResources.ReadPrefixedString (22776)] = evlaVo.Messenger.SquareApi.Util.UniqueId.Value;
			body [StringResources.ReadPrefixedString (17204)] = chatRoomId;
			// Sends one more than the policy maximum, so a policy value of 8 goes out as 9.
			body [StringResources.ReadPrefixedString (22795)] = (evlaVo.Messenger.SquareApi.InfoStore.PolicyStore.MaximumVChatMemberCount + 1);
			body [StringResources.ReadPrefixedString (22818)] = 3;
			body [StringResources.ReadPrefixedString (23055)] = ((!evlaVo.Messenger.SquareApi.InfoStore.PolicyStore.EnableVchatSTT || !useSpeechToText) ? StringResources.ReadPrefixedString (7248) : StringResources.ReadPrefixedString (8226));
			this.body[StringResources.ReadPrefixedString (29043)] = evlaVo.Messenger.Utility.Resource.AppResource.LangCode;
		}
	}

	internal class IdOnlyRequest : BatchRequest {
		public IdOnlyRequest (long chatRoomId)
		{
			pathSuffix = StringResources.ReadPrefixedString (29227);
			body [StringResources.ReadPrefixedString (22776)] = evlaVo.Messenger.SquareApi.Util.UniqueId.Value;
			body [StringResources.ReadPrefixedString (17204)] = chatRoomId;
		}
	}

	internal class VChatMemberListRequest : BatchRequest {
		public VChatMemberListRequest (long chatRoomId, bool firstOption, bool secondOption, System.Collections.Generic.IEnumerable<long> memberIds, bool useSpeechToText)
		{
			pathSuffix = StringResources.ReadPrefixedString (29270);
			body [StringResources.ReadPrefixedString (22776)] = evlaVo.Messenger.SquareApi.Util.UniqueId.Value;
			body [StringResources.ReadPrefixedString (17204)] = chatRoomId;
			body [StringResources.ReadPrefixedString (22795)] = (evlaVo.Messenger.SquareApi.InfoStore.PolicyStore.MaximumVChatMemberCount + 1);
			body [StringResources.ReadPrefixedString (22818)] = 3;
			// Uses the same two strings as the speech-to-text choice, mapping true to 8226 and
			// false to 7248.
			body [StringResources.ReadPrefixedString (22847)] = (firstOption) ? StringResources.ReadPrefixedString (8226) : StringResources.ReadPrefixedString (7248);
			body [StringResources.ReadPrefixedString (23207)] = ((!secondOption) ? StringResources.ReadPrefixedString (7248) : StringResources.ReadPrefixedString (8226));
			// Unlike SelectionRequest, memberIds is stored even when it is null or empty.
			body [StringResources.ReadPrefixedString (28787)] = memberIds;
			body [StringResources.ReadPrefixedString (23055)] = ((!evlaVo.Messenger.SquareApi.InfoStore.PolicyStore.EnableVchatSTT || !useSpeechToText) ? StringResources.ReadPrefixedString (7248) : StringResources.ReadPrefixedString (8226));
			this.body[StringResources.ReadPrefixedString (29043)] = evlaVo.Messenger.Utility.Resource.AppResource.LangCode;
		}
	}

	internal class FallbackNameRequest : BatchRequest {
		public FallbackNameRequest (long chatRoomId, string chatRoomKey, string title, string description, string fallbackKey)
		{
			pathSuffix = StringResources.ReadPrefixedString (29319);
			body [StringResources.ReadPrefixedString (22776)] = evlaVo.Messenger.SquareApi.Util.UniqueId.Value;
			body [StringResources.ReadPrefixedString (17204)] = chatRoomId;
			// A nonempty room key is sent and fallbackKey is dropped. Only when chatRoomKey is
			// null or "" does fallbackKey go out, under a different key. For example, ("", "abc")
			// sends only "abc". fallbackKey itself is not checked.
			if (string.IsNullOrEmpty (chatRoomKey)) {
				body [StringResources.ReadPrefixedString (21195)] = fallbackKey;
			} else {
				body [StringResources.ReadPrefixedString (22940)] = chatRoomKey;
			}
			// title and description are stored unchecked, so null values reach the body.
			body [StringResources.ReadPrefixedString (29354)] = title;
			body [StringResources.ReadPrefixedString (29377)] = description;
		}
	}
}

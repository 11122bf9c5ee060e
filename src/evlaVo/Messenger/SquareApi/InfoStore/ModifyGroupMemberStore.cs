/*
 * Store for group-member change responses; its Save keeps nothing from the entry.
 */
using evlaVo.Messenger.SquareApi.HttpResponseEntry;

namespace evlaVo.Messenger.SquareApi.InfoStore
{
	class ModifyGroupMemberStore : BaseHttpInfoStore<ModifyGroupMemberResponseEntry>
	{
		internal override void Save(ModifyGroupMemberResponseEntry resultEntry)
		{
		}
	}
}

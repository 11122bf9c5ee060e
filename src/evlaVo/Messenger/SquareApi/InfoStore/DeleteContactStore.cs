/*
 * Store for delete-contact responses; its Save keeps nothing from the response entry.
 */
using evlaVo.Messenger.SquareApi.HttpResponseEntry;

namespace evlaVo.Messenger.SquareApi.InfoStore
{
	class DeleteContactStore : BaseHttpInfoStore<DeleteContactResponseEntry>
	{
		internal override void Save(DeleteContactResponseEntry resultEntry)
		{
		}
	}
}

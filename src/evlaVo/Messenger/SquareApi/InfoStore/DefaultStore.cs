/*
 * Binds the base JSON entry to the HTTP store; saving keeps nothing.
 */
using evlaVo.Messenger.SquareApi.HttpResponseEntry;

namespace evlaVo.Messenger.SquareApi.InfoStore
{
	class DefaultStore : BaseHttpInfoStore<BaseJsonEntry>
	{
		internal override void Save(BaseJsonEntry resultEntry)
		{
		}
	}
}

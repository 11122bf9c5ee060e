/*
 * Handles add-contact responses for the HTTP store base; Save returns at once when the response
 * entry is null.
 */
using evlaVo.Messenger.SquareApi.HttpResponseEntry;

namespace evlaVo.Messenger.SquareApi.InfoStore
{
	internal class AddContactStore : BaseHttpInfoStore<AddContactResponseEntry>
	{
		internal static Entity.Contact self;

		internal override void Save(AddContactResponseEntry resultEntry)
		{
			if (resultEntry == null)
			{
				return;
			}
			foreach (AddContactResponseEntry.InternalUser item in resultEntry.Users)
			{

			}
		}
	}
}

/*
 * Sets the user's own note on the server and, after success, copies it onto the self contact held
 * by GroupAndContactStore.
 */
namespace Presence2
{
    using evlaVo.Messenger.SquareApi.Enumeration;
    using evlaVo.Messenger.SquareApi.HttpResponseEntry;
    using evlaVo.Messenger.SquareApi.InfoStore;

    internal class SetSelfNoteCallback : ApiRequestBase<SingleValueRequest2, BaseJsonEntry>
    {
        private string _note;

        internal SetSelfNoteCallback(string note)
        {
            this.Mode = RequestKind.SetSelfNote;
            this.Request = new SingleValueRequest2(note);
            this._note = note;
        }

        protected override bool OnResult(BaseJsonEntry response)
        {
            GroupAndContactStore._selfContact.Note = this._note;
            // The note is assigned and persisted before the Note update is raised, so the event
            // follows the stored change.
            GroupAndContactStore._selfContact.PersistProperties();
            GroupAndContactStore._selfContact.FireContactPropertyUpdated(ContactModifiedField.Note, null, true);
            return true;
        }
    }
}

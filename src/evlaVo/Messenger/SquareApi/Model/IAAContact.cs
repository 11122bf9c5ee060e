namespace evlaVo.Messenger.SquareApi.Model
{
    /// <summary>
    /// A contact as sent in a contact sync batch: the action to apply and the contact's
    /// addresses, name and list entry.
    /// </summary>
    public interface IAAContact
    {
        string Action { get; set; }
        string Email { get; set; }
        string Gmail { get; set; }

        /// <summary>
        /// The name as UTF-8 bytes.
        /// </summary>
        byte[] Name { get; set; }
        string EntryID { get; set; }
    }
}

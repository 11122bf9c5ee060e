using evlaVo.Messenger.SquareApi.Model;

namespace evlaVo.Messenger.SquareApi.Entity
{
    public class AAContact : IAAContact
    {
        public string Action { get; set; }
        public string Email { get; set; }
        public string Gmail { get; set; }
        public byte[] Name { get; set; }
        public string EntryID { get; set; }
    }
}

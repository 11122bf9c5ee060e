namespace evlaVo.Messenger.SquareApi.Config
{
    // How long chat messages are kept in the local store.
    public class CacheOption
    {
        public CacheOption()
        {
            this.CacheInterval = 14;
        }

        // Days; 0 or less keeps messages without limit.
        public int CacheInterval { get; set; }
    }
}

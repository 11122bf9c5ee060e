namespace evlaVo.Messenger.Utility.Skin
{
    using evlaVo.Messenger.Utility.Helper.Pattern;

    // The skin the UI draws with.
    public class SkinManager : SingletonLazy<SkinManager>
    {
        private SkinManager()
        {
        }

        public string CurrentSkin { get; private set; }

        public void ChangeSkin(string name)
        {
            CurrentSkin = name;
        }
    }
}

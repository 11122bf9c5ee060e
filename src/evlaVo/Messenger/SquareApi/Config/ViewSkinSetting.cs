using System.Drawing;
using evlaVo.Messenger.Utility.Helper.Font;
using evlaVo.Messenger.Utility.Resource;

namespace evlaVo.Messenger.SquareApi.Config
{
    /// <summary>
    /// Font, skin and opacity settings; the constructor creates every option group.
    /// </summary>
    public class ViewSkinSetting
    {
        public ViewSkinSetting()
        {
            this.FontOption = new FontOption();
            this.Skin = new SkinOption();
            this.OpacityGroup = new OpacityGroupOption();
        }

        public FontOption FontOption { get; set; }
        public SkinOption Skin { get; set; }
        public OpacityGroupOption OpacityGroup { get; set; }
    }

    /// <summary>
    /// FontColor is the ARGB value that is stored; Color and Font are rebuilt from the stored
    /// values by SettingManager, so Font stays null until settings are loaded.
    /// </summary>
    public class FontOption
    {
        public FontOption()
        {
            this.FontColor = System.Drawing.Color.Black.ToArgb();
            this.Color = System.Drawing.Color.Black;
            this.FontName = FontUtility.DefaultFontName(AppResource.LangCode);
            this.FontSize = 10.0f;
            this.FontStyle = FontStyle.Regular;
        }

        public int FontColor { get; set; }
        public Color Color { get; set; }
        public string FontName { get; set; }

        /// <summary>
        /// In points.
        /// </summary>
        public float FontSize { get; set; }
        public FontStyle FontStyle { get; set; }
        public Font Font { get; set; }
    }

    public class SkinOption
    {
        public SkinOption()
        {
            this.Style = SkinStyle.Basic;
            this.Name = Properties.Resources.View_SO_Name_0;
            this.IsUseEventEffect = true;
        }

        public SkinStyle Style { get; set; }
        public string Name { get; set; }
        public bool IsUseEventEffect { get; set; }
    }

    /// <summary>
    /// Opacities run from 0 to 1; SettingManager raises loaded values below its MINIMUMOPACITY.
    /// </summary>
    public class OpacityGroupOption
    {
        public OpacityGroupOption()
        {
            this.IsTotalOpacity = true;
            this.TotalOpacity = 1.0;
            this.MainOpacity = 1.0;
            this.ConversationOpacity = 1.0;
            this.FloatingBuddyOpacity = 1.0;
            this.OthersOpacity = 1.0;
        }

        public bool IsTotalOpacity { get; set; }
        public double TotalOpacity { get; set; }
        public double MainOpacity { get; set; }
        public double ConversationOpacity { get; set; }
        public double FloatingBuddyOpacity { get; set; }
        public double OthersOpacity { get; set; }
    }
}

// Local cache of profile pictures: one PNG per id and picture type under the local
// application data folder.
namespace evlaVo.Messenger.Utility.Picture
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Drawing.Imaging;
    using System.IO;
    using evlaVo.Messenger.Utility.Helper.Pattern;

    public enum PictureType
    {
        Small,
        Profile,
        C_DRAGIMOTICON
    }

    public class PictureManager : SingletonLazy<PictureManager>
    {
        private const string OriginalFolder = "Original";

        private static readonly string baseFolder =
            Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "SelvinixMessenger", "Picture");

        private PictureManager()
        {
        }

        public event EventHandler<ChatbotImageUpdatedEventArgs> ChatbotImageUpdated;

        // Drops the cached pictures of each id (e.g. a mail address) that are older than its
        // profile update time, so they are fetched again.
        public static void UpdateEvlaVoImage(Dictionary<string, DateTime> updateTimes)
        {
            List<string> folders = new List<string>(Enum.GetNames(typeof(PictureType)));
            folders.Add(OriginalFolder);
            foreach (KeyValuePair<string, DateTime> item in updateTimes)
            {
                foreach (string folder in folders)
                {
                    string path = FilePath(folder, item.Key);
                    if (File.Exists(path) && File.GetLastWriteTime(path) < item.Value)
                    {
                        File.Delete(path);
                    }
                }
            }
        }

        public string GetImageFileFullPath(string id, PictureType type)
        {
            return FilePath(type.ToString(), id);
        }

        // Saves the picture; an existing file is kept unless overwrite is set.
        public void SavePicture(string id, Image image, PictureType type, bool overwrite)
        {
            Save(FilePath(type.ToString(), id), image, overwrite);
        }

        public void SaveOriginalPicture(string id, Image image)
        {
            Save(FilePath(OriginalFolder, id), image, true);
        }

        public void FireChatbotImageUpdated(ChatbotImageUpdatedEventArgs e)
        {
            EventHandler<ChatbotImageUpdatedEventArgs> handler = ChatbotImageUpdated;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        private static string FilePath(string folder, string id)
        {
            return Path.Combine(baseFolder, folder, id + ".png");
        }

        private static void Save(string path, Image image, bool overwrite)
        {
            if (image == null || (!overwrite && File.Exists(path)))
            {
                return;
            }

            Directory.CreateDirectory(Path.GetDirectoryName(path));
            using (Bitmap copy = new Bitmap(image))
            {
                copy.Save(path, ImageFormat.Png);
            }
        }
    }

    public static class GroupPictureManager
    {
        // A new copy of the picture shown for a contact or group without one: a grey silhouette.
        public static Image DefaultPicture
        {
            get
            {
                Bitmap picture = new Bitmap(96, 96);
                using (Graphics graphics = Graphics.FromImage(picture))
                using (Brush figure = new SolidBrush(Color.FromArgb(189, 189, 189)))
                {
                    graphics.Clear(Color.FromArgb(238, 238, 238));
                    graphics.FillEllipse(figure, 30, 14, 36, 36);
                    graphics.FillEllipse(figure, 14, 56, 68, 60);
                }

                return picture;
            }
        }
    }
}

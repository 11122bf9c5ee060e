// Stand-in server for the messenger's servers, written from the library's callers: the file
// server. It hands out the key a client signs an upload, download or copy with (PathRequest),
// keeps the chat attachments put to it (FileUploadRequest) and the analytics archives
// (FileUploadRequest2), serves them again (ThumbnailRequest), copies them for a forward
// (SignedRequest) and tells how a stored file is played (GetConvertMediaURLRequest). Beside it the
// emoticon catalogue: the packs (EmoticonListRequest), the images of a pack
// (EmoticonDetailRequest), each image (EmoticonImageRequest) and a whole pack as an archive of its
// images in three sizes (EmoticonFileDownloader).
namespace SquareServer
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Drawing.Imaging;
    using System.IO;
    using System.Linq;
    using System.Net;
    using System.Security.Cryptography;
    using System.Text;
    using evlaVo.Messenger.SquareApi.Enumeration;
    using evlaVo.Messenger.SquareApi.HttpResponseEntry;
    using evlaVo.Messenger.Utility.Emoticon;
    using evlaVo.Messenger.Utility.Helper.Pattern;
    using Ionic.Zip;
    using Presence2;

    internal sealed class StoredFile
    {
        internal string Id;
        internal string Name;
        internal long Owner;
        internal byte[] Content;
        // The keys a player of the file's stream authenticates with.
        internal string StreamKey;
        internal string StreamAesKey;
    }

    // A key handed out for one file name; the client encrypts its headers with Word and sends
    // the encrypted Time along, by which the key is found again.
    internal sealed class FileKey
    {
        internal string Name;
        internal string Time;
        internal byte[] Word;
        internal long UserId;
    }

    // An emoticon pack of the catalogue; its images are named, in order.
    internal sealed class EmoticonPack
    {
        internal long Id;
        internal string Name;
        internal string EnName;
        internal long UpdateTime;
        internal string[] Images;
    }

    internal sealed partial class Services
    {
        // The query key of a stored file in its download URL.
        private const string FileQueryKey = "file";

        private static readonly string[] StreamedExtensions = { ".mp4", ".mov", ".avi", ".wmv", ".mkv", ".mp3", ".m4a", ".wav" };
        private static readonly string[] ImageExtensions = { ".jpg", ".jpeg", ".png", ".bmp", ".gif" };

        private readonly List<FileKey> fileKeys = new List<FileKey>();
        private readonly Dictionary<string, StoredFile> storedFiles = new Dictionary<string, StoredFile>();
        private long lastKeyTime;
        private long lastFileId;

        // The emoticon catalogue every user sees.
        private readonly List<EmoticonPack> emoticonPacks = new List<EmoticonPack>
        {
            new EmoticonPack { Id = 101, Name = "Smiles", EnName = "Smiles", UpdateTime = State.Now, Images = new[] { "smile", "wink", "grin" } },
            new EmoticonPack { Id = 102, Name = "Animals", EnName = "Animals", UpdateTime = State.Now, Images = new[] { "cat", "dog" } },
        };

        partial void RegisterFiles()
        {
            // The file server takes the clients' analytics archives.
            state.Policies[FeaturePolicyCode.EnableAnalyticsLogUpload] = "y";
            string fs = HttpFront.FileServer;
            http.Route(fs, "/" + nameof(PathRequest), FileCall(IssueFileKey));
            http.Route(fs, S(16622), FileCall(Upload));
            http.Route(fs, S(18936), FileCall(Download));
            http.Route(fs, S(19023), FileCall(Download));
            http.Route(fs, "/" + nameof(SignedRequest), FileCall(CopyFile));
            http.Route(fs, "/" + nameof(GetConvertMediaURLRequest), FileCall(MediaUrl));
            http.Route(HttpFront.AppProxy, S(22270), Authorized(EmoticonList));
            http.Route(HttpFront.AppProxy, S(22204), Authorized(EmoticonDetails));
            // The catalogue's pictures are public: a received emoticon message names one by its
            // address, which the client fetches without credentials.
            http.Route(fs, "/" + nameof(EmoticonImageRequest), call => { lock (state.Lock) return EmoticonImage(call); });
            http.Route(fs, "/" + nameof(EmoticonFileDownloader), FileCall(EmoticonArchive));
        }

        // KeyedGetRequest sends the access token in plain, or, built with a key from PathRequest,
        // every header encrypted with that key and the key's time in a header of its own.
        private Func<Call, Reply> FileCall(Func<Call, User, FileKey, Reply> handler)
        {
            return call =>
            {
                lock (state.Lock)
                {
                    string token = call.Headers[S(16525)];
                    string time = call.Headers[S(16554)];
                    FileKey key = time == null ? null : fileKeys.FirstOrDefault(k => EncryptHeader(k.Time, k.Word) == time);
                    if (key != null)
                    {
                        token = DecryptHeader(token, key.Word);
                    }
                    User user = state.UserOfAccessToken(token);
                    if (user == null || (time != null && (key == null || key.UserId != user.Id)))
                    {
                        return Reply.Error(401, "invalid_token");
                    }
                    return handler(call, user, key);
                }
            };
        }

        private static string EncryptHeader(string text, byte[] key)
        {
            return Convert.ToBase64String(CryptoHelper.EncryptAes(Encoding.ASCII.GetBytes(text), key, new byte[16]));
        }

        private static string DecryptHeader(string text, byte[] key)
        {
            try
            {
                return Encoding.ASCII.GetString(CryptoHelper.DecryptAes(Convert.FromBase64String(text), key, new byte[16]));
            }
            catch (Exception)
            {
                return null;
            }
        }

        private static Reply FileError(string code)
        {
            return new Reply { Status = 400, Body = new FileServerErrorResponseEntry { errorCode = code, errorMessage = code } };
        }

        // PathRequest: a key for the named file; its time is the server's clock, made unique.
        private Reply IssueFileKey(Call call, User user, FileKey unused)
        {
            string name;
            if (!call.Query.TryGetValue("url", out name) || name.Length == 0)
            {
                return Reply.Error(400, "invalid_request");
            }
            lastKeyTime = Math.Max(lastKeyTime + 1, State.Now);
            var key = new FileKey { Name = name, Time = lastKeyTime.ToString(), Word = Encoding.ASCII.GetBytes(Guid.NewGuid().ToString("N")), UserId = user.Id };
            fileKeys.Add(key);
            return Reply.Json(new GetKeyInfoResponseEntry { ServerTime = key.Time, word = Encoding.ASCII.GetString(key.Word) });
        }

        // PUT of a file's bytes. Signed with a key (FileUploadRequest): a chat attachment, stored
        // under the key's name; a media file can also be streamed. Unsigned (FileUploadRequest2):
        // an analytics archive, of which the server keeps nothing but its log line.
        private Reply Upload(Call call, User user, FileKey key)
        {
            if (call.Method != "PUT")
            {
                return Reply.Error(405, "PUT expected");
            }
            if (key == null)
            {
                Console.WriteLine("File analytics of {0}: {1} bytes, SHA-256 {2}", user.Login, call.Content.Length, Sha256(call.Content));
                return Reply.Json(null);
            }
            if (call.Content.Length == 0)
            {
                return FileError(Constants.FSErrorCode.A_LOCAL_SIZE_IS_NULL_OR_EMPTY);
            }
            StoredFile file = Store(key.Name, user, call.Content);
            return Reply.Json(new FileUploadResponseEntry { Download_Url = UrlOf(file), Streaming_result = StreamedExtensions.Contains(Path.GetExtension(file.Name).ToLowerInvariant()) ? "E" : string.Empty });
        }

        private StoredFile Store(string name, User user, byte[] content)
        {
            var file = new StoredFile
            {
                Id = (++lastFileId).ToString(),
                Name = name,
                Owner = user.Id,
                Content = content,
                StreamKey = Guid.NewGuid().ToString("N"),
                StreamAesKey = Guid.NewGuid().ToString("N").Substring(0, 16)
            };
            storedFiles[file.Id] = file;
            Console.WriteLine("File stored {0} {1} of {2}: {3} bytes, SHA-256 {4}", file.Id, file.Name, user.Login, content.Length, Sha256(content));
            return file;
        }

        // The download URL ends in the query of the file, so that ThumbnailRequest, which appends
        // the URL's last segment to its path, asks for the file by its query; its first segment
        // makes the client sign the download with a key (FileDownloadRequest's pattern).
        private string UrlOf(StoredFile file)
        {
            return "http://" + http.AddressOf(HttpFront.FileServer) + ":" + http.Port + "/" + S(33628) + "/" + S(16217) + FileQueryKey + "=" + file.Id + "&";
        }

        private StoredFile FileOfUrl(string url)
        {
            int query = url == null ? -1 : url.LastIndexOf(S(16217), StringComparison.Ordinal);
            if (query < 0)
            {
                return null;
            }
            foreach (string pair in url.Substring(query + S(16217).Length).Split('&'))
            {
                StoredFile file;
                if (pair.StartsWith(FileQueryKey + "=", StringComparison.Ordinal) && storedFiles.TryGetValue(WebUtility.UrlDecode(pair.Substring(FileQueryKey.Length + 1)), out file))
                {
                    return file;
                }
            }
            return null;
        }

        // ThumbnailRequest: the stored file's bytes (also for a thumbnail: the stand-in scales no
        // images); an unknown file is reported expired.
        private Reply Download(Call call, User user, FileKey key)
        {
            string id;
            StoredFile file;
            if (!call.Query.TryGetValue(FileQueryKey, out id) || !storedFiles.TryGetValue(id, out file))
            {
                return FileError(S(32282));
            }
            return new Reply { Body = file.Content, FileName = file.Name };
        }

        // SignedRequest: a copy of the stored file named by its URL (objectId), under the key's name.
        private Reply CopyFile(Call call, User user, FileKey key)
        {
            if (key == null)
            {
                return Reply.Error(401, "invalid_token");
            }
            StoredFile source = FileOfUrl((string)call.Body["objectId"]);
            if (source == null)
            {
                return FileError(S(32282));
            }
            StoredFile copy = Store((string)call.Body["name"] ?? key.Name, user, source.Content);
            return Reply.Json(new FileForwardResponseEntry { Download_Url = UrlOf(copy), Streaming_url = string.Empty });
        }

        // GetConvertMediaURLRequest: an image is shown from its download URL; anything else
        // streams from this server with the file's keys.
        private Reply MediaUrl(Call call, User user, FileKey key)
        {
            string url;
            call.Query.TryGetValue("downloadUrl", out url);
            StoredFile file = FileOfUrl(url);
            if (file == null)
            {
                return FileError(S(32282));
            }
            return Reply.Json(new GetConvertMediaURLRequest.Reply
            {
                IsImage = ImageExtensions.Contains(Path.GetExtension(file.Name).ToLowerInvariant()),
                DownloadUrl = url,
                encrytKey = file.StreamKey,
                aeskey = file.StreamAesKey,
                ServerIP = "127.0.0.1",
                ServerPort = http.Port.ToString()
            });
        }

        private static string Sha256(byte[] content)
        {
            using (var sha = SHA256.Create())
            {
                return BitConverter.ToString(sha.ComputeHash(content)).Replace("-", string.Empty);
            }
        }
    
        // GetAppInfoRequest: the packs, each with its preview, its images and their total size.
        private Reply EmoticonList(Call call, User user)
        {
            return Reply.Json(new GetEmoticonListResponseEntry
            {
                EmoticonList = emoticonPacks.Select(p => new EmoticonListEntry
                {
                    EmoticonId = p.Id,
                    Name = p.Name,
                    EnName = p.EnName,
                    Description = p.Name,
                    EnDescription = p.EnName,
                    UpdateTime = p.UpdateTime,
                    Downloads = new List<EmoticonListEntry.DownloadEntry>
                    {
                        new EmoticonListEntry.DownloadEntry { Name = "icon_preview", Type = "icon", Url = EmoticonArchiveUrl(p) },
                        new EmoticonListEntry.DownloadEntry { Name = "pack", Type = "image", Url = EmoticonImageUrl(p, 0) },
                        new EmoticonListEntry.DownloadEntry { Name = "pack", Type = "imagePack", Size = EmoticonArchive(p).Length },
                    }
                }).ToList()
            });
        }

        // GetByIdRequest: the images of one pack, in order.
        private Reply EmoticonDetails(Call call, User user)
        {
            long id;
            EmoticonPack pack = long.TryParse(call.Q(22249), out id) ? emoticonPacks.FirstOrDefault(p => p.Id == id) : null;
            if (pack == null)
            {
                return Reply.Error(404, "no such emoticon");
            }
            return Reply.Json(new EmoticonDetailEntry2
            {
                EmoticonDetailList = pack.Images.Select((n, i) => new EmoticonDetailEntry2.DetailEntry
                {
                    Order = i + 1,
                    Name = n,
                    FileName = n + ".png",
                    UpdateTime = pack.UpdateTime,
                    Url = EmoticonImageUrl(pack, i)
                }).ToList()
            });
        }

        // The image's address relative to the file server, as EmoticonRequest appends it.
        private static string EmoticonImageUrl(EmoticonPack pack, int index)
        {
            return "/" + nameof(EmoticonImageRequest) + S(16217) + "pack=" + pack.Id + "&image=" + index + "&";
        }

        // EmoticonFileDownloader asks for the part of this address between its first two dots.
        private static string EmoticonArchiveUrl(EmoticonPack pack)
        {
            return "pack./" + nameof(EmoticonFileDownloader) + S(16217) + "pack=" + pack.Id + "&.zip";
        }

        // MediaContentRequest: the pack's images in each size folder, zipped.
        private Reply EmoticonArchive(Call call, User user, FileKey key)
        {
            string packId;
            EmoticonPack pack = call.Query.TryGetValue("pack", out packId) ? emoticonPacks.FirstOrDefault(p => p.Id.ToString() == packId) : null;
            return pack == null ? FileError(S(32282)) : new Reply { Body = EmoticonArchive(pack), FileName = pack.Id + ".zip" };
        }

        private static byte[] EmoticonArchive(EmoticonPack pack)
        {
            using (var zip = new ZipFile())
            using (var archive = new MemoryStream())
            {
                foreach (string folder in new[] { EmoticonValueSet.SMALL_PATH, EmoticonValueSet.LARGE_PATH, EmoticonValueSet.GROUP_PATH })
                {
                    for (int i = 0; i < pack.Images.Length; i++)
                    {
                        zip.AddEntry(folder + "/" + pack.Images[i] + ".png", EmoticonPicture(i + 1));
                    }
                }
                zip.Save(archive);
                return archive.ToArray();
            }
        }

        // EmoticonRequest: the picture of one image of a pack.
        private Reply EmoticonImage(Call call)
        {
            string packId, image;
            int index;
            EmoticonPack pack = call.Query.TryGetValue("pack", out packId) ? emoticonPacks.FirstOrDefault(p => p.Id.ToString() == packId) : null;
            if (pack == null || !call.Query.TryGetValue("image", out image) || !int.TryParse(image, out index) || index < 0 || index >= pack.Images.Length)
            {
                return FileError(S(32282));
            }
            return new Reply { Body = EmoticonPicture(index + 1), FileName = pack.Images[index] + ".png" };
        }

        // A PNG as wide as the image's place in its pack, one pixel high.
        private static byte[] EmoticonPicture(int width)
        {
            using (var bitmap = new Bitmap(width, 1))
            using (var png = new MemoryStream())
            {
                bitmap.Save(png, ImageFormat.Png);
                return png.ToArray();
            }
        }
    }
}

/*
 * Holds small context objects that carry state into work done for the Square API manager: copying
 * or moving contacts between groups, resolving a contact from an address, downloading an emoticon
 * package, saving emoticon preview thumbnails and testing emoticon order ranges. Each object is
 * filled through its public fields, and then its one method is called. The copy and move contexts
 * raise the copied or moved event themselves only when the manager call reports failure, passing
 * false. The download context reports failure by setting the downloader's State instead of letting
 * the exception escape.
 */
using evlaVo.Messenger.SquareApi.Entity;
using evlaVo.Messenger.SquareApi.Enumeration;
using evlaVo.Messenger.SquareApi.InfoStore;
using evlaVo.Messenger.SquareApi.Model;
using evlaVo.Messenger.Utility.Emoticon;
using evlaVo.Messenger.Utility.Helper.Pattern;
using evlaVo.Messenger.Utility.Log;
using Presence2;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;

namespace evlaVo.Messenger.SquareApi
{
    public partial class SquareApiManager : SingletonLazy<SquareApiManager>, IDisposable
    {
        private sealed class CopyContactState
        {
            public SquareApiManager Manager;
            public IGroup SourceGroup;
            public IGroup TargetGroup;
            public IEnumerable<IContact> Contacts2;

            public void Run()
            {
                // The query is deferred, so user IDs are read only when CopyContact enumerates it.
                // Every entry must be an Entity.Contact and both groups an Entity.Group, or the as
                // cast yields null and the field access throws.
                var newContactList = from entry in Contacts2
                                     let userID = (entry as Entity.Contact)._userID
                                     select userID;

                var moveSuccessfully = Manager.CopyContact(((SourceGroup as Entity.Group)._groupID), ((TargetGroup as Entity.Group)._groupID), newContactList, true);

                if (!moveSuccessfully)
                {
                    // The failure event receives the original contact objects and groups, not the
                    // extracted IDs.
                    Manager.RaiseContactCopied(Contacts2, SourceGroup, TargetGroup, false);
                }
            }
        }

        private sealed class MoveContactState
        {
            public SquareApiManager Manager;
            public IGroup SourceGroup;
            public IGroup TargetGroup;
            public IEnumerable<IContact> Contacts3;

            public void Run()
            {
                var newContactList = from entry in Contacts3
                                     let userID = (entry as Entity.Contact)._userID
                                     select userID;

                // Sync is suspended on every contact before the move request is sent, and the flag
                // stays set whether or not the move succeeds.
                foreach (var element in Contacts3)
                {
                    element.IsSuspendSync = true;
                }

                var moveSuccessfully = Manager.MoveContact(((SourceGroup as Entity.Group)._groupID), ((TargetGroup as Entity.Group)._groupID), newContactList);

                if (!moveSuccessfully)
                {
                    Manager.RaiseContactMoved(Contacts3, SourceGroup, TargetGroup, false);
                }
            }
        }

        private sealed class ContactResolver
        {
            public SquareApiManager Manager;
            public string Email;

            /// <summary>
            /// Looks in the local store first and asks the server only when the store returns 0 and
            /// the connection stage is Connected. A result of 0 means the ID is unknown, and a bare
            /// contact is then built from the unfiltered Email rather than the filtered address.
            /// </summary>
            public Entity.Contact Resolve()
            {
                Entity.Contact instance = null;
                try
                {
                    var mailAddress = Util.Email.FilterSipUri(Email);
                    var userID = InfoStore.GroupAndContactStore.GetContactID(mailAddress);

                    if (userID == 0 && SquareApiManager.CurrentState == ConnectionStage.Connected)
                    {
                        userID = Manager.GetUserId(mailAddress);
                    }

                    if (userID == 0)
                    {
                        return Entity.Contact.Create(Email);
                    }

                    instance = InfoStore.GroupAndContactStore
                        .GetContact(userID, mailAddress, true);
                }
                catch (Exception ex)
                {
                    // instance is assigned only by the last statement of the try, so it is null
                    // here whenever an exception was thrown. The fallback contact is built from
                    // Email, or from an empty string when Email is null or empty.
                    AppLog.Error("GetContactEntry Error: sipuri : {0} ex: {1}", Email, ex.ToString());
                    if (instance == null)
                    {
                        if (string.IsNullOrEmpty(Email))
                        {
                            instance = Entity.Contact.Create(string.Empty);
                        }
                        else
                        {
                            instance = Entity.Contact.Create(Email);
                        }
                    }
                }
                return instance;
            }
        }

        private sealed class EmoticonDownloadContext
        {
            public FileDownloader Downloader;
            public EmoticonInfoPersistanceEntry EmoticonInfo;

            public void Download()
            {
                try
                {
                    // A false result is turned into an exception whose message is the WebException
                    // state name, so both failure paths end in the same catch.
                    var isDownloadedSuccessful = new EmoticonFileDownloader(EmoticonInfo, Downloader).ExecuteWithRetry();
                    if (!isDownloadedSuccessful)
                        throw new Exception(DownloadState.WebException.ToString());
                }
                catch (Exception ex)
                {
                    DownloadState state;
                    // The message is parsed back into a DownloadState. For example, a message of
                    // "WebException" gives that state, while any other exception whose message is
                    // not a state name also falls back to WebException.
                    if (!Enum.TryParse(ex.Message, out state))
                        state = DownloadState.WebException;
                    Downloader.State = state;
                }
            }
        }

        private sealed class EmoticonThumbnailContext
        {
            public SquareApiManager Manager;
            public long EmoticonId;

            public void SaveThumbnails()
            {
                try
                {
                    // Thumbnails are processed only when the detail list request returns true.
                    // Entries are taken in ascending DetailOrder, so preview events fire in
                    // display order.
                    if (Manager.GetEmoticonDetailList(EmoticonId))
                    {
                        var queryResult = (Manager.GetEmoticonDetailEntry(EmoticonId)).OrderBy(c => c.DetailOrder);
                        foreach (var instance in queryResult)
                        {
                            Image emoticonImage = null;
                            // Each image is cached under the temp path, in a folder named after
                            // the EmoticonID, using the entry's FileName. A cached file is loaded
                            // from disk; otherwise the large image is downloaded, its folder is
                            // created if needed, and the image is saved.
                            string emoticonPath = Path.Combine(Path.Combine(EmoticonValueSet.GetTempPath(SystemInfoStore.EpPlatform), instance.EmoticonID.ToString()), instance.FileName);
                            if (System.IO.File.Exists(emoticonPath))
                            {
                                emoticonImage = Image.FromFile(emoticonPath);
                            }
                            else
                            {
                                emoticonImage = Manager.DownloadThumbImage(instance.Url, EmoticonSize.large);

                                if (!Directory.Exists(Path.GetDirectoryName(emoticonPath)))
                                    Directory.CreateDirectory(Path.GetDirectoryName(emoticonPath));

                                emoticonImage.Save(emoticonPath);
                            }
                            Manager.RaiseEmoticonPreviewImageDownloadDone(emoticonImage);
                        }
                    }
                }
                catch (Exception ex)
                {
                    // An exception from any entry logs the error and skips every entry after it.
                    AppLog.Error(ex.ToString());
                }
            }
        }

        private sealed class EmoticonOrderContext
        {
            public EmoticonInfoPersistanceEntry Reference;
            public int Limit;

            /// <summary>
            /// True only when the order is strictly after Reference and no greater than Limit. With
            /// a reference order of 3 and a Limit of 6, orders 4, 5 and 6 pass, while 3 and 7 do
            /// not.
            /// </summary>
            public bool IsInRangeAfter(EmoticonInfoPersistanceEntry entry)
            {
                if (entry.EmoticonOrder > Reference.EmoticonOrder)
                {
                    return entry.EmoticonOrder <= Limit;
                }
                return false;
            }

            /// <summary>
            /// This mirrors IsInRangeAfter. With a reference order of 6 and a Limit of 3, orders 3,
            /// 4 and 5 pass, while 6 and 2 do not.
            /// </summary>
            public bool IsInRangeBefore(EmoticonInfoPersistanceEntry entry)
            {
                if (entry.EmoticonOrder < Reference.EmoticonOrder)
                {
                    return entry.EmoticonOrder >= Limit;
                }
                return false;
            }
        }

        private sealed partial class LogonContext
        {
            public SquareApiManager Manager;
            public string Password;
            public string SettingValue;
            public bool IsEnabled;
        }
    }
}

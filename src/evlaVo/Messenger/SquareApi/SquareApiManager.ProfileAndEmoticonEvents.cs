/*
 * Collects the event plumbing that SquareApiManager uses to report the results of profile,
 * emoticon, schedule and poll requests to subscribers. Each private event has custom add and
 * remove accessors that update a shared backing delegate field with a lock-free compare-and-swap
 * loop, so concurrent subscribers never overwrite one another. Each Raise method wraps its
 * arguments in a new args object and passes the current value of that field to
 * DelegateExpansion.CrossInvoke. HandleEmoticonListResponse does more than forward: it checks the
 * server's emoticon list against the download folder and the stored emoticon info, builds
 * persistence entries for the emoticons that need downloading, and raises the list-done event with
 * them.
 */
namespace evlaVo.Messenger.SquareApi
{
    using evlaVo.Messenger.SquareApi.Entity;
    using evlaVo.Messenger.SquareApi.Event;
    using evlaVo.Messenger.SquareApi.HttpResponseEntry;
    using evlaVo.Messenger.SquareApi.InfoStore;
    using evlaVo.Messenger.Utility;
    using evlaVo.Messenger.Utility.Emoticon;
    using evlaVo.Messenger.Utility.Helper.Pattern;
    using evlaVo.Messenger.Utility.Log;
    using Newtonsoft.Json;
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.IO;
    using System.Linq;
    using System.Text;
    using System.Timers;

    public partial class SquareApiManager : SingletonLazy<SquareApiManager>, IDisposable
    {
        #region Prifile
        /// <summary>
        /// Private event over getProfileFailedHandler, which both Raise methods below read
        /// directly. The accessors replace the usual lock with an optimistic retry loop: take a
        /// snapshot, build the new combined delegate, and publish it only if the field still holds
        /// the snapshot.
        /// </summary>
        private event GetProfileFailedEventHandler GetProfileFailed2
        {
            add
            {
                // Snapshot of the current handler chain. It is taken once before the loop, and
                // each later retry reuses the value that CompareExchange returned instead of
                // reading the field again.
                GetProfileFailedEventHandler eventHandler = getProfileFailedHandler;
                GetProfileFailedEventHandler comparand;

                do
                {
                    comparand = eventHandler;
                    GetProfileFailedEventHandler newEventHandler = comparand;
                    // Delegates are immutable, so += on the local creates a new combined delegate
                    // and leaves the field and the snapshot unchanged until the exchange succeeds.
                    newEventHandler += value;
                    // CompareExchange writes newEventHandler only if the field still references
                    // comparand, and it always returns the value it found. If another thread
                    // subscribed in between, the returned value differs, the loop repeats, and the
                    // handler is added on top of that thread's chain. This keeps both handlers in
                    // the chain.
                    eventHandler = System.Threading.Interlocked
                        .CompareExchange(ref getProfileFailedHandler, newEventHandler, comparand);
                }
                while (!ReferenceEquals(eventHandler, comparand));
            }
            // Mirrors add but unsubscribes. The same retry loop ensures that a removal racing with
            // another add or remove is applied to the latest chain.
            remove
            {
                GetProfileFailedEventHandler eventHandler = getProfileFailedHandler;
                GetProfileFailedEventHandler comparand;

                do
                {
                    comparand = eventHandler;
                    GetProfileFailedEventHandler newEventHandler = comparand;
                    // -= removes the last occurrence of value. If value is not in the chain, the
                    // result is the snapshot itself, the exchange succeeds trivially and the loop
                    // ends. Removing the only handler leaves null in the field.
                    newEventHandler -= value;
                    eventHandler = System.Threading.Interlocked
                        .CompareExchange(ref getProfileFailedHandler, newEventHandler, comparand);
                }
                while (!ReferenceEquals(eventHandler, comparand));
            }
        }

        /// <summary>
        /// Reports a profile lookup failure for a single user. Subscribers receive the real token
        /// in the args, but the log never records it.
        /// </summary>
        internal void RaiseGetProfileFailed(long userId, string accessToken)
        {
            // The token is logged only as "****" when one is present, or as an empty string when
            // it is null or empty, so the log shows whether a token existed without exposing it.
            AppLog.Debug("OnGetProfileFailedEvent. SquareApiManager invoking Delegation: ", userId, string.IsNullOrEmpty(accessToken) ? string.Empty : "****");
            DelegateExpansion.CrossInvoke(getProfileFailedHandler, this, new GetProfileFailedEventHandlerArgs(userId, accessToken));
        }

        /// <summary>
        /// Failure variant for a batch of users. It uses the same handler field as the single-user
        /// method but a different args constructor, so subscribers must tell the two cases apart
        /// from the args.
        /// </summary>
        internal void RaiseGetProfileFailedList(List<long> userIdList)
        {
            StringBuilder strBuilder = new StringBuilder();
            // Only the size of the batch is logged, not the IDs. For example, three IDs produce
            // "GetProfile PARAMETERS userIds. TOTAL COUNT[3]".
            strBuilder.AppendFormat("GetProfile PARAMETERS userIds. TOTAL COUNT[{0}]", userIdList.Count);
            string info = strBuilder.ToString().TrimEnd(',');
            AppLog.Info(info);

            DelegateExpansion.CrossInvoke(getProfileFailedHandler, this, new GetProfileFailedEventHandlerArgs(userIdList));
        }

        /// <summary>
        /// Private event over profileByNameUpdatedHandler. It uses the same compare-and-swap
        /// subscription scheme as the profile-failure event above.
        /// </summary>
        private event ProfileByNameUpdatedEventHandler ProfileByNameUpdated2
        {
            add
            {
                // Starting snapshot for the retry loop. On a lost race the loop continues from the
                // value that CompareExchange returned.
                ProfileByNameUpdatedEventHandler eventHandler = profileByNameUpdatedHandler;
                ProfileByNameUpdatedEventHandler comparand;

                do
                {
                    comparand = eventHandler;
                    ProfileByNameUpdatedEventHandler newEventHandler = comparand;
                    newEventHandler += value;
                    eventHandler = System.Threading.Interlocked
                        .CompareExchange(ref profileByNameUpdatedHandler, newEventHandler, comparand);
                }
                while (!ReferenceEquals(eventHandler, comparand));
            }
            remove
            {
                ProfileByNameUpdatedEventHandler eventHandler = profileByNameUpdatedHandler;
                ProfileByNameUpdatedEventHandler comparand;

                do
                {
                    comparand = eventHandler;
                    ProfileByNameUpdatedEventHandler newEventHandler = comparand;
                    // A handler that was never subscribed leaves the chain unchanged, so the loop
                    // ends after one pass.
                    newEventHandler -= value;
                    eventHandler = System.Threading.Interlocked
                        .CompareExchange(ref profileByNameUpdatedHandler, newEventHandler, comparand);
                }
                while (!ReferenceEquals(eventHandler, comparand));
            }
        }

        /// <summary>
        /// Logs the user ID and new name at Info level, then forwards both unchanged to the
        /// subscribers of profileByNameUpdatedHandler.
        /// </summary>
        internal void RaiseProfileByNameUpdated(long userId, string userName)
        {
            AppLog.Info("OnProfileByNameUpdatedEvent. SquareApiManager Invoking Delegate and Propagating ProfileByNameUpdatedEvent"
                , userId, userName);
            DelegateExpansion.CrossInvoke(profileByNameUpdatedHandler, this, new ProfileByNameUpdatedEventHandlerArgs(userId, userName));
        }

        /// <summary>
        /// Private event over participantsProfileUpdatedHandler with the same lock-free add and
        /// remove loop, so subscriptions stay consistent under concurrent calls.
        /// </summary>
        private event ParticipantsProfileUpdatedEventHandler ParticipantsProfileUpdated
        {
            add
            {
                ParticipantsProfileUpdatedEventHandler eventHandler = participantsProfileUpdatedHandler;
                ParticipantsProfileUpdatedEventHandler comparand;

                do
                {
                    comparand = eventHandler;
                    ParticipantsProfileUpdatedEventHandler newEventHandler = comparand;
                    newEventHandler += value;
                    // Retries until no other thread has changed the field between the snapshot and
                    // the swap.
                    eventHandler = System.Threading.Interlocked
                        .CompareExchange(ref participantsProfileUpdatedHandler, newEventHandler, comparand);
                }
                while (!ReferenceEquals(eventHandler, comparand));
            }
            remove
            {
                ParticipantsProfileUpdatedEventHandler eventHandler = participantsProfileUpdatedHandler;
                ParticipantsProfileUpdatedEventHandler comparand;

                do
                {
                    comparand = eventHandler;
                    ParticipantsProfileUpdatedEventHandler newEventHandler = comparand;
                    newEventHandler -= value;
                    eventHandler = System.Threading.Interlocked
                        .CompareExchange(ref participantsProfileUpdatedHandler, newEventHandler, comparand);
                }
                while (!ReferenceEquals(eventHandler, comparand));
            }
        }

        /// <summary>
        /// Tells subscribers whether the participant profile update finished and passes a result
        /// message along. Nothing is logged here.
        /// </summary>
        internal void RaiseParticipantsProfileUpdated(bool complete, string resultMessage)
        {
            DelegateExpansion.CrossInvoke(
                participantsProfileUpdatedHandler,
                this,
                new ParticipantsProfileUpdatedEventHandlerArgs(complete, resultMessage)
                );
        }

        #endregion

        #region 이모티콘 API 함수

        #region GetEmoticonList 이벤트 함수

        /// <summary>
        /// getEmoticonListDone 이벤트
        /// </summary>
        private event GetEmoticonListDoneEventHandler GetEmoticonListDone2
        {
            // Subscribes to getEmoticonListDoneHandler, the field that HandleEmoticonListResponse
            // invokes, by retrying CompareExchange until its snapshot is still current.
            add
            {
                GetEmoticonListDoneEventHandler eventHandler = this.getEmoticonListDoneHandler;
                GetEmoticonListDoneEventHandler comparand;

                do
                {
                    comparand = eventHandler;
                    GetEmoticonListDoneEventHandler newEventHandler = comparand;
                    newEventHandler += value;
                    eventHandler = System.Threading.Interlocked
                        .CompareExchange(ref this.getEmoticonListDoneHandler, newEventHandler, comparand);
                }
                while (!ReferenceEquals(eventHandler, comparand));
            }
            // Unsubscribes with the same retry loop. Removing the last subscriber leaves the field
            // null.
            remove
            {
                GetEmoticonListDoneEventHandler eventHandler = this.getEmoticonListDoneHandler;
                GetEmoticonListDoneEventHandler comparand;

                do
                {
                    comparand = eventHandler;
                    GetEmoticonListDoneEventHandler newEventHandler = comparand;
                    newEventHandler -= value;
                    eventHandler = System.Threading.Interlocked
                        .CompareExchange(ref this.getEmoticonListDoneHandler, newEventHandler, comparand);
                }
                while (!ReferenceEquals(eventHandler, comparand));
            }
        }

        /// <summary>
        /// GetEmoticonListDoneEventHandler 발생하면 호출
        /// 발생한 이벤트를 위임
        /// </summary>
        /// <param name="response">이모티콘 목록</param>
        internal void HandleEmoticonListResponse(GetEmoticonListResponseEntry response, bool bGetAll)
        {
            // The list starts empty and is always passed to the event, so a null response still
            // raises the event with an empty, non-null list.
            List<EmoticonInfoPersistanceEntry> list = new List<EmoticonInfoPersistanceEntry>();
            if (response != null)
            {
                foreach (EmoticonListEntry responseItem in response.EmoticonList)
                {
                    // 이모티콘 목록을 파일 시스템과 비교하여 이미 다운로드되었는지 확인한다.
                    // 폴더가 존재하지 않으면 정상 다운로드, 폴더가 존재하지만 EmoticonHashData가 비어있으면 강제 다운로드 한다.
                    string emoticonDownloadPath = System.IO.Path.Combine(EmoticonValueSet.EMOTICON_FOLDER_PATH, responseItem.EmoticonId.ToString());
                    // Looks up the stored info for this emoticon. The result decides, together
                    // with the folder check, whether the emoticon must be downloaded again.
                    EmoticonInfoPersistanceEntry infoEntry = this.GetEmoticonInfoByID(responseItem.EmoticonId);
                    // An item is selected when bGetAll forces a full refresh, when its folder
                    // under EMOTICON_FOLDER_PATH is missing, when no stored info exists, or when
                    // the stored hash is empty. An emoticon whose folder exists and whose stored
                    // entry has a non-empty hash is skipped unless bGetAll is true.
                    if (bGetAll
                        || (!Directory.Exists(emoticonDownloadPath))
                        || infoEntry == null
                        || string.IsNullOrEmpty(infoEntry.EmoticonHashData)
                        )
                    {
                        // URL of the first download entry named "icon_preview", or an empty string
                        // if there is none. Each of these four lookups runs FirstOrDefault twice
                        // on the same list, once to test for null and once to read the value.
                        string iconDownloadUrl = responseItem.Downloads.FirstOrDefault(n => n.Name == "icon_preview") == null ? string.Empty : responseItem.Downloads.FirstOrDefault(n => n.Name == "icon_preview").Url;
                        // Size of the first download entry typed "imagePack", or 0 if there is
                        // none. A 0 here makes the item invalid below.
                        long packageSize = responseItem.Downloads.FirstOrDefault(n => n.Type == "imagePack") == null ? 0 : responseItem.Downloads.FirstOrDefault(n => n.Type == "imagePack").Size;
                        // URL of the hash download, or an empty string. Unlike the other three
                        // values, an empty hash URL does not stop the entry from being built.
                        string hashFileDownloadUrl = responseItem.Downloads.FirstOrDefault(n => n.Type == "hash") == null ? string.Empty : responseItem.Downloads.FirstOrDefault(n => n.Type == "hash").Url;
                        // URL of the image download. An empty value makes the item invalid.
                        string downloadUrl = responseItem.Downloads.FirstOrDefault(n => n.Type == "image") == null ? string.Empty : responseItem.Downloads.FirstOrDefault(n => n.Type == "image").Url;

                        // 다운로드 순서 카운팅
                        int sequence = EmoticonDownloadStore.EmoticonInfoStorage.Values.Count + list.Count + 1;

                        // 정상적인 이모티콘이 아니라면 DB에 저장하지 않는다
                        if (string.IsNullOrEmpty(iconDownloadUrl) ||
                            string.IsNullOrEmpty(downloadUrl) ||
                            packageSize == 0 ||
                            responseItem.UpdateTime == 0)
                        {
                            // An item is invalid when the icon URL is empty, the image URL is
                            // empty, the package size is 0, or the update time is 0. It is only
                            // logged and never added to the list, so the event does not report it.
                            AppLog.Info("[INVALID EMOTICON! IT WILL NOT SAVED TO DB]iconDownloadUrl={0}, downloadUrl={1},packageSize={2},Time={3}",
                                iconDownloadUrl, downloadUrl, packageSize, responseItem.UpdateTime);
                        }
                        else
                        {
                            // The sequence continues after the stored entries and the ones already
                            // added in this call. With 5 stored and 2 already added, the next
                            // valid item gets 5 + 2 + 1 = 8. Invalid items never reach list.Add,
                            // so they do not consume a number. The hash starts empty, so if the
                            // stored record keeps that empty hash, a later call that is not forced
                            // selects this emoticon again.
                            EmoticonInfoPersistanceEntry emoticonEntry = new EmoticonInfoPersistanceEntry(
                                    responseItem.EmoticonId,
                                    responseItem.Name,
                                    responseItem.EnName,
                                    responseItem.Description,
                                    responseItem.EnDescription,
                                    responseItem.UpdateTime,
                                    iconDownloadUrl,
                                    packageSize,
                                    hashFileDownloadUrl,
                                    downloadUrl,
                                    sequence,
                                    false,          // 로컬에 저장된 이모티콘이 아니다.
                                    string.Empty    // Emoticon 해쉬 데이터는 이모티콘을 다운로드하여 만든다.
                                    );

                            list.Add(emoticonEntry);
                        }
                    }
                }
            }

            // Passes the list to subscribers. The list may be empty when the response was null,
            // every item was already downloaded, or every item was invalid.
            DelegateExpansion.CrossInvoke(this.getEmoticonListDoneHandler, this, new GetEmoticonListDoneEventHandlerArgs(list));
        }

        #endregion

        #region DownloadEmoticon 이벤트 함수

        /// <summary>
        /// downloadEmoticonDone 이벤트
        /// </summary>
        private event EmoticonFileDownloadDoneEventHandler EmoticonFileDownloadDone2
        {
            // Adds a handler to emoticonFileDownloadDoneHandler. The compare-and-swap retry keeps
            // concurrent subscriptions from overwriting each other.
            add
            {
                EmoticonFileDownloadDoneEventHandler eventHandler = this.emoticonFileDownloadDoneHandler;
                EmoticonFileDownloadDoneEventHandler comparand;

                do
                {
                    comparand = eventHandler;
                    EmoticonFileDownloadDoneEventHandler newEventHandler = comparand;
                    newEventHandler += value;
                    eventHandler = System.Threading.Interlocked
                        .CompareExchange(ref this.emoticonFileDownloadDoneHandler, newEventHandler, comparand);
                }
                while (!ReferenceEquals(eventHandler, comparand));
            }
            // Removes a handler with the same snapshot, build and exchange loop.
            remove
            {
                EmoticonFileDownloadDoneEventHandler eventHandler = this.emoticonFileDownloadDoneHandler;
                EmoticonFileDownloadDoneEventHandler comparand;

                do
                {
                    comparand = eventHandler;
                    EmoticonFileDownloadDoneEventHandler newEventHandler = comparand;
                    newEventHandler -= value;
                    eventHandler = System.Threading.Interlocked
                        .CompareExchange(ref this.emoticonFileDownloadDoneHandler, newEventHandler, comparand);
                }
                while (!ReferenceEquals(eventHandler, comparand));
            }
        }

        /// <summary>
        /// emoticonFileDownloadDoneEvent가 있으면 호출하는 메서드
        /// </summary>
        /// <param name="emoticonID">이모티콘 파일 다운로드 완료된 ID</param>
        internal void RaiseEmoticonFileDownloadDone(long emoticonID)
        {
            // Announces that the files for one emoticon ID have finished downloading. Only the ID
            // is carried.
            DelegateExpansion.CrossInvoke(this.emoticonFileDownloadDoneHandler, this, new EmoticonFileDownloadDoneEventHandlerArgs(emoticonID));
        }

        #endregion

        #region DownloadEmoticonPreviewImage 이벤트 함수

        /// <summary>
        /// downloadEmoticonPreviewImageDone 이벤트
        /// </summary>
        private event EmoticonPreviewImageDownloadDoneEventHandler EmoticonPreviewImageDownloadDone2
        {
            // Adds a handler to emoticonPreviewImageDownloadDoneHandler with the lock-free retry
            // loop used by every event in this class.
            add
            {
                EmoticonPreviewImageDownloadDoneEventHandler eventHandler = this.emoticonPreviewImageDownloadDoneHandler;
                EmoticonPreviewImageDownloadDoneEventHandler comparand;

                do
                {
                    comparand = eventHandler;
                    EmoticonPreviewImageDownloadDoneEventHandler newEventHandler = comparand;
                    newEventHandler += value;
                    eventHandler = System.Threading.Interlocked
                        .CompareExchange(ref this.emoticonPreviewImageDownloadDoneHandler, newEventHandler, comparand);
                }
                while (!ReferenceEquals(eventHandler, comparand));
            }
            // Removes a handler and loops only while another thread has changed the field since
            // the snapshot.
            remove
            {
                EmoticonPreviewImageDownloadDoneEventHandler eventHandler = this.emoticonPreviewImageDownloadDoneHandler;
                EmoticonPreviewImageDownloadDoneEventHandler comparand;

                do
                {
                    comparand = eventHandler;
                    EmoticonPreviewImageDownloadDoneEventHandler newEventHandler = comparand;
                    newEventHandler -= value;
                    eventHandler = System.Threading.Interlocked
                        .CompareExchange(ref this.emoticonPreviewImageDownloadDoneHandler, newEventHandler, comparand);
                }
                while (!ReferenceEquals(eventHandler, comparand));
            }
        }

        /// <summary>
        /// 응답을 수신했을 때 호출되며 다음의 이벤트를 처리함.
        /// - emoticonPreviewImageDownloadDoneEvent
        /// </summary>
        /// <param name="image">이모티콘 미리보기 이미지</param>
        internal void RaiseEmoticonPreviewImageDownloadDone(Image image)
        {
            // Passes the downloaded preview Image object to subscribers inside the args without
            // inspecting it.
            DelegateExpansion.CrossInvoke(this.emoticonPreviewImageDownloadDoneHandler, this, new EmoticonPreviewImageDownloadDoneEventHandlerArgs(image));
        }

        #endregion

        #region DeleteEmoticon 이벤트 함수

        /// <summary>
        /// deleteEmmoticonDone 이벤트
        /// </summary>
        private event DeleteEmoticonDoneEventHandler DeleteEmoticonDone2
        {
            // Adds a handler to deleteEmoticonDoneHandler. A lost compare-and-swap race makes the
            // loop rebuild the chain from the newer value.
            add
            {
                DeleteEmoticonDoneEventHandler eventHandler = this.deleteEmoticonDoneHandler;
                DeleteEmoticonDoneEventHandler comparand;

                do
                {
                    comparand = eventHandler;
                    DeleteEmoticonDoneEventHandler newEventHandler = comparand;
                    newEventHandler += value;
                    eventHandler = System.Threading.Interlocked
                        .CompareExchange(ref this.deleteEmoticonDoneHandler, newEventHandler, comparand);
                }
                while (!ReferenceEquals(eventHandler, comparand));
            }
            // Removes a handler. Once the exchange succeeds, the field holds the chain without
            // value, or null if value was the only handler.
            remove
            {
                DeleteEmoticonDoneEventHandler eventHandler = this.deleteEmoticonDoneHandler;
                DeleteEmoticonDoneEventHandler comparand;

                do
                {
                    comparand = eventHandler;
                    DeleteEmoticonDoneEventHandler newEventHandler = comparand;
                    newEventHandler -= value;
                    eventHandler = System.Threading.Interlocked
                        .CompareExchange(ref this.deleteEmoticonDoneHandler, newEventHandler, comparand);
                }
                while (!ReferenceEquals(eventHandler, comparand));
            }
        }

        /// <summary>
        /// 응답을 수신했을 때 호출되며 다음의 이벤트를 처리함.
        /// - deleteEmoticonDoneEvent
        /// </summary>
        /// <param name="emoticonID">로컬DB 에서 삭제된 이모티콘 ID</param>
        internal void RaiseDeleteEmoticonDone(long emoticonID)
        {
            // Reports which emoticon ID was deleted, so subscribers can update any lists that
            // still show it.
            DelegateExpansion.CrossInvoke(this.deleteEmoticonDoneHandler, this, new DeleteEmoticonDoneEventHandlerArgs(emoticonID));
        }

        #endregion

        #endregion

        #region 스케쥴

        #region GetScheduleList 이벤트 함수

        /// <summary>
        /// getScheduleListDoneEvend 이벤트
        /// </summary>
        private event GetScheduleListDoneEventHandler GetScheduleListDone2
        {
            // Adds a handler to getScheduleListDoneHandler with the compare-and-swap loop, so
            // concurrent subscriptions are all kept.
            add
            {
                GetScheduleListDoneEventHandler eventHandler = this.getScheduleListDoneHandler;
                GetScheduleListDoneEventHandler comparand;

                do
                {
                    comparand = eventHandler;
                    GetScheduleListDoneEventHandler newEventHandler = comparand;
                    newEventHandler += value;
                    eventHandler = System.Threading.Interlocked
                        .CompareExchange(ref this.getScheduleListDoneHandler, newEventHandler, comparand);
                }
                while (!ReferenceEquals(eventHandler, comparand));
            }
            // Removes a handler with the same retry pattern. A handler that is not present leaves
            // the chain as it was.
            remove
            {
                GetScheduleListDoneEventHandler eventHandler = this.getScheduleListDoneHandler;
                GetScheduleListDoneEventHandler comparand;

                do
                {
                    comparand = eventHandler;
                    GetScheduleListDoneEventHandler newEventHandler = comparand;
                    newEventHandler -= value;
                    eventHandler = System.Threading.Interlocked
                        .CompareExchange(ref this.getScheduleListDoneHandler, newEventHandler, comparand);
                }
                while (!ReferenceEquals(eventHandler, comparand));
            }
        }

        /// <summary>
        /// GetGetScheduleListDoneEventHandler 발생하면 호출
        /// 발생한 이벤트를 위임
        /// </summary>
        /// <param name="response">스케쥴 목록</param>
        /// <param name="accessToken">액세스 토큰</param>
        internal void RaiseGetScheduleListDone(GetScheduleListResponseEntry response, string accessToken)
        {
            // Forwards the schedule list response and its access token to subscribers unchanged.
            // No null check or logging happens here.
            DelegateExpansion.CrossInvoke(this.getScheduleListDoneHandler, this, new GetScheduleListDoneEventHandlerArgs(response, accessToken));
        }

        #endregion

        #region ReadPoll 이벤트 함수

        /// <summary>
        /// readPoolDone 이벤트
        /// </summary>
        private event ReadPollDoneEventHandler ReadPollDone2
        {
            // Adds a handler to readPollDoneHandler and repeats until the swap lands on an
            // unchanged field.
            add
            {
                ReadPollDoneEventHandler eventHandler = this.readPollDoneHandler;
                ReadPollDoneEventHandler comparand;

                do
                {
                    comparand = eventHandler;
                    ReadPollDoneEventHandler newEventHandler = comparand;
                    newEventHandler += value;
                    eventHandler = System.Threading.Interlocked
                        .CompareExchange(ref this.readPollDoneHandler, newEventHandler, comparand);
                }
                while (!ReferenceEquals(eventHandler, comparand));
            }
            // Removes a handler. Each retry starts from the chain that CompareExchange found in
            // the field.
            remove
            {
                ReadPollDoneEventHandler eventHandler = this.readPollDoneHandler;
                ReadPollDoneEventHandler comparand;

                do
                {
                    comparand = eventHandler;
                    ReadPollDoneEventHandler newEventHandler = comparand;
                    newEventHandler -= value;
                    eventHandler = System.Threading.Interlocked
                        .CompareExchange(ref this.readPollDoneHandler, newEventHandler, comparand);
                }
                while (!ReferenceEquals(eventHandler, comparand));
            }
        }

        /// <summary>
        /// readPollDoneEvent가 있으면 호출하는 메서드
        /// </summary>
        /// <param name="accessToken">액세스 토큰</param>
        /// <param name="pollId">설문ID</param>
        /// <param name="response">응답전문</param>
        /// <param name="success">설문정보를 성공적으로 가지고 왔으면 true, 그 외는 false</param>
        /// <param name="notifyError">에러 발생시 사용자에게 에러 메시지 노출 여부를 결정</param>
        internal void RaiseReadPollDone(string accessToken, string pollId, ReadPollResponseEntry response, bool success, bool notifyError = true)
        {
            // notifyError defaults to true, so callers that omit it ask subscribers to show errors
            // to the user. It is passed along with the success flag and the response in one args
            // object.
            DelegateExpansion.CrossInvoke(readPollDoneHandler, this, new ReadPollDoneEventHandlerArgs(accessToken, pollId, response, success, notifyError));
        }

        #endregion

        #region ReadPollList 이벤트 함수

        /// <summary>
        /// readPollListDoneEvent 이벤트
        /// </summary>
        private event ReadPollListDoneEventHandler ReadPollListDone2
        {
            // Adds a handler to readPollListDoneHandler with the lock-free subscription loop
            // shared by all events here.
            add
            {
                ReadPollListDoneEventHandler eventHandler = this.readPollListDoneHandler;
                ReadPollListDoneEventHandler comparand;

                do
                {
                    comparand = eventHandler;
                    ReadPollListDoneEventHandler newEventHandler = comparand;
                    newEventHandler += value;
                    eventHandler = System.Threading.Interlocked
                        .CompareExchange(ref this.readPollListDoneHandler, newEventHandler, comparand);
                }
                while (!ReferenceEquals(eventHandler, comparand));
            }
            // Removes a handler. The retry makes an unsubscribe that races with another change
            // still apply to the latest chain.
            remove
            {
                ReadPollListDoneEventHandler eventHandler = this.readPollListDoneHandler;
                ReadPollListDoneEventHandler comparand;

                do
                {
                    comparand = eventHandler;
                    ReadPollListDoneEventHandler newEventHandler = comparand;
                    newEventHandler -= value;
                    eventHandler = System.Threading.Interlocked
                        .CompareExchange(ref this.readPollListDoneHandler, newEventHandler, comparand);
                }
                while (!ReferenceEquals(eventHandler, comparand));
            }
        }

        /// <summary>
        /// readPollListDoneEvent가 있으면 호출하는 메서드
        /// </summary>
        /// <param name="threadId">설문 개설 thread id</param>
        /// <param name="pollItemList">설문 목록</param>
        internal void RaiseReadPollListDone(string threadId, List<Poll> pollItemList)
        {
            // Delivers the polls for one thread ID to subscribers. The list reference is passed
            // unchanged.
            DelegateExpansion.CrossInvoke(readPollListDoneHandler, this, new ReadPollListDoneEventHandlerArgs(threadId, pollItemList));
        }

        #endregion

        #endregion
    }
}

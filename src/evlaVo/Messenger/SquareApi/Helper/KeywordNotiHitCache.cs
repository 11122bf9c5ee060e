using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using evlaVo.Messenger.Utility.Log;
using Presence2;

namespace evlaVo.Messenger.SquareApi.Helper
{
    public static class KeywordNotiHitCache
    {
        private static readonly ConcurrentDictionary<long, ConcurrentDictionary<long, long>> cache = new ConcurrentDictionary<long, ConcurrentDictionary<long, long>>();

        public static bool Enability = false;

        /// <summary>
        /// 키워드 알림 히트 정보 캐싱
        /// </summary>
        /// <param name="chatroomId">채팅방 Id</param>
        /// <param name="messageId">메시지 ID</param>
        public static void Add(long chatroomId, long messageId)
        {
            if (Enability == false)
                return;

            try
            {
                ConcurrentDictionary<long, long> items = _getMessages(chatroomId);
                long newRevision = KeywordNotiChangeHistory.CurrentRevision;
                
                if (items == null)
                {
                    items = new ConcurrentDictionary<long, long>();
                    items.AddOrUpdate(messageId, newRevision, (key, value) => newRevision);
                    cache.AddOrUpdate(chatroomId, items, (key, value) => items);
                }
                else
                {
                    long ret = items.AddOrUpdate(messageId, newRevision, (key, value) => newRevision);
                }
                
                AppLog.Debug(StringResources.ReadPrefixedString(15993), messageId);
            }
            catch (Exception e)
            {
                AppLog.Warn(e.ToString());
            }
        }

        /// <summary>
        /// 캐시된 키워드 알림 히트 메시지 여부
        /// </summary>
        /// <param name="chatroomId">채팅방 Id</param>
        /// <param name="messageId">메시지 ID</param>
        public static bool ContainMsg(long chatroomId, long messageId)
        {
            try
            {
                ConcurrentDictionary<long, long> items = _getMessages(chatroomId);
                if (items != null)
                {
                    long revision;
                    if (items.TryGetValue(messageId, out revision))
                    {
                        //Revision 이 0보다 크면 유효 데이터
                        if (revision > 0)
                            return true;
                    }
                }

                return false;
            }
            catch (Exception e)
            {
                AppLog.Warn(e.ToString());
                return false;
            }
        }

        /// <summary>
        /// 캐시된 키워드 안림 히트 키워드 목록 조회
        /// </summary>
        /// <param name="chatroomId">채팅방 Id</param>
        /// <param name="messageId">메시지 ID</param>
        public static List<string> GetKeywords(long chatroomId, long messageId)
        {
            try
            {
                ConcurrentDictionary<long, long> items = _getMessages(chatroomId);
                if (items != null)
                {
                    long revision;
                    if (items.TryGetValue(messageId, out revision))
                    {
                        //Revision 이 0보다 크면 유효 데이터
                        if (revision > 0)
                        {
                            return KeywordNotiChangeHistory.Get(revision);
                        }
                    }
                }

                return new List<string>();
            }
            catch (Exception e)
            {
                AppLog.Warn(e.ToString());
                return new List<string>();
            }
        }

        /// <summary>
        /// chatroomId에 해당하는 메시지 아이템을 조회한다.
        /// </summary>
        private static ConcurrentDictionary<long, long> _getMessages(long chatroomId)
        {
            try
            {
                ConcurrentDictionary<long, long> items;
                if (cache.TryGetValue(chatroomId, out items))
                {
                    return items;
                }
                return null;
            }
            catch (Exception e)
            {
                AppLog.Warn(e.ToString());
                return null;
            }
        }


        /// <summary>
        /// chatroomId에 해당하는 캐시 아이템을 제거한다.
        /// </summary>
        public static void Remove(long chatroomId)
        {
            try
            {
                ConcurrentDictionary<long, long> items;
                bool ret = cache.TryRemove(chatroomId, out items);

                if (items != null)
                    items.Clear();
            }
            catch (Exception e)
            {
                AppLog.Warn(e.ToString());
            }
        }

        /// <summary>
        /// 모든 캐시 아이템을 제거한다.
        /// </summary>
        public static void ClearAll()
        {
            foreach (ConcurrentDictionary<long, long> items in cache.Values)
            {
                items.Clear();
            }
            cache.Clear();
        }

    }
}

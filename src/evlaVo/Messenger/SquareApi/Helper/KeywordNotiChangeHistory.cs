using System.Collections.Concurrent;
using System.Collections.Generic;
using evlaVo.Messenger.Utility.Log;

namespace evlaVo.Messenger.SquareApi.Helper
{
    public class KeywordNotiChangeHistory
    {
        private static object lockObject = new object();

        private static long currentRevision = 0;

        /// <summary>
        /// 현재 Revision
        /// </summary>
        public static long CurrentRevision
        {
            get
            {
                return currentRevision;
            }
        }

        private static readonly ConcurrentDictionary<long, List<string>> catalog = new ConcurrentDictionary<long, List<string>>();

        /// <summary>
        /// 키워드 추가
        /// </summary>
        /// <param name="keywords">키워드</param>
        public static void Add(List<string> keywords)
        {
            lock (lockObject)
            {
                if (keywords == null)
                    keywords = new List<string>();

                //Revision은 계속 증가
                if (currentRevision == long.MaxValue) currentRevision = 0;
                currentRevision++;

                try
                {
                    catalog.AddOrUpdate(currentRevision, keywords, (key, value) => keywords);
                }
                catch (System.Exception e)
                {
                    AppLog.Warn(e.ToString());
                }
            }

        }

        public static List<string> Get(long revision)
        {
            try
            {
                List<string> keywords;
                if (catalog.TryGetValue(revision, out keywords))
                {
                    return keywords;
                }
                return null;
            }
            catch (System.Exception e)
            {
                AppLog.Warn(e.ToString());
                return null;
            }
        }
    }
}

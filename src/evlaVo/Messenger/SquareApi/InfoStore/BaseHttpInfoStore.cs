using httpRes = evlaVo.Messenger.SquareApi.HttpResponseEntry;

namespace evlaVo.Messenger.SquareApi.InfoStore
{ 
    // Http의 Reponse결과값을 저장하기 위한 기본 클래스. 사용을 위해서는 Save()를 구현해야함
    public abstract class BaseHttpInfoStore<TResponseEntry>
    where TResponseEntry : httpRes.BaseJsonEntry
    {
        /// <summary>
        /// Called with a parsed response entry; each store decides what to keep from it.
        /// </summary>
        internal abstract void Save(TResponseEntry resultEntry);
    }
}

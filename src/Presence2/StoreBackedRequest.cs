/*
 * Serves as a base for requests whose reply only needs saving. OnResult creates a new TStore,
 * passes the response to its Save and reports success whatever was saved.
 */
using evlaVo.Messenger.SquareApi.HttpResponseEntry;
using evlaVo.Messenger.SquareApi.InfoStore;


namespace Presence2
{
  internal abstract class StoreBackedRequest<TRequest, TResponse, TStore> : ApiRequestBase<TRequest, TResponse>
    where TRequest : ApiRequest
    where TResponse : BaseJsonEntry, new()
    where TStore : BaseHttpInfoStore<TResponse>, new()
  {
    protected override bool OnResult(TResponse result)
    {
      // A new store instance is created for every reply, so no store object is shared between
      // calls.
      TStore store = new TStore();
      store.Save(result);
      return true;
    }
  }
}

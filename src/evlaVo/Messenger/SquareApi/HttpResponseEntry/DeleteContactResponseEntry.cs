/*
 * Declares a data-contract response entry with no members of its own.
 */
namespace evlaVo.Messenger.SquareApi.HttpResponseEntry
{
    using Newtonsoft.Json;
    using System.Runtime.Serialization;

    [DataContract]
    internal class DeleteContactResponseEntry : BaseJsonEntry
    {

    }
}

// Marker of a frame that starts an exchange: a request the client sends, or a push the server sends.
namespace Presence2
{
    internal interface IRequest : IStreamSerializable
    {
    }
}

/*
 * Declares a two-way serializer that works on untyped object values in both directions.
 */
namespace evlaVo.Messenger.SquareApi.Persistance.Serializer
{
    public interface IPersistanceSerializer
    {
        object Serialize(object item);
        object Deserialize(object value);
    }
}

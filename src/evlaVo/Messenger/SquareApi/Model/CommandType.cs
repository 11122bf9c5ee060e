/*
 * Lists command types; each member carries an EnumJsonValue attribute holding its string code.
 */
namespace evlaVo.Messenger.SquareApi.Model
{
    public enum CommandType
    {
        [EnumJsonValue("SNDCL")]
        SendClient,
    }
}

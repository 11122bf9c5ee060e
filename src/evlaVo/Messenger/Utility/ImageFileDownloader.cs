namespace evlaVo.Messenger.Utility
{
    // Marks image downloads among the HTTP requests: their body is an image, so the request
    // base does not read it as a JSON result.
    internal sealed class ImageFileDownloader
    {
    }
}

/*
 * Holds a clipboard format name for client requests and a stream buffer size of 10240 bytes.
 */
namespace Braranex.Aves.RemoteTasks.SharedConstants
{
    public static class Generic
    {
        public const string CLIPBOARD_CLIENT_REQUEST_FORMAT = "ART.RQ";
    }

    public static class StreamingTransfer
    {
        public const int STREAM_BUFFER_SIZE = 10240; // 1024 * 10
    }
}

using System;
using System.IO;

namespace Braranex.SDK.CommonsUtils
{
    /// <summary>
    /// Provide utility functions
    /// </summary>
    static public class StreamsUtils
    {
        /// <summary>
        /// Copy the content in the sourece stream into destination stream
        /// </summary>
        /// <param name="sourceStream"></param>
        /// <param name="destinationStream"></param>
        /// <param name="bufferSize"></param>
        static public void CopyStream(Stream sourceStream, Stream destinationStream, Int32 bufferSize)
        {
            if (sourceStream == null || destinationStream == null)
                throw new ArgumentException("Source and destination stream cannot be null");

            if (bufferSize <= 0)
                throw new ArgumentException("The buffer size must be greater then 0");

            Byte[] buffer = new Byte[bufferSize];

            Int32 byteReads = 0;
            using (sourceStream)
            using (destinationStream)
                while ((byteReads = sourceStream.Read(buffer, 0, bufferSize)) > 0)
                    destinationStream.Write(buffer, 0, byteReads);
        }
    }
}

// Stand-in for the ART server (Aves Remote Tasks), which is not in this tree: the real one commands other machines.
// Usage: ArtServer.exe <port> <username> <password>: the services listen on port to port+3 (internal, internal streaming,
// external, external streaming); the credentials are the ones AcquireAuthenticationToken accepts.
using System;
using System.Threading;

namespace Braranex.Stubs.ArtServer
{
    static class Program
    {
        static int Main(string[] args)
        {
            if (args.Length < 3)
            {
                Console.Error.WriteLine("Usage: ArtServer.exe <port> <username> <password>");
                return 1;
            }
            int port = int.Parse(args[0]);
            ArtServer server = new ArtServer(args[1], args[2], port, port + 1, port + 2, port + 3);
            Console.WriteLine("ART stand-in listening: {0} {1} {2} {3}", server.InternalServiceUri, server.InternalStreamingServiceUri,
                server.ExternalServiceUri, server.ExternalStreamingServiceUri);
            Thread.Sleep(Timeout.Infinite);
            return 0;
        }
    }
}

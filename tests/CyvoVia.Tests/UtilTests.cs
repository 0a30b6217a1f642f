/*
 * Checks that the socket receive loop fails instead of waiting forever when the peer sends fewer
 * bytes than requested. A loopback listener on a system-chosen port accepts the client. The peer
 * sends 2 of the 4 bytes asked for, then shuts down. The receive runs on a task bounded by a 5
 * second wait.
 */
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using Utils;
using Xunit;

namespace CyvoVia.Tests
{
    public class UtilTests
    {
        [Fact]
        public void SocketReceiveLoopThrowsWhenThePeerClosesBeforeAllBytesArrive()
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            using (TcpClient client = new TcpClient())
            {
                client.Connect(IPAddress.Loopback, ((IPEndPoint)listener.LocalEndpoint).Port);
                using (Socket peer = listener.AcceptSocket())
                {
                    peer.Send(new byte[] { 1, 2 });
                    peer.Shutdown(SocketShutdown.Both);
                }
                Task<byte[]> r = Task.Run(() => Util.getInstance().socket_receiveLoop(client.Client, 4));
                // WaitAny returns -1 on timeout, so 0 means the receive ended within 5 seconds.
                Assert.Equal(0, Task.WaitAny(new Task[] { r }, 5000));
                Assert.IsType<SocketException>(r.Exception.InnerException);
            }
            listener.Stop();
        }
    }
}

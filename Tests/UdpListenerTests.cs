/*
 * Exercises UdpListener over loopback with two listeners, one acting as server and one as client.
 * Each is bound to port 0 so the operating system picks a free port. The tests learn of handled
 * messages only through ManualResetEvents, waited on with a five-second bound. The finally blocks
 * close both listeners so the sockets are released even when an assertion fails.
 */
using System;
using System.Net;
using System.Threading;
using LanteMex.Network;
using NUnit.Framework;

namespace Tests
{
    public class UdpListenerTests
    {
        static int PortOf(UdpListener listener)
        {
            // The listener was bound to port 0, so the real port is read back from its socket's
            // local endpoint.
            return ((IPEndPoint)listener.Client.Client.LocalEndPoint).Port;
        }

        [Test]
        public void SendAndReplyOnLoopback()
        {
            string answer = null;
            ManualResetEvent answered = new ManualResetEvent(false);
            // Reply answers whoever sent the message being handled, here the client.
            UdpListener server = new UdpListener(0, (listener, message) => listener.Reply("pong " + message));
            UdpListener client = new UdpListener(0, (listener, message) => { answer = message; answered.Set(); });
            try
            {
                client.Send("ping", "127.0.0.1", PortOf(server));
                Assert.IsTrue(answered.WaitOne(5000));
                Assert.AreEqual("pong ping", answer);
            }
            finally
            {
                server.Close();
                client.Close();
            }
        }

        [Test]
        public void AFailingHandlerDoesNotStopTheListener()
        {
            int calls = 0;
            ManualResetEvent second = new ManualResetEvent(false);
            UdpListener server = new UdpListener(0, (listener, message) =>
            {
                // Interlocked keeps the count right if the handler runs off the test thread, and
                // only the first call throws.
                if (Interlocked.Increment(ref calls) == 1)
                    throw new InvalidOperationException(message);
                second.Set();
            });
            UdpListener client = new UdpListener(0, (listener, message) => { });
            try
            {
                client.Send("one", "127.0.0.1", PortOf(server));
                // The pause lets the first, throwing message be handled before the second is sent.
                Thread.Sleep(200);
                client.Send("two", "127.0.0.1", PortOf(server));
                // Seeing the second message proves the exception did not stop the listener.
                Assert.IsTrue(second.WaitOne(5000));
            }
            finally
            {
                server.Close();
                client.Close();
            }
        }
    }
}

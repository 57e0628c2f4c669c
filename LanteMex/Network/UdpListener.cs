/*
 * Wraps a UDP socket that listens on one port and passes each datagram, decoded as UTF-8 text, to
 * a handler delegate. The constructor binds and starts an asynchronous receive loop, and each
 * callback handles one message and then re-arms the next receive until Close clears the flag. The
 * sender of the latest message is kept, so Reply can answer it.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Text;

namespace LanteMex.Network
{
    public class UdpListener
    {
        public const int TORMERENPort = 4321;
        public const int GamePort = 8417;
        public const int UnityPort = 12513;

        public IPEndPoint EndPoint;
        public UdpClient Client;
        public UdpMessageHandler Handler;

        private bool m_listening;

        public UdpListener(int port, UdpMessageHandler handler)
        {
            EndPoint = new IPEndPoint(IPAddress.Any, port);
            Client = new UdpClient();
            // This must be set before Bind so that other sockets can share the same port.
            Client.ExclusiveAddressUse = false;
            Client.Client.Bind(EndPoint);
            Handler = handler;

            m_listening = true;
            Client.BeginReceive(ReceiveCallback, this);
        }

        public void Close()
        {
            m_listening = false;
            Client.Close();
        }

        static void ReceiveCallback(IAsyncResult ar)
        {
            var listener = (UdpListener)ar.AsyncState;

            // Close clears this flag before closing the socket, so a callback that completes
            // afterwards exits without re-arming the receive.
            if (!listener.m_listening)
                return;

            // Stop receiving if client closed
            try
            {
                // EndReceive overwrites EndPoint with the sender's address, so after the first
                // message it no longer holds the bound endpoint, and Reply relies on this.
                var bytes = listener.Client.EndReceive(ar, ref listener.EndPoint);
                string s = Encoding.UTF8.GetString(bytes);
                listener.Handler(listener, s);
            }
            catch
            {
                // Client closed
            }

            try
            {
                // Errors in handling a message are swallowed above, so the loop keeps receiving
                // after one bad message.
                listener.Client.BeginReceive(ReceiveCallback, listener);
            }
            catch
            {
                // Client closed
            }
        }

        public void Send(string msg, string address, int port)
        {
            var bytes = Encoding.UTF8.GetBytes(msg);
            Client.Send(bytes, bytes.Length, address, port);
        }

        public void Reply(string msg)
        {
            var bytes = Encoding.UTF8.GetBytes(msg);
            Client.Send(bytes, bytes.Length, EndPoint);
        }

        public delegate void UdpMessageHandler(UdpListener listener, string message);
    }
}

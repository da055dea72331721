using System;
using System.Collections;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;

namespace myLibrary.yProtocol
{
    /// <summary>
    /// Modbus TCP slave: listens on a port and serves up to listen_max clients at once; each frame
    /// is led by the 7-byte MBAP header (transaction id, protocol id, length, unit id).
    /// </summary>
    public class Modbus_TCP : Modbus, Interface_modbus
    {
        private class client_class
        {
            public Socket fd;
            public string name;
            public List<byte> buf = new List<byte>();
            /// <summary>
            /// The requests not answered yet, oldest first; each is led by its MBAP header.
            /// </summary>
            public Queue<byte[]> mbap = new Queue<byte[]>();
        }

        public int listen_max { get; set; }
        public event EventHandler myLibModbusNoticeEvent;

        private IPAddress listen_ip;
        private int listen_port;
        private bool nagle_disable;
        private Socket listener;
        private List<client_class> clients = new List<client_class>();
        private int next_client;
        private object locker = new object();
        /// <summary>
        /// Notices gathered under the lock and told after it is released, so that a handler that
        /// waits on another thread never holds the lock.
        /// </summary>
        private List<string> notices = new List<string>();

        /// <summary>
        /// mode 1 is the slave side, the one this library has; an empty ip_addr listens on every
        /// local address.
        /// </summary>
        public Modbus_TCP(int mode, string ip_addr, string port, myLibModbusLogCallback log_callback)
            : base(log_callback)
        {
            listen_ip = (ip_addr == "") ? IPAddress.Any : IPAddress.Parse(ip_addr);
            listen_port = Int32.Parse(port);
        }

        public void init(bool nagle_disable)
        {
            lock (locker)
            {
                this.nagle_disable = nagle_disable;
                Socket fd = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
                try
                {
                    fd.Bind(new IPEndPoint(listen_ip, listen_port));
                    fd.Listen(listen_max);
                }
                catch
                {
                    fd.Close();
                    throw;
                }
                listener = fd;
                notice("Listening on port " + listen_port);
            }
            tell_notices();
        }

        public int recv(ref ArrayList adu_list)
        {
            int qty;
            lock (locker)
            {
                qty = recv_clients(adu_list);
            }
            tell_notices();
            return qty;
        }

        private int recv_clients(ArrayList adu_list)
        {
            adu_list.Clear();
            if (listener == null)
                return -1;
            try
            {
                while (listener.Poll(0, SelectMode.SelectRead))
                    accept_client();
            }
            catch (Exception ex)
            {
                notice("Listen failed:" + ex.Message);
                return -1;
            }

            // Clients take turns, so one that keeps sending cannot starve the others.
            List<client_class> gone = new List<client_class>();
            for (int n = 0; (n < clients.Count) && (adu_list.Count == 0); n++)
            {
                client_class client = clients[(next_client + n) % clients.Count];
                if (!read_client(client, adu_list))
                {
                    gone.Add(client);
                }
                else if (adu_list.Count > 0)
                {
                    fd_recv = client.fd;
                    next_client += n + 1;
                }
            }
            foreach (client_class client in gone)
            {
                clients.Remove(client);
                client.fd.Close();
                notice("Disconnected " + client.name);
            }
            return adu_list.Count;
        }

        private void accept_client()
        {
            Socket fd = listener.Accept();
            string name = fd.RemoteEndPoint.ToString();
            if (clients.Count >= listen_max)
            {
                fd.Close();
                notice("Refused " + name + ": " + listen_max + " connections already");
                return;
            }
            fd.NoDelay = nagle_disable;
            client_class client = new client_class();
            client.fd = fd;
            client.name = name;
            clients.Add(client);
            notice("Connected from " + name);
        }

        /// <summary>
        /// Reads what the client has sent and adds its complete frames to adu_list; false when the
        /// client has gone or broke the framing.
        /// </summary>
        private bool read_client(client_class client, ArrayList adu_list)
        {
            try
            {
                int qty = client.fd.Available;
                if (qty == 0)
                    return !client.fd.Poll(0, SelectMode.SelectRead);
                byte[] data = new byte[qty];
                qty = client.fd.Receive(data);
                for (int i = 0; i < qty; i++)
                    client.buf.Add(data[i]);
            }
            catch (Exception)
            {
                return false;
            }

            while (client.buf.Count >= 7)
            {
                int len = (client.buf[4] << 8) | client.buf[5];
                if (len < 2)
                    return false;
                if (client.buf.Count < 6 + len)
                    break;
                byte[] frame = client.buf.GetRange(0, 6 + len).ToArray();
                client.buf.RemoveRange(0, 6 + len);
                log_frame("recv:", frame, frame.Length);
                client.mbap.Enqueue(frame);
                adu_list.Add(new adu_class(frame[6], frame, 7, len - 1));
            }
            return true;
        }

        /// <summary>
        /// Writes the reply to fd_send under the header of the oldest request of that client for
        /// this slave; requests that got no reply (an address outside the range) are passed over.
        /// A client that has gone is a notice, not a failure.
        /// </summary>
        public int send(byte slave, byte[] data, int len)
        {
            int qty;
            lock (locker)
            {
                qty = send_client(slave, data, len);
            }
            tell_notices();
            return qty;
        }

        private int send_client(byte slave, byte[] data, int len)
        {
            client_class client = clients.Find(c => c.fd == fd_send);
            if (client == null)
            {
                notice("Reply to slave " + slave.ToString("X2") + " dropped: client gone");
                return 0;
            }
            byte[] frame = new byte[7 + len];
            while (client.mbap.Count > 0)
            {
                byte[] request = client.mbap.Dequeue();
                if (request[6] == slave)
                {
                    frame[0] = request[0];
                    frame[1] = request[1];
                    break;
                }
            }
            frame[4] = (byte)((len + 1) >> 8);
            frame[5] = (byte)(len + 1);
            frame[6] = slave;
            Array.Copy(data, 0, frame, 7, len);
            try
            {
                client.fd.Send(frame);
            }
            catch (Exception ex)
            {
                notice("Send to " + client.name + " failed:" + ex.Message);
                return 0;
            }
            log_frame("send:", frame, frame.Length);
            return len;
        }

        public void stop()
        {
            lock (locker)
            {
                foreach (client_class client in clients)
                    client.fd.Close();
                clients.Clear();
                if (listener != null)
                {
                    listener.Close();
                    listener = null;
                    notice("Stop listening on port " + listen_port);
                }
            }
            tell_notices();
        }

        private void notice(string msg)
        {
            notices.Add(msg);
        }

        private void tell_notices()
        {
            string[] msgs;
            lock (locker)
            {
                msgs = notices.ToArray();
                notices.Clear();
            }
            foreach (string msg in msgs)
            {
                if (myLibModbusNoticeEvent != null)
                    myLibModbusNoticeEvent(this, new myLibModbusNoticeEventArgs(msg));
            }
        }
    }
}

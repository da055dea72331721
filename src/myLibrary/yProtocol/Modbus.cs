using System;
using System.Collections;
using System.Net.Sockets;

namespace myLibrary.yProtocol
{
    /// <summary>
    /// Gets each frame received, sent or dropped, as hex text.
    /// </summary>
    public delegate void myLibModbusLogCallback(string msg);

    public class myLibModbusNoticeEventArgs : EventArgs
    {
        public string mesg_str { get; private set; }
        public myLibModbusNoticeEventArgs(string mesg_str)
        {
            this.mesg_str = mesg_str;
        }
    }

    /// <summary>
    /// The slave side of one Modbus transport: init opens it, recv hands over the requests that
    /// have arrived, send writes a reply, stop closes it.
    /// </summary>
    public interface Interface_modbus
    {
        /// <summary>
        /// The client socket that the last recv read from (Modbus TCP only).
        /// </summary>
        Socket fd_recv { get; set; }
        /// <summary>
        /// The client socket that the next send writes to (Modbus TCP only).
        /// </summary>
        Socket fd_send { get; set; }
        void init(bool nagle_disable);
        /// <summary>
        /// Fills adu_list with the requests that have arrived and returns their count; 0 when
        /// none came, -1 when nothing can be received any more.
        /// </summary>
        int recv(ref ArrayList adu_list);
        int send(byte slave, byte[] data, int len);
        void stop();
    }

    public class Modbus
    {
        /// <summary>
        /// One request: the slave address and the PDU (function code first).
        /// </summary>
        public class adu_class
        {
            public byte slave_addr;
            public int func_data_len;
            public byte[] func_data_buf;

            public adu_class(byte slave_addr, byte[] frame, int offset, int len)
            {
                this.slave_addr = slave_addr;
                func_data_len = len;
                func_data_buf = new byte[len];
                Array.Copy(frame, offset, func_data_buf, 0, len);
            }
        }

        private myLibModbusLogCallback log_callback;

        public Socket fd_recv { get; set; }
        public Socket fd_send { get; set; }

        protected Modbus(myLibModbusLogCallback log_callback)
        {
            this.log_callback = log_callback;
        }

        protected void log_frame(string head, byte[] frame, int len)
        {
            if (log_callback != null)
                log_callback(head + BitConverter.ToString(frame, 0, len).Replace('-', ' '));
        }
    }
}

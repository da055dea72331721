/*
 * Serves Modbus requests over a serial port in one of two framings chosen by protocol: RTU when it
 * is 1, ASCII for any other value. init opens the port. Each recv call then drains the waiting
 * bytes into buf and hands back the complete, checked frames as ADUs. send wraps a reply PDU in
 * the same framing and writes it. In RTU a frame ends when the silence stopwatch, restarted on
 * every arrival, reaches frame_gap_ms; in ASCII a frame ends at a line feed, and crc16 and lrc
 * give the check bytes both ways.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO.Ports;
using System.Text;
using myLibrary.yTool;

namespace myLibrary.yProtocol
{
    /// <summary>
    /// Modbus slave on a serial port. Protocol 1 is RTU: address, PDU and CRC16 (low byte first),
    /// a frame ended by a silence of 3.5 characters. Protocol 2 is ASCII: ':', the hex digits of
    /// address, PDU and LRC, then CR LF. Parity and stop bits are the names of their
    /// System.IO.Ports enums (None, Odd, Even; One, Two), baud rate and data bits decimal.
    /// </summary>
    public class Modbus_Serial : Modbus, Interface_modbus
    {
        private const int MB_RTU = 1;

        private int protocol;
        private string port_name;
        private int baud_rate;
        private Parity parity;
        private int data_bits;
        private StopBits stop_bits;
        /// <summary>
        /// Time without new bytes after which the RTU buffer counts as one frame; at 9600 baud it
        /// is 3.5 * 11 * 1000 / 9600, about 4.01 ms.
        /// </summary>
        private double frame_gap_ms;
        private SerialPort port;
        /// <summary>
        /// Bytes received but not yet framed; it lasts between recv calls, so one frame may arrive
        /// over several of them.
        /// </summary>
        private List<byte> buf = new List<byte>();
        /// <summary>
        /// Measures time since the last byte arrived; it stays idle until the first byte, while buf
        /// is still empty.
        /// </summary>
        private Stopwatch silence = new Stopwatch();

        public Modbus_Serial(int protocol, string port_name, string baud_rate, string parity,
            string data_bits, string stop_bits, myLibModbusLogCallback log_callback)
            : base(log_callback)
        {
            this.protocol = protocol;
            this.port_name = port_name;
            this.baud_rate = Int32.Parse(baud_rate);
            this.parity = (Parity)Enum.Parse(typeof(Parity), parity);
            this.data_bits = Int32.Parse(data_bits);
            this.stop_bits = (StopBits)Enum.Parse(typeof(StopBits), stop_bits);
            // 3.5 characters of 11 bits; above 19200 baud the fixed 1.75 ms.
            frame_gap_ms = (this.baud_rate > 19200) ? 1.75 : 3.5 * 11 * 1000 / this.baud_rate;
        }

        public void init(bool nagle_disable)
        {
            SerialPort sp = new SerialPort(port_name, baud_rate, parity, data_bits, stop_bits);
            // port is set only after Open succeeds, so a failed open leaves it as it was.
            sp.Open();
            buf.Clear();
            port = sp;
        }

        public int recv(ref ArrayList adu_list)
        {
            adu_list.Clear();
            try
            {
                // Before init port is null, and the exception this raises is caught below, giving
                // -1.
                int qty = port.BytesToRead;
                if (qty > 0)
                {
                    byte[] data = new byte[qty];
                    qty = port.Read(data, 0, qty);
                    for (int i = 0; i < qty; i++)
                        buf.Add(data[i]);
                    silence.Restart();
                }
            }
            catch (Exception)
            {
                return -1;
            }

            if (protocol == MB_RTU)
            {
                // The whole buffer becomes one frame once the line has been quiet for
                // frame_gap_ms, so two requests sent with no gap between them are checked as one.
                if ((buf.Count > 0) && (silence.Elapsed.TotalMilliseconds >= frame_gap_ms))
                {
                    byte[] frame = buf.ToArray();
                    buf.Clear();
                    int len = frame.Length;
                    // Needs at least the address, the function and the two CRC bytes; the CRC is
                    // compared low byte first, and len - 2 keeps it out of the ADU.
                    if ((len >= 4) && (crc16(frame, len - 2) == (frame[len - 2] | (frame[len - 1] << 8))))
                        add_adu(adu_list, frame, len - 2);
                    else
                        log_frame("drop:", frame, len);
                }
            }
            else
            {
                int end;
                while ((end = buf.IndexOf((byte)'\n')) >= 0)
                {
                    // Takes one line up to and including its line feed; bytes after it stay for
                    // the next pass, and a line with no line feed waits for a later call.
                    byte[] line = buf.GetRange(0, end + 1).ToArray();
                    buf.RemoveRange(0, end + 1);
                    string text = Encoding.ASCII.GetString(line).TrimEnd('\r', '\n');
                    // With no ':' start is 0 and the line is dropped; anything before the ':' is
                    // skipped.
                    int start = text.IndexOf(':') + 1;
                    text = text.Substring(start);
                    int qty;
                    if ((start > 0) && (text.Length % 2 == 0) && myGeneral.is_digital(text, 16))
                    {
                        byte[] frame = myConvert.text_hex_string2byte_array(text, out qty);
                        // Worked example: :010300000001FB gives 01 03 00 00 00 01 FB, which sums
                        // to 0x100, so lrc returns 0; qty - 1 leaves the LRC out of the ADU.
                        if ((qty >= 3) && (lrc(frame, qty) == 0))
                        {
                            add_adu(adu_list, frame, qty - 1);
                            continue;
                        }
                    }
                    log_frame("drop:", line, line.Length);
                }
            }
            return adu_list.Count;
        }

        private void add_adu(ArrayList adu_list, byte[] frame, int len)
        {
            log_frame("recv:", frame, frame.Length);
            // Passes the address byte and the len - 1 bytes from index 1, so len counts the
            // address but no check bytes; the log still shows the whole frame.
            adu_list.Add(new adu_class(frame[0], frame, 1, len - 1));
        }

        public int send(byte slave, byte[] data, int len)
        {
            try
            {
                // Holds the address, len data bytes and room for two CRC bytes; the ASCII branch
                // trims one of them to make room for the LRC.
                byte[] frame = new byte[len + 3];
                frame[0] = slave;
                Array.Copy(data, 0, frame, 1, len);
                if (protocol == MB_RTU)
                {
                    int crc = crc16(frame, len + 1);
                    frame[len + 1] = (byte)crc;
                    frame[len + 2] = (byte)(crc >> 8);
                    port.Write(frame, 0, frame.Length);
                }
                else
                {
                    Array.Resize(ref frame, len + 2);
                    frame[len + 1] = lrc(frame, len + 1);
                    // BitConverter gives uppercase hex split by dashes; with them removed, the
                    // reply 01 03 02 00 05 and its LRC F5 (the sum 0x0B negated) become
                    // :0103020005F5 CR LF.
                    byte[] text = Encoding.ASCII.GetBytes(":" + BitConverter.ToString(frame).Replace("-", "") + "\r\n");
                    port.Write(text, 0, text.Length);
                }
                // The log gets the binary frame, not the ASCII text.
                log_frame("send:", frame, frame.Length);
                // Reports len, the data count passed in, not the number of bytes written; -1 when
                // the write throws.
                return len;
            }
            catch (Exception)
            {
                return -1;
            }
        }

        public void stop()
        {
            if (port != null)
                port.Close();
        }

        /// <summary>
        /// Modbus CRC16: start 0xFFFF, polynomial 0xA001 (reflected 0x8005).
        /// </summary>
        private static int crc16(byte[] frame, int len)
        {
            int crc = 0xFFFF;
            for (int i = 0; i < len; i++)
            {
                crc ^= frame[i];
                for (int bit = 0; bit < 8; bit++)
                    crc = ((crc & 1) != 0) ? ((crc >> 1) ^ 0xA001) : (crc >> 1);
            }
            return crc;
        }

        /// <summary>
        /// Two's complement of the byte sum; over a frame that ends with its LRC it gives 0.
        /// </summary>
        private static byte lrc(byte[] frame, int len)
        {
            int sum = 0;
            for (int i = 0; i < len; i++)
                sum += frame[i];
            // The int is cut to its low 8 bits: a sum of 11 gives 0xF5.
            return (byte)(-sum);
        }
    }
}

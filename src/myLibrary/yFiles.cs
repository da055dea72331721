using System;
using System.IO;
using System.Text;

namespace myLibrary.yFiles
{
    /// <summary>
    /// Reads a text file line by line, handing each line to a callback.
    /// </summary>
    public class txt_read
    {
        /// <summary>
        /// Gets one line without its line break; returning false stops the reading.
        /// </summary>
        public delegate bool callback(string str);

        private StreamReader reader;

        public txt_read(string file_name, string encoding_name)
        {
            reader = new StreamReader(file_name, Encoding.GetEncoding(encoding_name));
        }

        public void read_line(callback line_callback)
        {
            string str;
            while ((str = reader.ReadLine()) != null)
            {
                if (!line_callback(str))
                    break;
            }
        }

        public void close()
        {
            reader.Close();
        }
    }

    /// <summary>
    /// Writes lines to a text file, either replacing it or appending to it.
    /// </summary>
    public class txt_write
    {
        private StreamWriter writer;

        public txt_write(string file_name, bool append, string encoding_name)
        {
            writer = new StreamWriter(file_name, append, Encoding.GetEncoding(encoding_name));
        }

        public void write_line(string str)
        {
            writer.WriteLine(str);
        }

        public void flush()
        {
            writer.Flush();
        }

        public void close()
        {
            writer.Close();
        }
    }

    /// <summary>
    /// A log file that is appended to and flushed at every line, each line led by the time when
    /// time_stamp is set.
    /// </summary>
    public class log_txt
    {
        private StreamWriter writer;
        private bool _time_stamp;
        private string _file_name;

        public string FileName { get { return _file_name; } }

        public log_txt(string file_name, bool time_stamp)
        {
            _file_name = file_name;
            _time_stamp = time_stamp;
            writer = new StreamWriter(new FileStream(file_name, FileMode.Append, FileAccess.Write, FileShare.Read));
            writer.AutoFlush = true;
        }

        public void write_line(string str)
        {
            if (_time_stamp)
                str = DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss.fff ") + str;
            writer.WriteLine(str);
        }

        public void close()
        {
            writer.Close();
        }
    }
}

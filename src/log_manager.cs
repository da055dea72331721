/*
 * Keeps one text log per configured slave address plus two shared logs, all in one directory and
 * all named with the SlaveLog_ prefix. The constructor only works out the per-slave names.
 * create_files must run before write_log or get_file_name, because it removes earlier files with
 * the prefix and opens the log_txt objects; close_files ends them.
 */
using System;
using System.IO;
using myLibrary.yFiles;

namespace ModbusSlaveSimulation
{
    public class log_manager
    {
        /// <summary>
        /// Per-slave paths, where index i belongs to address addr_start + i.
        /// </summary>
        private string[] _files_name;
        private log_txt[] log_files;
        private string _file_dir = "";
        private string _file_head_name = "SlaveLog_";

        public log_manager(string log_file_dir, int addr_start, int addr_qty)
        {
            try
            {
                _file_dir = log_file_dir;
                // Makes sure plain concatenation below yields a path inside the directory, with
                // the platform's separator, e.g. "logs" becomes "logs/" (on Windows "logs\").
                if (!_file_dir.EndsWith(Path.DirectorySeparatorChar.ToString()))
                    _file_dir += Path.DirectorySeparatorChar;

                _files_name = new string[addr_qty];
                int addr = addr_start;
                for (int i = 0; i < _files_name.Length; i++)
                {
                    // For example, addr_start 1 and addr_qty 2 give SlaveLog_01.txt and
                    // SlaveLog_02.txt. X2 pads to at least two hex digits, so larger addresses
                    // simply produce longer names.
                    _files_name[i] = _file_dir + _file_head_name + addr.ToString("X2") + ".txt";
                    addr++;
                }
            }
            catch (Exception ex)
            {
                throw new Exception("log_manager:" + ex.Message);
            }
        }

        public void clean_files()
        {
            try
            {
                DirectoryInfo folder = new DirectoryInfo(_file_dir);
                FileInfo[] files = folder.GetFiles();

                foreach (FileInfo fi in files)
                {
                    // Matches the prefix anywhere in the name, so the thread and data logs of an
                    // earlier run are removed as well.
                    if (fi.Name.IndexOf(_file_head_name) >= 0)
                    {
                        File.Delete(fi.FullName);
                    }
                }
            }
            catch (Exception ex)
            {
                throw new Exception("clean_files:" + ex.Message);
            }
        }

        public void create_files()
        {
            try
            {
                this.clean_files();
                // Two slots beyond the slaves: index addr_qty is the thread log and addr_qty + 1
                // the data log. thread_recv writes its general messages to index MB_Addr_Qty,
                // which is the thread log.
                log_files = new log_txt[_files_name.Length + 2];
                for (int i = 0; i < _files_name.Length; i++)
                {
                    log_files[i] = new log_txt(_files_name[i], true);
                }
                log_files[_files_name.Length] = new log_txt(_file_dir + _file_head_name + "thread.txt", true);
                log_files[_files_name.Length + 1] = new log_txt(_file_dir + _file_head_name + "data.txt", true);
            }
            catch (Exception ex)
            {
                throw new Exception("log_manager:create_files:" + ex.Message);
            }
        }

        public void write_log(int files_idx, string msg)
        {
            try
            {
                // An index outside the array, or a call before create_files, throws, and the error
                // is rethrown with the index in its text.
                if (log_files[files_idx] != null)
                    log_files[files_idx].write_line(msg);
            }
            catch (Exception ex)
            {
                throw new Exception("log_manager:write_log[" + files_idx + "]:" + ex.Message);
            }
        }

        public void close_files()
        {
            if ((_files_name == null) || (log_files == null))
                return;

            // Each close has its own try, so a failure on one file does not leave the rest open.
            for (int i = 0; i < log_files.Length; i++)
            {
                try
                {
                    log_files[i].close();
                }
                catch
                {
                }
            }
        }

        public string get_file_name(int idx)
        {
            try
            {
                // Any index of log_files is accepted, including the two shared logs; any other
                // index returns null.
                if ((idx >= 0) && (idx < log_files.Length))
                {
                    return log_files[idx].FileName;
                }
                return null;
            }
            catch (Exception ex)
            {
                throw new Exception("log_manager:get_file_name:" + ex.Message);
            }
        }
    }
}

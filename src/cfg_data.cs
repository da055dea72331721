/*
 * Holds the simulator's settings and stores them in a UTF-8 text file, one "[tag]:value" line per
 * setting. get_cfg reads the file line by line through read_callback, which finds each line's
 * leading tag with split_cmd_data and stores the rest in modbus_data or the log fields. Lines
 * between the "[PDU Response]:" and "[PDU Response@@]" markers have no tag and become
 * pdu_response_set entries. save_cfg writes every field back in the same tag format, using hex or
 * decimal to match how read_callback parses each value.
 */
using System;
using myLibrary.yFiles;

namespace ModbusSlaveSimulation
{
    public class cfg_data
    {
        /// <summary>
        /// Stored in modbus_set.Protocol as an int, but the file holds the text "Modbus TCP",
        /// "Modbus RTU" or "Modbus ASCII" instead of the number.
        /// </summary>
        public enum MB_PRO
        {
            MB_TCP = 0,
            MB_RTU,
            MB_ASCII,
        };

        /// <summary>
        /// Bit flags combined in LogContent: 1 for send/receive, 2 for detail data, 3 for both.
        /// </summary>
        public enum LOG_CTT
        {
            SEND_RECV = 0x01,
            DETAIL_DATA = 0x02,
        };

        /// <summary>
        /// One canned response entry, stored in the file as "FC;data;flag", for example
        /// "03;00,0A,FF;00".
        /// </summary>
        public class pdu_response_set
        {
            private byte _func_code;
            private string _data_str;
            private Boolean _exception;
            private byte[] _data_byte;

            public byte Function_Code
            {
                set { _func_code = value; }
                get { return _func_code; }
            }

            public string Data_String
            {
                // Setting the text also rebuilds Data_Byte. "00,0A,FF" splits on commas and each
                // token parses as hex, giving {0x00, 0x0A, 0xFF}. An empty string splits into one
                // empty token and throws, as does any token that is not hex or is above FF. The
                // text is assigned before parsing, so after such a failure Data_String holds the
                // new text and Data_Byte a partly filled array.
                set 
                {
                    try
                    {
                        _data_str = value;
                        string[] token = _data_str.Split(',');
                        _data_byte = new byte[token.Length];
                        for (int index = 0; index < _data_byte.Length; ++index)
                        {
                            _data_byte[index] = byte.Parse(token[index],
                            System.Globalization.NumberStyles.AllowHexSpecifier);
                        }
                    }
                    catch (Exception ex)
                    {
                        throw new Exception("pdu_response_set:Data_String:" 
                            + ex.Message);
                    }
                }
                get { return _data_str; }
            }

            public Boolean Exception
            {
                set { _exception = value; }
                get { return _exception; }
            }

            /// <summary>
            /// Read-only; it stays null until Data_String is first set.
            /// </summary>
            public byte[] Data_Byte
            {
                get { return _data_byte; }
            }
        };

        /// <summary>
        /// Communication settings. Serial parameters are kept as the text read from the file and
        /// are written back unchanged.
        /// </summary>
        public class modbus_set
        {
            private Int32 _Protocol;
            private string _LPort;          //TCP 監聽 Port
            private string _PortName;       //SerialPort 通訊 port
            private string _BaudRate;       //通訊傳輸量
            private string _DataBits;       //資料長度
            private string _Parity;         //同位檢查
            private string _StopBits;       //停止位元
            private byte _MB_StartAddr;     //通訊位置開始位址
            private Int32 _MB_Addr_Qty;     //通訊位置字數
            private Boolean _NagleDisable;  
            private Int32 _Listen_Mac_Cnn;  //最大連線數目

            /// <summary>
            /// Filled by parse_pdu_response_set during get_cfg, which appends without clearing the
            /// list. Reading the file twice into one object therefore lists each entry twice.
            /// save_cfg casts every element to pdu_response_set.
            /// </summary>
            public System.Collections.ArrayList pdu_resp_list =
                new System.Collections.ArrayList();

            public Int32 Protocol
            {
                set { _Protocol = value; }
                get { return _Protocol; }
            }

            public string ListenPort
            {
                set { _LPort = value; }
                get { return _LPort; }
            }

            public string PortName
            {
                set { _PortName = value; }
                get { return _PortName; }
            }

            public string BaudRate
            {
                set { _BaudRate = value; }
                get { return _BaudRate; }
            }

            public string DataBits
            {
                set { _DataBits = value; }
                get { return _DataBits; }
            }

            public string Parity
            {
                set { _Parity = value; }
                get { return _Parity; }
            }

            public string StopBits
            {
                set { _StopBits = value; }
                get { return _StopBits; }
            }

            /// <summary>
            /// A byte, so a [StartAddr] value above FF fails to parse on load.
            /// </summary>
            public byte MB_StartAddr
            {
                set { _MB_StartAddr = value; }
                get { return _MB_StartAddr; }
            }

            public Int32 MB_Addr_Qty
            {
                set { _MB_Addr_Qty = value; }
                get { return _MB_Addr_Qty; }
            }

            public Boolean NagleDisable
            {
                set { _NagleDisable = value; }
                get { return _NagleDisable; }
            }

            public Int32 Listen_Mac_Cnn
            {
                set { _Listen_Mac_Cnn = value; }
                get { return _Listen_Mac_Cnn; }
            }
        };

        /// <summary>
        /// Fills settings_tip with the fifteen tags the file uses. The array has exactly fifteen
        /// slots, so adding a tag needs a bigger array. The two PDU markers share the prefix "[PDU
        /// Response" but differ after it, so neither matches a line meant for the other.
        /// </summary>
        public cfg_data()
        {
            try
            {
                int index = 0;
                settings_tip[index++] = "[Modbus Protocol]:";
                settings_tip[index++] = "[Listen Port]:";
                settings_tip[index++] = "[COM]:";
                settings_tip[index++] = "[Baudrate]:";
                settings_tip[index++] = "[Parity]:";
                settings_tip[index++] = "[Databits]:";
                settings_tip[index++] = "[Stopbits]:";
                settings_tip[index++] = "[PDU Response]:";
                settings_tip[index++] = "[PDU Response@@]";
                settings_tip[index++] = "[StartAddr]:";
                settings_tip[index++] = "[Quantity]:";
                settings_tip[index++] = "[LogDir]:";
                settings_tip[index++] = "[LogContent]:";
                settings_tip[index++] = "[NagleDisable]:";
                settings_tip[index++] = "[ListenMaxCnn]:";
            }
            catch (Exception ex)
            {
                throw new Exception("cfg_data:" + ex.Message);
            }
        }

        /// <summary>
        /// Set to 1 between the "[PDU Response]:" and "[PDU Response@@]" markers and to 0
        /// otherwise; read_callback uses it to decide whether an untagged line is a PDU entry.
        /// </summary>
        private int command_str_flag;
        public modbus_set modbus_data = new modbus_set();
        public Int32 Send_Type { set { _Send_Type = value; } get { return _Send_Type; } }
        public string RepeatCnt { set { _RepeatCnt = value; } get { return _RepeatCnt; } }
        public string IntervalTime { set { _IntervalTime = value; } get { return _IntervalTime; } }
        public string LogDir { set { _log_dir = value; } get { return _log_dir; } }
        public Int32 LogContent { set { _log_content = value; } get { return _log_content; } }

        /// <summary>
        /// Relative file name, shared by get_cfg and save_cfg.
        /// </summary>
        private string _cfg_filename = "app_cfg.txt";
        private string[] settings_tip = new string[15];
        private string _log_dir = "";
        private Int32 _Send_Type;                       //Timer or Manual
        private string _RepeatCnt;                      //送出之封包數目
        private string _IntervalTime;                   //送出封包封包時間
        private Int32 _log_content;                     //log檔內容

        //split data base on special tips.
        private string split_cmd_data(string cmd_data, ref string tips_str)
        {
            try
            {
                // Tags are tried in array order, and the first one found at position 0 wins. For
                // "[Baudrate]:9600" the tag is returned through tips_str and "9600" is the result.
                // "[PDU Response]:" yields an empty string, not null. A line that starts with no
                // tag returns null.
                for (int index = 0; index < settings_tip.Length; index++)
                {
                    if (cmd_data.IndexOf(settings_tip[index]) == 0)
                    {
                        tips_str = settings_tip[index];
                        return cmd_data.Substring(tips_str.Length, (cmd_data.Length - tips_str.Length));
                    }
                }
                return null;
            }
            catch (Exception ex)
            {
                throw new Exception("split_cmd_data:" + ex.Message);
            }
        }

        //read callback
        private Boolean read_callback(string str)
        {
            try
            {
                // Lines starting with '#' are skipped as comments.
                if (str.IndexOf("#") == 0)
                {
                    return true;
                }

                string tips_str = "";
                string cfg_data = null;
                cfg_data = split_cmd_data(str, ref tips_str);

                // Untagged lines are PDU entries only inside the PDU block; outside it they are
                // ignored.
                if (cfg_data == null)
                {
                    //全部的 PDU 指令組都轉入
                    if (command_str_flag == (int)1)
                    {
                        parse_pdu_response_set(str);
                    }
                    return true;
                }

                if (tips_str.Equals("[Modbus Protocol]:"))
                {
                    // Text other than the three names leaves Protocol as it was.
                    if (cfg_data.Equals("Modbus TCP"))
                    {
                        modbus_data.Protocol = (int)(MB_PRO.MB_TCP);
                    }
                    else if (cfg_data.Equals("Modbus RTU"))
                    {
                        modbus_data.Protocol = (int)(MB_PRO.MB_RTU);
                    }
                    else if (cfg_data.Equals("Modbus ASCII"))
                    {
                        modbus_data.Protocol = (int)(MB_PRO.MB_ASCII);
                    }
                }
                else if (tips_str.Equals("[Listen Port]:"))
                {
                    modbus_data.ListenPort = cfg_data;
                }
                else if (tips_str.Equals("[COM]:"))
                {
                    modbus_data.PortName = cfg_data;
                }
                else if (tips_str.Equals("[Baudrate]:"))
                {
                    modbus_data.BaudRate = cfg_data;
                }
                else if (tips_str.Equals("[Parity]:"))
                {
                    modbus_data.Parity = cfg_data;
                }
                else if (tips_str.Equals("[Databits]:"))
                {
                    modbus_data.DataBits = cfg_data;
                }
                else if (tips_str.Equals("[Stopbits]:"))
                {
                    modbus_data.StopBits = cfg_data;
                }
                else if (tips_str.Equals("[PDU Response]:"))
                {
                    // The marker line carries no data; it only switches block mode on for the
                    // lines that follow.
                    command_str_flag = (int)1;
                }
                else if (tips_str.Equals("[PDU Response@@]"))
                {
                    command_str_flag = (int)0;
                }
                else if (tips_str.Equals("[StartAddr]:"))
                {
                    // Parsed as hex, so "0A" gives 10; a value above FF throws, is wrapped, and
                    // ends the read.
                    modbus_data.MB_StartAddr = byte.Parse(cfg_data,
                        System.Globalization.NumberStyles.AllowHexSpecifier);
                }
                else if (tips_str.Equals("[Quantity]:"))
                {
                    // Also hex, so "12C" gives 300. save_cfg writes this value with "X2", which
                    // pads to at least two digits but does not cut longer values.
                    modbus_data.MB_Addr_Qty = Int32.Parse(cfg_data,
                        System.Globalization.NumberStyles.AllowHexSpecifier);
                }
                else if (tips_str.Equals("[LogDir]:"))
                {
                    LogDir = cfg_data;
                }
                else if (tips_str.Equals("[LogContent]:"))
                {
                    // Decimal, matching LogContent.ToString() in save_cfg: "3" turns on both log
                    // bits.
                    LogContent = Convert.ToInt16(cfg_data);
                }
                else if (tips_str.Equals("[NagleDisable]:"))
                {
                    // Only "00" clears the flag; any other text, including an empty value, sets
                    // it.
                    if ( cfg_data.Equals("00") )
                        modbus_data.NagleDisable = false;
                    else
                        modbus_data.NagleDisable = true;
                }
                else if (tips_str.Equals("[ListenMaxCnn]:"))
                {
                    modbus_data.Listen_Mac_Cnn = Int32.Parse(cfg_data,
                        System.Globalization.NumberStyles.AllowHexSpecifier);
                }

                return true;
            }
            catch (Exception ex)
            {
                // Only the message text is passed up, prefixed with this method's name; the
                // original exception is not attached.
                throw new Exception("read_callback:" + ex.Message);
            }
        }

        //讀取 cfg 檔
        public int get_cfg()
        {
            txt_read txt_rd = null;
            try
            {
                // Resets block mode so a previous read that ended inside a PDU block does not make
                // untagged lines at the top of this file count as PDU entries.
                command_str_flag = 0;
                txt_rd = new txt_read(_cfg_filename, "UTF-8");
                txt_rd.read_line(new txt_read.callback(read_callback));
                //end
                return 0;
            }
            catch (Exception ex)
            {
                throw new Exception("cfg_data:get_cfg:" + ex.Message);
            }
            finally
            {
                // The reader is closed even when a line fails to parse.
                if (txt_rd != null)
                    txt_rd.close();
            }

        }

        private void parse_pdu_response_set(string set_str)
        {
            try
            {
                // Needs exactly three ';'-separated fields; any other count skips the line
                // silently. For example, "03;00,0A,FF;01" gives function code 0x03, data bytes
                // {0x00, 0x0A, 0xFF} and Exception true.
                string[] token = set_str.Split(';');
                if (token.Length != 3)
                    return;

                pdu_response_set  resp_set = new pdu_response_set();
                resp_set.Function_Code = byte.Parse(token[0], 
                    System.Globalization.NumberStyles.AllowHexSpecifier);
                resp_set.Data_String = token[1];

                // Only "01" marks an exception response; every other value counts as normal.
                if (token[2].Equals("01"))
                {
                    resp_set.Exception = true;
                }
                else
                {
                    resp_set.Exception = false;
                }
                modbus_data.pdu_resp_list.Add(resp_set);

                //test
                Console.Write("f:" + resp_set.Function_Code + ",data:" + resp_set.Data_String
                    + ",exp:" + resp_set.Exception + "\r\n");
            }
            catch (Exception ex)
            {
                throw new Exception("parse_pdu_response_set:" + ex.Message);
            }
        }

        public Int32 save_cfg()
        {
            //rerturn value
            txt_write txt_wr = null;
            Int32 ret_val;
            string str;

            try
            {
                // The file is overwritten and written in UTF-8, as get_cfg reads it.
                txt_wr = new txt_write(_cfg_filename, false, "UTF-8");

                str = "[Modbus Protocol]:";
                // A Protocol outside the enum writes the tag with no value, which read_callback
                // then leaves unmatched.
                if (modbus_data.Protocol == (int)(MB_PRO.MB_TCP))
                {
                    str += "Modbus TCP";
                }
                else if (modbus_data.Protocol == (int)(MB_PRO.MB_RTU))
                {
                    str += "Modbus RTU";
                }
                else if (modbus_data.Protocol == (int)(MB_PRO.MB_ASCII))
                {
                    str += "Modbus ASCII";
                }
                txt_wr.write_line(str);

                str = "[Listen Port]:" + modbus_data.ListenPort;
                txt_wr.write_line(str);

                str = "[COM]:" + modbus_data.PortName;
                txt_wr.write_line(str);

                str = "[Baudrate]:" + modbus_data.BaudRate;
                txt_wr.write_line(str);

                str = "[Parity]:" + modbus_data.Parity;
                txt_wr.write_line(str);

                str = "[Databits]:" + modbus_data.DataBits;
                txt_wr.write_line(str);

                str = "[Stopbits]:" + modbus_data.StopBits;
                txt_wr.write_line(str);

                // The opening and closing markers are written even when the list is empty.
                str = "[PDU Response]:";
                txt_wr.write_line(str);

                for (int index = 0; index < modbus_data.pdu_resp_list.Count; index++)
                {
                    pdu_response_set  pdu_set = (pdu_response_set) modbus_data.pdu_resp_list[index];
                    // The function code is written as two-digit uppercase hex and the flag as "01"
                    // or "00", the forms parse_pdu_response_set reads back.
                    str = pdu_set.Function_Code.ToString("X2") + ";";
                    str += pdu_set.Data_String + ";";
                    if (pdu_set.Exception )
                        str += "01";
                    else
                        str += "00";
                    txt_wr.write_line(str);
                }

                str = "[PDU Response@@]";
                txt_wr.write_line(str);

                // "X2" on a byte always gives two digits, so 10 becomes "0A".
                str = "[StartAddr]:" + modbus_data.MB_StartAddr.ToString("X2");
                txt_wr.write_line(str);

                str = "[Quantity]:" + modbus_data.MB_Addr_Qty.ToString("X2");
                txt_wr.write_line(str);

                str = "[LogDir]:" + LogDir;
                txt_wr.write_line(str);

                str = "[LogContent]:" + LogContent.ToString();
                txt_wr.write_line(str);

                str = "[NagleDisable]:";
                if ( modbus_data.NagleDisable)
                    str +="01";
                else
                    str +="00";
                txt_wr.write_line(str);
     
                // Written in hex like Quantity, matching the hex parse in read_callback.
                str = "[ListenMaxCnn]:" + modbus_data.Listen_Mac_Cnn.ToString("X2") ;
                txt_wr.write_line(str);

                //flush
                txt_wr.flush();

                //end
                ret_val = 0;

                // Returns 0 on success; failures surface as exceptions, not as a return code.
                return ret_val;
            }
            catch (Exception ex)
            {
                throw new Exception("cfg_data:save_cfg:" + ex.Message);
            }

            finally
            {
                // Closed in finally so the file is released even if a write throws.
                if (txt_wr != null)
                    txt_wr.close();
            }
        }
    }
}

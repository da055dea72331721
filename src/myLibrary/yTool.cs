using System;
using System.Collections.Generic;
using System.IO;

namespace myLibrary.yTool
{
    public static class myConvert
    {
        /// <summary>
        /// Reads hex text split by blanks, commas or line breaks into bytes: each part gives its
        /// digits two at a time, a lone leading digit making a byte of its own, so "3 a" gives 03
        /// and 0A, and "0300" gives 03 and 00.
        /// </summary>
        public static byte[] text_hex_string2byte_array(string text, out int qty)
        {
            List<byte> data = new List<byte>();
            foreach (string part in text.Split(separators, StringSplitOptions.RemoveEmptyEntries))
            {
                string hex = (part.Length % 2 == 1) ? "0" + part : part;
                for (int i = 0; i < hex.Length; i += 2)
                {
                    data.Add(Convert.ToByte(hex.Substring(i, 2), 16));
                }
            }
            qty = data.Count;
            return data.ToArray();
        }

        internal static readonly char[] separators = { ' ', ',', '\t', '\r', '\n' };
    }

    public static class myGeneral
    {
        /// <summary>
        /// True when the text is not empty and each character is a digit of the given base (2 to
        /// 16).
        /// </summary>
        public static bool is_digital(string text, int num_base)
        {
            if (string.IsNullOrEmpty(text))
                return false;
            foreach (char c in text)
            {
                int digit = "0123456789ABCDEF".IndexOf(char.ToUpperInvariant(c));
                if ((digit < 0) || (digit >= num_base))
                    return false;
            }
            return true;
        }

        /// <summary>
        /// True when the text holds hex digits, with only the separators that
        /// text_hex_string2byte_array splits on between them.
        /// </summary>
        public static bool check_hex_string_input(string text)
        {
            string[] parts = text.Split(myConvert.separators, StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length == 0)
                return false;
            foreach (string part in parts)
            {
                if (!is_digital(part, 16))
                    return false;
            }
            return true;
        }

        public static bool check_directory(string path)
        {
            return Directory.Exists(path);
        }
    }
}

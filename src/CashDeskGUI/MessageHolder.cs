/*
 * Holds lines read once, at type initialization, from Message.sys in the application base
 * directory and hands out one of them at random, picking a new one only when more than five
 * minutes have passed since the last pick. A missing, empty or unreadable file ends in an empty
 * string rather than an exception.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Text;
using System.IO;

namespace QuaneRen.MP2003.CashDesk.CashDeskGUI
{
    static class MessageHolder
    {
        #region Private members

        private static List<String> messages = new List<string>();
        private static Random random = new Random();
        /// <summary>
        /// Starts at load time, so the first re-pick happens five minutes after the class is first
        /// used.
        /// </summary>
        private static DateTime time = DateTime.Now;
        private static int pos;
        private static String fileName = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Message.sys");

        private static int NextPos 
        { 
            get 
            {
                // Returns an index from 0 to Count - 1; with no messages it returns 0.
                return random.Next(0, messages.Count);
            }
        }
        #endregion

        static MessageHolder()
        {
            try
            {
                // Lines are decoded with Windows code page 1251. If reading fails part way, the
                // lines already added stay and pos keeps its default of 0.
                StreamReader fileReader = new StreamReader(File.OpenRead(fileName), Encoding.GetEncoding(1251));
                while (!fileReader.EndOfStream)
                    messages.Add(fileReader.ReadLine());
                fileReader.Close();
                pos = NextPos;
            }
            catch (Exception)
            {
            }
        }

        #region Public members

        public static String Message
        {
            get
            {
                try
                {
                    if (messages.Count == 0)
                        return "";
                    if ((DateTime.Now - time).TotalMinutes > 5)
                    {
                        pos = NextPos;
                        time = DateTime.Now;
                    }
                    // Keeps the index inside the list before it is used.
                    if (pos >= messages.Count)
                        pos = messages.Count - 1;
                    return messages[pos];
                }
                catch (Exception)
                {
                    return "";
                }
            }
        }


        #endregion
    }
}

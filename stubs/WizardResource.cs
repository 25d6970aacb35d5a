// Stand-in for the Gardevan Wizard's resource component (AVWIZRESLib): its string table, read by number.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;

namespace AVWIZRESLib
{
    public class WizardResource
    {
        private static readonly Dictionary<int, string> Texts = new Dictionary<int, string>
        {
            { 400, "Gardevan Wizard" },
            { 10000, @"Software\Gardevan\Wizard" },
            { 10009, "Gardevan" },
            { 10010, "Contact Wizard" },
            { 10011, "Send the selected contacts to the Gardevan Wizard." },
            { 10101, "The Gardevan Wizard could not be started." },
            { 11043, "Select one or more contacts in a Contacts folder first." },
            { 11010, "Title" }, { 11011, "Suffix" }, { 11012, "First Name" }, { 11013, "Last Name" },
            { 11014, "Department" }, { 11015, "Company" }, { 11016, "Business Street" },
            { 11017, "Business PO Box" }, { 11018, "Business Postal Code" }, { 11019, "Business City" },
            { 11020, "Business State" }, { 11021, "Business Country" }, { 11022, "Home Street" },
            { 11023, "Home PO Box" }, { 11024, "Home Postal Code" }, { 11025, "Home City" },
            { 11026, "Home State" }, { 11027, "Home Country" },
        };

        /// <summary>
        /// Writes the text of id into the buffer, NUL-terminated, at most size characters with the NUL,
        /// in the platform's character size (that of Marshal.StringToHGlobalAuto). An unknown id gives "".
        /// </summary>
        public void StringResourceGet(long buffer, int size, int id)
        {
            string text;
            if (!Texts.TryGetValue(id, out text))
                text = "";
            if (text.Length >= size)
                text = text.Substring(0, size - 1);
            text += "\0";
            byte[] bytes = Marshal.SystemDefaultCharSize == 1 ? Encoding.UTF8.GetBytes(text) : Encoding.Unicode.GetBytes(text);
            Marshal.Copy(bytes, 0, new IntPtr(buffer), bytes.Length);
        }
    }
}

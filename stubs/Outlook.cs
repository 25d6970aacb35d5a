// Stand-in for the Outlook object model (Microsoft.Office.Interop.Outlook): plain classes that the host
// (the example, the tests) fills. Only the members that the add-in reads.
using System.Collections.Generic;

namespace Microsoft.Office.Interop.Outlook
{
    public class Application
    {
        public Explorer Explorer { get; } = new Explorer();

        /// <summary>
        /// Gives the same Explorer on each call, unlike Outlook, which returns null when no
        /// explorer is open.
        /// </summary>
        public Explorer ActiveExplorer()
        {
            return Explorer;
        }
    }

    public class Explorer
    {
        public MAPIFolder CurrentFolder { get; } = new MAPIFolder();
        public Selection Selection { get; } = new Selection();
    }

    public class MAPIFolder
    {
        /// <summary>
        /// Settable here; Outlook's DefaultMessageClass is read-only.
        /// </summary>
        public string DefaultMessageClass { get; set; }
    }

    /// <summary>The selected items, contacts or not.</summary>
    public class Selection : List<object>
    {
    }

    public class ContactItem
    {
        public string Title { get; set; }
        public string Suffix { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string Department { get; set; }
        public string CompanyName { get; set; }
        public string BusinessAddressStreet { get; set; }
        public string BusinessAddressPostOfficeBox { get; set; }
        public string BusinessAddressPostalCode { get; set; }
        public string BusinessAddressCity { get; set; }
        public string BusinessAddressState { get; set; }
        public string BusinessAddressCountry { get; set; }
        public string HomeAddressStreet { get; set; }
        public string HomeAddressPostOfficeBox { get; set; }
        public string HomeAddressPostalCode { get; set; }
        public string HomeAddressCity { get; set; }
        public string HomeAddressState { get; set; }
        public string HomeAddressCountry { get; set; }
    }
}

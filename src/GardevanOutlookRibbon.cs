/*
 * Adds a tab to the Outlook main-window ribbon. Its button exports the selected contacts to a Word
 * table in a temporary file and then starts an external program with that file as an argument. All
 * visible text comes from WizardResourceTextGet, which asks an ActiveX component for a string by
 * numeric ID. The program path and the Office version come from RegistryGet, which looks in HKCU
 * first and then in HKLM. The constructor sets the version that the tab label depends on.
 * m_oOutlookApplication must be assigned before the button is clicked, because
 * OutlookSelectionCopy reads the active explorer from it.
 */
using System;
using Word = Microsoft.Office.Interop.Word;
using Outlook = Microsoft.Office.Interop.Outlook;
using Microsoft.Office.Core;
using System.Windows.Forms;


namespace TorbeRix
{
    /// <summary>
    /// Office reaches this class through COM, and calls the public callbacks below by the names
    /// given in the ribbon XML, so renaming one of them breaks the matching XML attribute.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(true)]
    public class GardevanOutlookRibbon : IRibbonExtensibility
    {
        #region Private/Public properties
        
        /// <summary>
        /// Holds the ribbon interface that Office passes to Ribbon_Load.
        /// </summary>
        private IRibbonUI ribbon;
        /// <summary>
        /// Must be set by the host before any button click. If it is null, ActiveExplorer throws,
        /// and OutlookSelectionCopy reports the failure with a message box.
        /// </summary>
        public Outlook.Application m_oOutlookApplication;
        /// <summary>
        /// Only decides whether the tab label is upper-cased. 14 is kept whenever the registry
        /// value cannot be read.
        /// </summary>
        private int m_nOfficeVersion = 14;
        #endregion

        #region Constructor.
        /// <summary>
        /// Reads the "WordVer" value under the registry path whose text has resource ID 10000.
        /// </summary>
        public GardevanOutlookRibbon()
        {
            // Any failure falls back to 14. A missing value fails too: RegistryGet returns "" in
            // that case, and Convert.ToInt32("") throws a FormatException.
            try
            {
                // Get the Office Version from the Registry
                string strRegistryPath = WizardResourceTextGet(10000);
                string strVersion;
                strVersion = TorbeRix.GardevanOutlookRibbon.RegistryGet(strRegistryPath,
                "WordVer");
                
                // For example, a stored "15" gives 15, which makes OnGardevanTabLabelGet return
                // the label in upper case.
                m_nOfficeVersion = Convert.ToInt32(strVersion);
            }
            catch
            { 
                // Set the default Office Version:
                m_nOfficeVersion = 14; 
            }
        }
        #endregion

        #region IRibbonExtensibility Members
        /// <summary>
        /// GetCustomUI
        /// </summary>
        /// <param name="ribbonID"></param>
        /// <returns></returns>
        public string GetCustomUI(string ribbonID)
        {
            // Every other ribbon ID gets an empty string, so only explorer windows receive this
            // add-in's markup.
            if (ribbonID == "Microsoft.Outlook.Explorer")
            {
                // Reads the ribbon XML embedded in this assembly. Its name is compared
                // case-insensitively.
                return GetResourceText("TorbeRix.GardevanOutlookRibbon.xml");
            }

            return "";
        }
        #endregion

        #region Ribbon load event.
        /// <summary>
        /// Ribbon_Load
        /// </summary>
        /// <param name="ribbonUI"></param>
        public void Ribbon_Load(IRibbonUI ribbonUI)
        {
            // Office calls this once after loading the XML, before any of the label callbacks.
            this.ribbon = ribbonUI;
        }

        /// <summary>
        /// OnGardevanWizardButtonAction
        /// </summary>
        /// <param name="control"></param>
        public void OnGardevanWizardButtonAction(IRibbonControl control)
        {
            // Declared outside the try so the error message can show the path that was used.
            string strAppPath = "";
            try
            {
                // Get the application path from the Registry
                string strRegistryPath = WizardResourceTextGet(10000);
                
                // An empty path is not checked here. Process.Start then throws, and the catch
                // below reports the error.
                strAppPath = TorbeRix.GardevanOutlookRibbon.RegistryGet(strRegistryPath,
                "AppPath");

                // Copy the user's contacts to a temp file:
                string strFileLocation = OutlookSelectionCopy();
                // An empty location means OutlookSelectionCopy has already shown its own message,
                // so nothing is launched.
                if (strFileLocation != "")
                {  // Success...
    
                    // The -Type parameter for Contacts, followed by the -FileName parameter.
                    String strCommand = " -Type 3 -FileName \"";
                    // Append the full path/filename to the Launch string
                    strCommand += strFileLocation;
                    // Quotes the path so that spaces in the temp folder name stay inside a single
                    // argument. The resulting argument string is: -Type 3 -FileName "path".
                    strCommand += "\"";

                    // Launch the app:
                    System.Diagnostics.Process.Start(strAppPath, strCommand);
                }

            }
            catch (Exception ex)
            {
                // There was an error, tell the user.
                try
                {
                    // Builds the message from resource 10101, the exception text and the program
                    // path, with resource 400 as the caption.
                    String strTitle = "";
                    String strMsg = "";

                    strTitle = WizardResourceTextGet(400);
                    strMsg = WizardResourceTextGet(10101);

                    // The surrounding empty catch keeps a failure in the resource lookup or the
                    // message box from escaping into Office.
                    MessageBox.Show(strMsg + "\n\n" + ex.Message.ToString() + "\n" + strAppPath, strTitle, MessageBoxButtons.OK);

                }
                catch { }
            }
        }
		
		/// <summary>
        /// OnGardevanWizardImageGet
        /// </summary>
        /// <param name="control"></param>
        /// <returns></returns>
        public System.Drawing.Image OnGardevanWizardImageGet(IRibbonControl control)
        {
            // Returns the same embedded image on every call, whatever control asks for it.
            return Properties.Resources.HTMLWizard;
        }
		
		/// <summary>
        /// OnGardevanTabLabelGet
        /// </summary>
        /// <param name="control"></param>
        /// <returns></returns>
        public String OnGardevanTabLabelGet(IRibbonControl control)
        {
            // Below version 15 the resource text is shown as stored. From 15 on it is upper-cased,
            // for example "Wizard" becomes "WIZARD".
            if (m_nOfficeVersion < 15)
                return WizardResourceTextGet(10009);
            else
                return WizardResourceTextGet(10009).ToUpper();
        }
		
		/// <summary>
        /// OnGardevanWizardGroupLabelGet
        /// </summary>
        /// <param name="control"></param>
        /// <returns></returns>
		public String OnGardevanWizardGroupLabelGet(IRibbonControl control)
        {
            // The group label and the button label both use resource 10010.
            return WizardResourceTextGet(10010);
        }
		
		/// <summary>
        /// OnGardevanWizardButtonLabelGet
        /// </summary>
        /// <param name="control"></param>
        /// <returns></returns>
		public String OnGardevanWizardButtonLabelGet(IRibbonControl control)
        {
            // Same text as the group label.
            return WizardResourceTextGet(10010);
        }
		
		/// <summary>
        /// OnGardevanWizardButtonScreenTipGet
        /// </summary>
        /// <param name="control"></param>
        /// <returns></returns>
		public String OnGardevanWizardButtonScreenTipGet(IRibbonControl control)
        {
            // The screen tip, the super tip and the description all use resource 10011.
            return WizardResourceTextGet(10011);
        }
		
		/// <summary>
        /// OnGardevanWizardButtonSuperTipGet
        /// </summary>
        /// <param name="control"></param>
        /// <returns></returns>
		public String OnGardevanWizardButtonSuperTipGet(IRibbonControl control)
        {
            // Same text as the screen tip.
            return WizardResourceTextGet(10011);
        }

        /// <summary>
        /// OnGardevanWizardButtonDescriptionGet
        /// </summary>
        /// <param name="control"></param>
        /// <returns></returns>
        public String OnGardevanWizardButtonDescriptionGet(IRibbonControl control)
        {
            // Same text as the screen tip.
            return WizardResourceTextGet(10011);
        }

        /// <summary>
        /// OutlookSelectionCopy
        /// </summary>
        /// <returns></returns>
        public String OutlookSelectionCopy()
        {
            // Stays "" unless the document is saved. The caller treats "" as "do not launch".
            string strFileLocation = "";
            // Declared outside the try so the finally block can quit this Word instance even after
            // a failure.
            Word.Application objNewWordApp = null;

            try
            {
                // Shows the wait cursor for the whole export. The default cursor is restored after
                // the finally block.
                System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;

                // Get the collection of items selected in Outlook, and copy to a file
                Outlook.Explorer objOutlookExplorer;
                Word.Document objNewWordDoc;

                // Only the selection of the active main Outlook window is exported.
                objOutlookExplorer = m_oOutlookApplication.ActiveExplorer();

                // Only a folder whose default item type is contacts is exported. Any other folder
                // shows resource 11043 and returns "".
                if (objOutlookExplorer.CurrentFolder.DefaultMessageClass == "IPM.Contact")
                {
                    // Start a new instance of Microsoft Word
                    objNewWordApp = new Word.Application();
                    // Hides redraws until the table is built. ScreenUpdating is turned back on
                    // only after a successful save.
                    objNewWordApp.WindowState = Word.WdWindowState.wdWindowStateMaximize;
                    // Turn off App updates as well, to improve performance:
                    objNewWordApp.ScreenUpdating = false;

                    // The new blank document is where rows are inserted through the application's
                    // Selection.
                    objNewWordDoc = objNewWordApp.Documents.Add();

                    // Minimize the document window
                    objNewWordDoc.ActiveWindow.WindowState = Word.WdWindowState.wdWindowStateMinimize;
                    // The instance is made visible with its document window minimized.
                    objNewWordApp.Visible = true;

                    // The selection is read only after Word has started.
                    Outlook.Selection objSelection = objOutlookExplorer.Selection;
                    int nSelectionCount = objSelection.Count;
                    // An empty selection shows resource 11043 and leaves the location empty.
                    if (nSelectionCount > 0)
                    {
                        Outlook.ContactItem objContact = null;
                        // Counts only contact items. This count sets the row count of the table,
                        // so items that are not contacts must not be counted.
                        int nContactCount = 0;
                        String strText = "";
                        // Iterate the Contacts:
                        foreach (object objItem in objSelection)
                        {
                            // Any other kind of item in the selection is skipped without a
                            // message.
                            if (objItem is Outlook.ContactItem)
                            {
                                objContact = (Outlook.ContactItem)objItem;
                                nContactCount++;
                                // Assigned, not appended, so each contact starts a fresh line.
                                // Every field is cleaned so that embedded tabs or line breaks
                                // cannot create extra columns or rows.
                                strText = CRLFTabRemove(objContact.Title) + "\t";
                                strText = strText + CRLFTabRemove(objContact.Suffix) + "\t";
                                strText = strText + CRLFTabRemove(objContact.FirstName) + "\t";
                                strText = strText + CRLFTabRemove(objContact.LastName) + "\t";
                                strText = strText + CRLFTabRemove(objContact.Department) + "\t";
                                strText = strText + CRLFTabRemove(objContact.CompanyName) + "\t";
                                strText = strText + CRLFTabRemove(objContact.BusinessAddressStreet) + "\t";
                                strText = strText + CRLFTabRemove(objContact.BusinessAddressPostOfficeBox) + "\t";
                                strText = strText + CRLFTabRemove(objContact.BusinessAddressPostalCode) + "\t";
                                strText = strText + CRLFTabRemove(objContact.BusinessAddressCity) + "\t";
                                strText = strText + CRLFTabRemove(objContact.BusinessAddressState) + "\t";
                                strText = strText + CRLFTabRemove(objContact.BusinessAddressCountry) + "\t";
                                strText = strText + CRLFTabRemove(objContact.HomeAddressStreet) + "\t";
                                strText = strText + CRLFTabRemove(objContact.HomeAddressPostOfficeBox) + "\t";
                                strText = strText + CRLFTabRemove(objContact.HomeAddressPostalCode) + "\t";
                                strText = strText + CRLFTabRemove(objContact.HomeAddressCity) + "\t";
                                strText = strText + CRLFTabRemove(objContact.HomeAddressState) + "\t";
                                // The eighteenth field has no trailing tab. Each line therefore
                                // holds exactly 18 fields separated by 17 tabs.
                                strText = strText + CRLFTabRemove(objContact.HomeAddressCountry);
                                strText = strText + "\n"; // Add a linefeed to the end.
                                // Word's InsertBefore puts the text in front of the selection and
                                // widens the selection to include it. Later contacts therefore end
                                // up above earlier ones, and the selection keeps growing to cover
                                // every inserted line.
                                objNewWordDoc.Application.Selection.InsertBefore(strText);
                            }
                        }

                        // Add a Header Row:
                        String strHeaderText = "";
                        // Builds eighteen column titles, resources 11010 to 11027, in the same
                        // order as the contact fields. The 18 columns passed to ConvertToTable
                        // depend on this count.
                        strHeaderText = WizardResourceTextGet(11010) + "\t" +
                                    WizardResourceTextGet(11011) + "\t" +
                                    WizardResourceTextGet(11012) + "\t" +
                                    WizardResourceTextGet(11013) + "\t" +
                                    WizardResourceTextGet(11014) + "\t" +
                                    WizardResourceTextGet(11015) + "\t" +
                                    WizardResourceTextGet(11016) + "\t" +
                                    WizardResourceTextGet(11017) + "\t" +
                                    WizardResourceTextGet(11018) + "\t" +
                                    WizardResourceTextGet(11019) + "\t" +
                                    WizardResourceTextGet(11020) + "\t" +
                                    WizardResourceTextGet(11021) + "\t" +
                                    WizardResourceTextGet(11022) + "\t" +
                                    WizardResourceTextGet(11023) + "\t" +
                                    WizardResourceTextGet(11024) + "\t" +
                                    WizardResourceTextGet(11025) + "\t" +
                                    WizardResourceTextGet(11026) + "\t" +
                                    WizardResourceTextGet(11027) + "\n";
                        // Inserted last, so the header becomes the first line. The selection now
                        // covers exactly the header plus one line per contact. ConvertToTable
                        // turns that into nContactCount + 1 rows of 18 tab-separated columns.
                        objNewWordDoc.Application.Selection.InsertBefore(strHeaderText);

                        // Now convert the Contacts text into a proper Table (only do this if there are Contacts)
                        objNewWordDoc.Application.Selection.ConvertToTable(
                            Microsoft.Office.Interop.Word.WdTableFieldSeparator.wdSeparateByTabs,
                            nContactCount + 1, // the contacts and the header row
                            18,
                            System.Type.Missing,
                            Microsoft.Office.Interop.Word.WdTableFormat.wdTableFormatNone,
                            true,
                            true,
                            true,
                            true,
                            true,
                            false,
                            true,
                            false,
                            true,
                            Microsoft.Office.Interop.Word.WdAutoFitBehavior.wdAutoFitFixed,
                            System.Type.Missing
                            );

                        // Write out the Document to a new temp file:
                        strFileLocation = System.IO.Path.GetTempFileName();

                        // Saves to the temp file path from GetTempFileName in Word's default
                        // format, keeping the file off the recent-files list.
                        objNewWordDoc.SaveAs2(strFileLocation,
                                    System.Type.Missing,
                                    System.Type.Missing,
                                    System.Type.Missing,
                                    false, //addToRecentFiles, 
                                    System.Reflection.Missing.Value,
                                    System.Reflection.Missing.Value,
                                    System.Reflection.Missing.Value,
                                    System.Reflection.Missing.Value,
                                    System.Reflection.Missing.Value,
                                    System.Reflection.Missing.Value,
                                    System.Reflection.Missing.Value,
                                    System.Reflection.Missing.Value,
                                    System.Reflection.Missing.Value,
                                    System.Reflection.Missing.Value,
                                    System.Reflection.Missing.Value,
                                    System.Reflection.Missing.Value);
                        //close the document
                        objNewWordDoc.Close(System.Type.Missing, System.Reflection.Missing.Value, System.Reflection.Missing.Value);
                        // Turns redraws back on only after a successful save.
                        objNewWordApp.ScreenUpdating = true;
                    }
                    else
                    {
                        // No contacts selected.
                        String strTitle = "";
                        String strMsg = "";
                        strTitle = WizardResourceTextGet(400);
                        strMsg = WizardResourceTextGet(11043);
                        MessageBox.Show(strMsg, strTitle, MessageBoxButtons.OK);
                    }
                }
                else
                {
                    // This is not the Contact Manager:
                    String strTitle = "";
                    String strMsg = "";
                    strTitle = WizardResourceTextGet(400);
                    strMsg = WizardResourceTextGet(11043);
                    MessageBox.Show(strMsg, strTitle, MessageBoxButtons.OK);
                }
            }
            catch
            {
                // Failed
                try
                {
                    String strTitle = "";
                    String strMsg = "";
                    strTitle = WizardResourceTextGet(400);
                    strMsg = WizardResourceTextGet(11043);
                    MessageBox.Show(strMsg, strTitle, MessageBoxButtons.OK);
                    // Clears the location so the caller will not launch the program with a partial
                    // or missing file.
                    strFileLocation = "";
                }
                catch { }
            }
            finally
            {
                // Quit the Word instance started above on every path; a document that a failure
                // left open is not saved.
                try
                {
                    // Null when the folder was not a contacts folder, or when Word failed to
                    // start.
                    if (objNewWordApp != null)
                        objNewWordApp.Quit(Word.WdSaveOptions.wdDoNotSaveChanges, System.Type.Missing, System.Type.Missing);
                }
                catch { }
            }

            // Runs on every path, because both catch blocks swallow their exceptions.
            System.Windows.Forms.Cursor.Current = Cursors.Default;
            
            // Returns either the saved file path or "".
            return strFileLocation;
            
        }

        #endregion

        #region Helpers

        /// <summary>
        /// Compares every manifest resource name case-insensitively with the requested name. It
        /// returns the first match read as text, or null if no name matches.
        /// </summary>
        private static string GetResourceText(string resourceName)
        {
            System.Reflection.Assembly asm = System.Reflection.Assembly.GetExecutingAssembly();
            string[] resourceNames = asm.GetManifestResourceNames();
            for (int i = 0; i < resourceNames.Length; ++i)
            {
                if (string.Compare(resourceName, resourceNames[i], StringComparison.OrdinalIgnoreCase) == 0)
                {
                    using (System.IO.StreamReader resourceReader = new System.IO.StreamReader(asm.GetManifestResourceStream(resourceNames[i])))
                    {
                        if (resourceReader != null)
                        {
                            return resourceReader.ReadToEnd();
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Use the Gardevan Wizard ActiveX component to retrieve the resource text for a given ID
        /// </summary>
        static private String WizardResourceTextGet(int nResourceID)
        {
            // The component is told the buffer holds 2048 characters, while the buffer actually
            // holds 2060, so the extra 12 give spare room.
            int nSize = 2048;
            // The space-filled string only fixes the size of the unmanaged buffer that
            // StringToHGlobalAuto allocates and copies it into.
            String strResult = new string(' ', nSize + 12);
            IntPtr ptrResult = IntPtr.Zero;
            try
            {
                ptrResult = System.Runtime.InteropServices.Marshal.StringToHGlobalAuto(strResult);
                // The ActiveX method takes the buffer address as a 64-bit integer, not as a
                // pointer.
                long ptrLongResult = ptrResult.ToInt64();

                // Call the ActiveX method:
                AVWIZRESLib.WizardResource objResource = new AVWIZRESLib.WizardResource();
                // A new component instance is created for every lookup. Callers use this for every
                // label, header and message.
                objResource.StringResourceGet(ptrLongResult, nSize, nResourceID);

                // Convert the result and return it
                strResult = System.Runtime.InteropServices.Marshal.PtrToStringAuto(ptrResult);
            }
            catch
            {
                // Any failure, such as the component not being registered, yields "", so labels
                // and messages become empty instead of throwing.
                strResult = "";
            }
            finally
            {
                // Free up resources (nothing when the copy was never made).
                System.Runtime.InteropServices.Marshal.FreeHGlobal(ptrResult);
            }

            // Return the result
            return strResult;
        }

        /// <summary>
        /// Returns the named value under strPath as a string. HKCU is tried first, then HKLM, and
        /// "" is returned if neither holds the value.
        /// </summary>
        static private String RegistryGet(String strPath, String strKey)
        {
            // Get the components install path from the Registry:
            String strResult = "";
            try
            {
                // A value under the current user takes priority over the machine-wide one.
                Microsoft.Win32.RegistryKey rootKey = Microsoft.Win32.Registry.CurrentUser;
                rootKey = rootKey.OpenSubKey(strPath);
                // A missing subkey makes OpenSubKey return null, which throws here and is caught as
                // an empty result. A missing value gives an empty result, and the key is closed.
                strResult = Convert.ToString(rootKey.GetValue(strKey));
                // The key is closed only on success; an exception skips this line.
                rootKey.Close();
            }
            catch
            {
                strResult = "";
            }

            // HKLM is read only when HKCU gave nothing. An empty value stored under HKCU also
            // counts as nothing.
            if (strResult == null || strResult == "")
            {
                try
                {
                    // Same lookup as above, against the machine-wide hive.
                    Microsoft.Win32.RegistryKey rootKey = Microsoft.Win32.Registry.LocalMachine;
                    rootKey = rootKey.OpenSubKey(strPath);
                    strResult = Convert.ToString(rootKey.GetValue(strKey));
                    rootKey.Close();
                }
                catch
                {
                    strResult = "";
                }
            }

            // Guarantees that callers never receive null.
            if (strResult == null)
            {
                strResult = "";
            }

            return strResult;
        }

        /// <summary>
        /// Turns carriage returns, line feeds and tabs into spaces, and turns null into "". For
        /// example, "Suite 4\r\nFloor 2" becomes "Suite 4  Floor 2", with two spaces.
        /// </summary>
        private string CRLFTabRemove(string strText)
        {
            String strResult = "";
            if (strText != null)
            {
                // Each character is replaced one for one, so the field length stays the same.
                strResult = strText.Replace('\r', ' ');
                strResult = strResult.Replace('\n', ' ');
                strResult = strResult.Replace('\t', ' ');
            }
            return strResult;
        }
        #endregion
    }
}

/*
 * Loads the add-in once the way the VSTO runtime does and gives every test class in the "AddIn"
 * collection the same loaded ribbon and the same Outlook object. Because that state is shared,
 * AddInTest resets it around each test. It deletes the wizard registry keys in both hives, clears
 * the selection, points the current folder at contacts and gives the test its own temporary
 * folder. The helpers cover three jobs: a shell script that stands in for the wizard and records
 * its arguments, polling for that record, and closing any window an action opens.
 */
using System;
using System.ComponentModel.Design;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using Microsoft.Office.Core;
using Microsoft.Office.Tools;
using Microsoft.Win32;
using Xunit;
using Outlook = Microsoft.Office.Interop.Outlook;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace TorbeRix.Tests
{
    /// <summary>The add-in, loaded once as Outlook's VSTO runtime loads it, on the host's Outlook.</summary>
    public class AddInHost
    {
        public readonly Outlook.Application Outlook = new Outlook.Application();
        public readonly GardevanOutlookRibbon Ribbon;

        public AddInHost()
        {
            ServiceContainer services = new ServiceContainer();
            services.AddService(typeof(Outlook.Application), Outlook);
            ThisAddIn addIn = new ThisAddIn(new Microsoft.Office.Tools.Outlook.Factory(), services);
            ((IEntryPoint)addIn).Initialize();
            ((IEntryPoint)addIn).FinishInitialization();
            // RequestService with the IRibbonExtensibility GUID reaches
            // ThisAddIn.CreateRibbonExtensibilityObject, which builds a GardevanOutlookRibbon on
            // this Outlook object, so the cast holds.
            Ribbon = (GardevanOutlookRibbon)addIn.RequestService(typeof(IRibbonExtensibility).GUID);
        }
    }

    /// <summary>
    /// Classes marked [Collection("AddIn")] get this one AddInHost, built once and never rebuilt
    /// between tests.
    /// </summary>
    [CollectionDefinition("AddIn")]
    public class AddInCollection : ICollectionFixture<AddInHost>
    {
    }

    /// <summary>Each test starts and ends with no wizard keys in the registry, an empty selection and no folder of its own.</summary>
    public abstract class AddInTest : IDisposable
    {
        protected const string WizardKey = @"Software\Gardevan\Wizard";
        protected readonly AddInHost Host;
        protected readonly string Folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

        protected AddInTest(AddInHost host)
        {
            Host = host;
            // Clears whatever an earlier test or run left behind before this test starts; the
            // missing-key and missing-folder cases do nothing.
            Dispose();
            Directory.CreateDirectory(Folder);
            // A test may switch the shared folder to another class, such as "IPM.Note", so each
            // test starts from contacts again.
            Host.Outlook.Explorer.CurrentFolder.DefaultMessageClass = "IPM.Contact";
        }

        public void Dispose()
        {
            // The false argument makes a missing key no error.
            Registry.CurrentUser.DeleteSubKeyTree(@"Software\Gardevan", false);
            Registry.LocalMachine.DeleteSubKeyTree(@"Software\Gardevan", false);
            Host.Outlook.Explorer.Selection.Clear();
            if (Directory.Exists(Folder))
                Directory.Delete(Folder, true);
        }

        protected static void SetWizardValue(RegistryKey root, string name, string value)
        {
            using (RegistryKey key = root.CreateSubKey(WizardKey))
                key.SetValue(name, value);
        }

        protected static Outlook.ContactItem Contact(string firstName, string lastName)
        {
            return new Outlook.ContactItem { FirstName = firstName, LastName = lastName };
        }

        /// <summary>A program that writes the arguments it was started with, one a line, to args.txt.</summary>
        protected string Recorder()
        {
            string path = Path.Combine(Folder, "wizard.sh");
            // The script writes args.tmp and then renames it, so args.txt appears only once it is
            // complete and a poll never reads it half written.
            File.WriteAllText(path, "#!/bin/sh\nprintf '%s\\n' \"$@\" > \"" + Folder + "/args.tmp\"\nmv \"" + Folder + "/args.tmp\" \"" + Folder + "/args.txt\"\n");
            // Makes the script executable and waits for chmod to finish, so the path can be
            // started as a program straight away.
            Process.Start("chmod", "+x " + path).WaitForExit();
            return path;
        }

        /// <summary>The recorder's arguments, or null when it was not started within the wait.</summary>
        protected string[] RecordedArguments(int milliseconds)
        {
            string path = Path.Combine(Folder, "args.txt");
            // Checks every 100 ms until the file exists or the wait is used up; 1000 gives at most
            // 10 checks.
            for (int waited = 0; !File.Exists(path) && waited < milliseconds; waited += 100)
                Thread.Sleep(100);
            return File.Exists(path) ? File.ReadAllLines(path) : null;
        }

        /// <summary>Runs the action and closes the message box it shows; gives the box's title, or null.</summary>
        protected static string CloseMessageBox(Action action)
        {
            string title = null;
            // A Windows Forms timer ticks only while a message loop runs. While a modal box is up,
            // each tick closes every open form and keeps the last title. When the action opens
            // nothing, title stays null.
            using (System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 200 })
            {
                timer.Tick += (sender, e) =>
                {
                    foreach (System.Windows.Forms.Form form in System.Windows.Forms.Application.OpenForms.Cast<System.Windows.Forms.Form>().ToList())
                    {
                        title = form.Text;
                        form.Close();
                    }
                };
                timer.Start();
                action();
            }
            return title;
        }
    }
}

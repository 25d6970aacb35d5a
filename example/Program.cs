// Does Outlook's part and no more: fills the Outlook stand-in from a contacts file, writes the wizard's
// registry values as its installer would, loads the add-in as the VSTO runtime does, calls each ribbon
// callback that the ribbon XML names, then clicks the button.
// Usage: OutlookHost.exe <contacts file> [folder message class] [Word version]
using System;
using System.ComponentModel.Design;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Microsoft.Office.Core;
using Microsoft.Office.Tools;
using Outlook = Microsoft.Office.Interop.Outlook;

class HostRibbon : IRibbonUI, IRibbonControl
{
}

static class Program
{
    static int Main(string[] args)
    {
        if (args.Length < 1)
        {
            Console.Error.WriteLine("usage: OutlookHost.exe <contacts file> [folder message class] [Word version]");
            return 2;
        }

        // The Outlook side: a current folder of the given class that holds and selects the contacts.
        Outlook.Application outlook = new Outlook.Application();
        outlook.Explorer.CurrentFolder.DefaultMessageClass = args.Length > 1 ? args[1] : "IPM.Contact";
        string[] lines = File.ReadAllLines(args[0]);
        string[] names = lines[0].Split('\t');
        foreach (string line in lines.Skip(1).Where(l => l.Trim() != ""))
        {
            Outlook.ContactItem contact = new Outlook.ContactItem();
            string[] values = line.Split('\t');
            for (int i = 0; i < names.Length && i < values.Length; i++)
                typeof(Outlook.ContactItem).GetProperty(names[i]).SetValue(contact, values[i]);
            outlook.Explorer.Selection.Add(contact);
        }

        // The wizard's installer: its path and the Word version under the registry path of text 10000.
        string wizard = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../stubs/wizard.sh"));
        using (Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(@"Software\Gardevan\Wizard"))
        {
            key.SetValue("AppPath", wizard);
            key.SetValue("WordVer", args.Length > 2 ? args[2] : "16");
        }

        // The VSTO runtime: load the add-in, start it, and ask it for its ribbon.
        ServiceContainer host = new ServiceContainer();
        host.AddService(typeof(Outlook.Application), outlook);
        TorbeRix.ThisAddIn addIn = new TorbeRix.ThisAddIn(new Microsoft.Office.Tools.Outlook.Factory(), host);
        ((IEntryPoint)addIn).Initialize();
        ((IEntryPoint)addIn).FinishInitialization();
        IRibbonExtensibility ribbon = (IRibbonExtensibility)addIn.RequestService(typeof(IRibbonExtensibility).GUID);

        // Office: read the ribbon XML and call its callbacks by name.
        string xml = ribbon.GetCustomUI("Microsoft.Outlook.Explorer");
        Console.WriteLine(xml);
        HostRibbon control = new HostRibbon();
        string action = null;
        foreach (XElement element in XDocument.Parse(xml).Descendants())
        {
            string id = (string)element.Attribute("id") ?? element.Name.LocalName;
            foreach (XAttribute attribute in element.Attributes())
            {
                string name = attribute.Name.LocalName;
                if (name != "onLoad" && name != "onAction" && !name.StartsWith("get"))
                    continue;
                System.Reflection.MethodInfo method = ribbon.GetType().GetMethod(attribute.Value);
                if (method == null)
                    Console.WriteLine("{0} {1}: ERROR: no callback {2}", id, name, attribute.Value);
                else if (name == "onAction")
                    action = attribute.Value;
                else
                {
                    object result = method.Invoke(ribbon, new object[] { control });
                    System.Drawing.Image image = result as System.Drawing.Image;
                    Console.WriteLine("{0} {1}: {2}", id, name, image != null ? "image " + image.Width + "x" + image.Height : result ?? "(called)");
                }
            }
        }

        // The user clicks the button.
        Console.WriteLine("Clicking the button ({0})", action);
        ribbon.GetType().GetMethod(action).Invoke(ribbon, new object[] { control });
        Console.WriteLine("Word instances left running: {0}", Microsoft.Office.Interop.Word.Application.Running);
        return 0;
    }
}

/*
 * Runs checks against the shared host's ribbon. They cover copying the selection to a file, the
 * XML given per ribbon ID, whether every callback the XML names exists, the tab label's case by
 * Word version, and the texts and image the ribbon reads from the resources.
 */
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Microsoft.Win32;
using Xunit;

namespace TorbeRix.Tests
{
    [Collection("AddIn")]
    public class RibbonTests : AddInTest
    {
        public RibbonTests(AddInHost host) : base(host)
        {
        }

        [Fact]
        public void LoadedAddInHandsOutARibbonOnTheHostsOutlook()
        {
            Host.Outlook.Explorer.Selection.Add(Contact("Ada", "Krohn"));

            string file = null;

            // Null means no message box was shown; the returned path holds the contact with its
            // fields tab-separated.
            Assert.Null(CloseMessageBox(() => file = Host.Ribbon.OutlookSelectionCopy()));
            Assert.Contains("Ada\tKrohn", File.ReadAllText(file));
        }

        [Fact]
        public void CustomUIIsGivenOnlyForTheExplorer()
        {
            XDocument xml = XDocument.Parse(Host.Ribbon.GetCustomUI("Microsoft.Outlook.Explorer"));

            Assert.Equal("customUI", xml.Root.Name.LocalName);
            // Any ribbon ID other than the explorer's gives an empty string, not XML.
            Assert.Equal("", Host.Ribbon.GetCustomUI("Microsoft.Outlook.Mail.Read"));
        }

        [Fact]
        public void EveryCallbackThatTheXmlNamesExists()
        {
            XDocument xml = XDocument.Parse(Host.Ribbon.GetCustomUI("Microsoft.Outlook.Explorer"));
            string[] callbacks = xml.Descendants().Attributes()
                .Where(a => a.Name.LocalName.StartsWith("get") || a.Name.LocalName.StartsWith("on"))
                .Select(a => a.Value).ToArray();

            // Counts every attribute starting with "get" or "on", so adding or removing a callback
            // in the XML changes this number.
            Assert.Equal(9, callbacks.Length);
            Assert.All(callbacks, name => Assert.NotNull(typeof(GardevanOutlookRibbon).GetMethod(name)));
        }

        [Fact]
        public void TabLabelIsUpperCaseFromWordVersion15()
        {
            // With no WordVer (the base class deleted the key) and with "14", the label stays as
            // the resource has it. From "15" on it is upper case.
            Assert.Equal("Gardevan", new GardevanOutlookRibbon().OnGardevanTabLabelGet(null));
            SetWizardValue(Registry.CurrentUser, "WordVer", "14");
            Assert.Equal("Gardevan", new GardevanOutlookRibbon().OnGardevanTabLabelGet(null));
            SetWizardValue(Registry.CurrentUser, "WordVer", "15");
            Assert.Equal("GARDEVAN", new GardevanOutlookRibbon().OnGardevanTabLabelGet(null));
        }

        [Fact]
        public void LabelsTipsAndImageComeFromTheResources()
        {
            GardevanOutlookRibbon ribbon = Host.Ribbon;
            string tip = "Send the selected contacts to the Gardevan Wizard.";

            Assert.Equal("Contact Wizard", ribbon.OnGardevanWizardGroupLabelGet(null));
            Assert.Equal("Contact Wizard", ribbon.OnGardevanWizardButtonLabelGet(null));
            Assert.Equal(tip, ribbon.OnGardevanWizardButtonScreenTipGet(null));
            Assert.Equal(tip, ribbon.OnGardevanWizardButtonSuperTipGet(null));
            Assert.Equal(tip, ribbon.OnGardevanWizardButtonDescriptionGet(null));
            // The image is checked by its size only, 32 by 32.
            Assert.Equal(new System.Drawing.Size(32, 32), ribbon.OnGardevanWizardImageGet(null).Size);
        }
    }
}

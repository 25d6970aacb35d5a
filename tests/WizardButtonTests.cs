/*
 * Presses the wizard button with the recorder script registered as the wizard. It then reads the
 * arguments and the table file the wizard received, and checks that no Word instance is left
 * running. Other cases check that a folder of another class or an empty selection only shows the
 * "Gardevan Wizard" message box. The last test checks that the wizard path is read from the
 * current user first and from the local machine when the user has none.
 */
using System.IO;
using System.Linq;
using Microsoft.Win32;
using Xunit;
using Outlook = Microsoft.Office.Interop.Outlook;
using Word = Microsoft.Office.Interop.Word;

namespace TorbeRix.Tests
{
    [Collection("AddIn")]
    public class WizardButtonTests : AddInTest
    {
        public WizardButtonTests(AddInHost host) : base(host)
        {
        }

        [Fact]
        public void ButtonStartsTheWizardWithTheContactsTable()
        {
            SetWizardValue(Registry.CurrentUser, "AppPath", Recorder());
            Outlook.ContactItem first = Contact("Ada", "Krohn");
            first.BusinessAddressStreet = "Suite 4\r\nFloor\t2";
            // The string stands for a non-contact item and must be skipped, so the file has a
            // header and two rows.
            Host.Outlook.Explorer.Selection.AddRange(new object[] { first, "a mail", Contact("Liv", "Aasen") });
            // Taken before the click, so equal counts afterwards mean every Word instance started
            // was quit.
            int wordRunning = Word.Application.Running;

            Assert.Null(CloseMessageBox(() => Host.Ribbon.OnGardevanWizardButtonAction(null)));
            Assert.Equal(wordRunning, Word.Application.Running);

            string[] arguments = RecordedArguments(10000);
            // The recorder writes one argument per line, so the fourth line is the table file's
            // path.
            Assert.Equal(new[] { "-Type", "3", "-FileName" }, arguments.Take(3));
            string[][] rows = File.ReadAllLines(arguments[3]).Select(line => line.Split('\t')).ToArray();
            Assert.Equal(3, rows.Length);
            // 18 columns, one per ContactItem field, for the header and for each contact alike.
            Assert.All(rows, row => Assert.Equal(18, row.Length));
            Assert.Equal(new[] { "Title", "Suffix", "First Name", "Last Name" }, rows[0].Take(4));
            Assert.Equal("Home Country", rows[0][17]);
            // Rows come in the reverse of the selection order: Liv, added last, is first after the
            // header.
            Assert.Equal("Liv", rows[1][2]);
            Assert.Equal("Ada", rows[2][2]);
            // "\r", "\n" and "\t" each become one space, so "Suite 4\r\nFloor\t2" stays in a
            // single cell of a single row.
            Assert.Equal("Suite 4  Floor 2", rows[2][6]);
        }

        [Fact]
        public void NoContactsFolderOrNoSelectionShowsTheMessageAndStartsNothing()
        {
            SetWizardValue(Registry.CurrentUser, "AppPath", Recorder());
            Host.Outlook.Explorer.CurrentFolder.DefaultMessageClass = "IPM.Note";
            Host.Outlook.Explorer.Selection.Add(Contact("Ada", "Krohn"));
            string file = "unset";

            Assert.Equal("Gardevan Wizard", CloseMessageBox(() => file = Host.Ribbon.OutlookSelectionCopy()));
            // An empty string, not null, is what OutlookSelectionCopy gives when it writes no
            // file.
            Assert.Equal("", file);
            Assert.Equal("Gardevan Wizard", CloseMessageBox(() => Host.Ribbon.OnGardevanWizardButtonAction(null)));

            Host.Outlook.Explorer.CurrentFolder.DefaultMessageClass = "IPM.Contact";
            Host.Outlook.Explorer.Selection.Clear();
            int wordRunning = Word.Application.Running;
            Assert.Equal("Gardevan Wizard", CloseMessageBox(() => file = Host.Ribbon.OutlookSelectionCopy()));
            Assert.Equal("", file);
            Assert.Equal(wordRunning, Word.Application.Running);
            Assert.Equal("Gardevan Wizard", CloseMessageBox(() => Host.Ribbon.OnGardevanWizardButtonAction(null)));
            // A short wait is enough here because nothing should have started.
            Assert.Null(RecordedArguments(1000));
        }

        [Fact]
        public void WizardPathIsReadFromTheUserThenTheMachine()
        {
            Host.Outlook.Explorer.Selection.Add(Contact("Ada", "Krohn"));
            // No AppPath in either hive: the box is shown and no wizard starts.
            Assert.Equal("Gardevan Wizard", CloseMessageBox(() => Host.Ribbon.OnGardevanWizardButtonAction(null)));
            Assert.Null(RecordedArguments(1000));

            // Only the machine key is set this time, so a start proves the fallback.
            SetWizardValue(Registry.LocalMachine, "AppPath", Recorder());
            Assert.Null(CloseMessageBox(() => Host.Ribbon.OnGardevanWizardButtonAction(null)));
            Assert.NotNull(RecordedArguments(10000));
        }
    }
}

// Stand-in for the Office ribbon interfaces (Microsoft.Office.Core), which Office hands to the add-in.
// Only the members that the add-in calls.
namespace Microsoft.Office.Core
{
    public interface IRibbonExtensibility
    {
        string GetCustomUI(string RibbonID);
    }

    public interface IRibbonUI
    {
    }

    public interface IRibbonControl
    {
    }
}

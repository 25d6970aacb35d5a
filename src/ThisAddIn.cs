namespace TorbeRix
{
    public partial class ThisAddIn
    {
        /// <summary>
        /// Outlook asks for the ribbon here; it works on this add-in's Outlook application.
        /// </summary>
        protected override Microsoft.Office.Core.IRibbonExtensibility CreateRibbonExtensibilityObject()
        {
            GardevanOutlookRibbon ribbon = new GardevanOutlookRibbon();
            ribbon.m_oOutlookApplication = this.Application;
            return ribbon;
        }
    }
}

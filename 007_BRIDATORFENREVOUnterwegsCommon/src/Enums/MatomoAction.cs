/*
 * Lists analytics actions, each carrying a System.ComponentModel Description attribute whose text,
 * not the identifier, serves as the label. Values count from 0 in declaration order, from
 * ErrorReceived as 0 to ShowRoute as 22, and inserting a member shifts every later number.
 */
using System.ComponentModel;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Enums
{
    public enum MatomoAction
    {
        [Description("Error received")] ErrorReceived,
        [Description("Value changed")] ValueChanged,
        [Description("Button clicked")] ButtonClicked,
        [Description("Item created")] ItemCreated,
        [Description("Login performed")] LoginPerformed,
        [Description("Item removed")] ItemRemoved,
        [Description("Menu item clicked")] MenuItemClicked,
        [Description("Items loaded")] ItemsLoaded,
        /// <summary>
        /// Here the label differs from the identifier: NewsDetailsClicked carries "Hyperlink
        /// clicked", so anything reading the Description reports that text.
        /// </summary>
        [Description("Hyperlink clicked")] NewsDetailsClicked,
        [Description("Country selected")] CountrySelected,
        [Description("Performance measured")] PerformanceMeasured,
        [Description("App started")] AppStarted,
        [Description("Tab activated")] TabActivated,

        [Description("Important message clicked")] ImportantMessageClicked,
        [Description("Emergency message clicked")] EmergencyMessageClicked,
        [Description("Webcam details opened")] WebcamDetailsOpened,
        [Description("E-charging staion details opened")] EChrgingStationDetailsOpened,
        [Description("Sale location details opened")] SaleLocationDetailsOpened,
        [Description("Traffic message details opened")] TrafficMessageDetailsOpened,
        [Description("Construction site details opened")] ConstructionSiteDetailsOpened,
        [Description("Rest area details opened")] RestAreaDetailsOpened,
        [Description("Park&Drive details opened")] ParkAndDriveDetailsOpened,
        /// <summary>
        /// ShowRoute, value 22, is the last member; its label "Route shown" reverses the
        /// identifier's word order.
        /// </summary>
        [Description("Route shown")] ShowRoute
    }
}

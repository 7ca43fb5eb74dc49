/*
 * Holds the names of elements in the navigation templates that code looks up at runtime, plus a
 * set of device model identifiers.
 */
namespace ALNOVEX.MobileTemplate.Shared
{
    public class Constants
    {
        //Grid Name
        public const string 
            Grid_Name_MainNavTemplateGrid = "MainNavTemplateGrid";

        public const string
            Grid_Name_PageHeaderTemplateGrid = "PageHeaderTemplateGrid";

#region Main Nav Template
        //Content Presenter
        public const string
            View_Name_MainNavContentPresenter = "MainNavContentPresenter";

        public const string
            View_Name_MainNavTemplateBoxView = "MainNavTemplateBoxView";

#endregion

        public const string
            Grid_Name_PageHeaderNavigationTemplateGrid = "PageHeaderNavigationTemplateGrid";

        /// <summary>
        /// Mixes a display-style name with comma-separated hardware identifiers, so any comparison
        /// must use the same form the device info reports.
        /// </summary>
        public const string
            DeviceInfo_Model_iPhone_X = "iPhone X",
            DeviceInfo_Model_iPhone_XR = "iPhone11,8",
            DeviceInfo_Model_iPhone_XS = "iPhone11,2",
            DeviceInfo_Model_iPhone_XS_Max = "iPhone11,4",
            DeviceInfo_Model_iPhone_11 = "iPhone12";
    }
}

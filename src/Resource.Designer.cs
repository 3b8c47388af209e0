namespace FineReader.Setup.UI {
    using System.Reflection;
    
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    public class Resource {

        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resource() {
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("FineReader.Setup.UI.Resource", typeof(Resource).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }

        public static string Another_Product_Version_Installed {
            get {
                return ResourceManager.GetString("Another_Product_Version_Installed", resourceCulture);
            }
        }
        
        public static string Apply_Acquire {
            get {
                return ResourceManager.GetString("Apply_Acquire", resourceCulture);
            }
        }
        
        public static string Apply_Acquire_Error {
            get {
                return ResourceManager.GetString("Apply_Acquire_Error", resourceCulture);
            }
        }
        
        public static string Apply_Begin {
            get {
                return ResourceManager.GetString("Apply_Begin", resourceCulture);
            }
        }
        
        public static string Apply_Cancel {
            get {
                return ResourceManager.GetString("Apply_Cancel", resourceCulture);
            }
        }
        
        public static string Apply_Cancel_Uninstall {
            get {
                return ResourceManager.GetString("Apply_Cancel_Uninstall", resourceCulture);
            }
        }
        
        public static string Apply_Complete {
            get {
                return ResourceManager.GetString("Apply_Complete", resourceCulture);
            }
        }
        
        public static string Apply_Error {
            get {
                return ResourceManager.GetString("Apply_Error", resourceCulture);
            }
        }
        
        public static string Apply_Error_Package {
            get {
                return ResourceManager.GetString("Apply_Error_Package", resourceCulture);
            }
        }
        
        public static string Apply_Package_Install {
            get {
                return ResourceManager.GetString("Apply_Package_Install", resourceCulture);
            }
        }
        
        public static string Apply_Package_Uninstall {
            get {
                return ResourceManager.GetString("Apply_Package_Uninstall", resourceCulture);
            }
        }
        
        public static string Apply_Verify {
            get {
                return ResourceManager.GetString("Apply_Verify", resourceCulture);
            }
        }
        
        public static string Common_Button_Repair {
            get {
                return ResourceManager.GetString("Common_Button_Repair", resourceCulture);
            }
        }
        
        public static string Common_CancelConfirm_Description {
            get {
                return ResourceManager.GetString("Common_CancelConfirm_Description", resourceCulture);
            }
        }
        
        public static string Common_ErrorHint_AbortRetryIgnore {
            get {
                return ResourceManager.GetString("Common_ErrorHint_AbortRetryIgnore", resourceCulture);
            }
        }
        
        public static string Common_ErrorHint_RetryCancel {
            get {
                return ResourceManager.GetString("Common_ErrorHint_RetryCancel", resourceCulture);
            }
        }
        
        public static string Common_Installer_Title {
            get {
                return ResourceManager.GetString("Common_Installer_Title", resourceCulture);
            }
        }
        
        public static string Common_Language_BR {
            get {
                return ResourceManager.GetString("Common_Language_BR", resourceCulture);
            }
        }
        
        public static string Common_Language_BU {
            get {
                return ResourceManager.GetString("Common_Language_BU", resourceCulture);
            }
        }
        
        public static string Common_Language_CS {
            get {
                return ResourceManager.GetString("Common_Language_CS", resourceCulture);
            }
        }
        
        public static string Common_Language_DE {
            get {
                return ResourceManager.GetString("Common_Language_DE", resourceCulture);
            }
        }
        
        public static string Common_Language_DK {
            get {
                return ResourceManager.GetString("Common_Language_DK", resourceCulture);
            }
        }
        
        public static string Common_Language_EN {
            get {
                return ResourceManager.GetString("Common_Language_EN", resourceCulture);
            }
        }
        
        public static string Common_Language_ES {
            get {
                return ResourceManager.GetString("Common_Language_ES", resourceCulture);
            }
        }
        
        public static string Common_Language_FR {
            get {
                return ResourceManager.GetString("Common_Language_FR", resourceCulture);
            }
        }
        
        public static string Common_Language_GR {
            get {
                return ResourceManager.GetString("Common_Language_GR", resourceCulture);
            }
        }
        
        public static string Common_Language_Group {
            get {
                return ResourceManager.GetString("Common_Language_Group", resourceCulture);
            }
        }
        
        public static string Common_Language_HU {
            get {
                return ResourceManager.GetString("Common_Language_HU", resourceCulture);
            }
        }
        
        public static string Common_Language_IT {
            get {
                return ResourceManager.GetString("Common_Language_IT", resourceCulture);
            }
        }
        
        public static string Common_Language_JP {
            get {
                return ResourceManager.GetString("Common_Language_JP", resourceCulture);
            }
        }
        
        public static string Common_Language_KO {
            get {
                return ResourceManager.GetString("Common_Language_KO", resourceCulture);
            }
        }
        
        public static string Common_Language_NL {
            get {
                return ResourceManager.GetString("Common_Language_NL", resourceCulture);
            }
        }
        
        public static string Common_Language_PL {
            get {
                return ResourceManager.GetString("Common_Language_PL", resourceCulture);
            }
        }
        
        public static string Common_Language_RU {
            get {
                return ResourceManager.GetString("Common_Language_RU", resourceCulture);
            }
        }
        
        public static string Common_Language_SE {
            get {
                return ResourceManager.GetString("Common_Language_SE", resourceCulture);
            }
        }
        
        public static string Common_Language_SK {
            get {
                return ResourceManager.GetString("Common_Language_SK", resourceCulture);
            }
        }
        
        public static string Common_Language_TR {
            get {
                return ResourceManager.GetString("Common_Language_TR", resourceCulture);
            }
        }
        
        public static string Common_Language_UA {
            get {
                return ResourceManager.GetString("Common_Language_UA", resourceCulture);
            }
        }
        
        public static string Common_Language_VN {
            get {
                return ResourceManager.GetString("Common_Language_VN", resourceCulture);
            }
        }
        
        public static string Common_Language_ZHS {
            get {
                return ResourceManager.GetString("Common_Language_ZHS", resourceCulture);
            }
        }
        
        public static string Common_Language_ZHT {
            get {
                return ResourceManager.GetString("Common_Language_ZHT", resourceCulture);
            }
        }
        
        public static string Detect_Begin {
            get {
                return ResourceManager.GetString("Detect_Begin", resourceCulture);
            }
        }
        
        public static string Detect_Complete {
            get {
                return ResourceManager.GetString("Detect_Complete", resourceCulture);
            }
        }
        
        public static string Detect_Error {
            get {
                return ResourceManager.GetString("Detect_Error", resourceCulture);
            }
        }
        
        public static string Detect_Location {
            get {
                return ResourceManager.GetString("Detect_Location", resourceCulture);
            }
        }
        
        public static string Detect_Nothing_Install {
            get {
                return ResourceManager.GetString("Detect_Nothing_Install", resourceCulture);
            }
        }
        
        public static string Detect_Package_Begin {
            get {
                return ResourceManager.GetString("Detect_Package_Begin", resourceCulture);
            }
        }
        
        public static string Detect_Package_Complete {
            get {
                return ResourceManager.GetString("Detect_Package_Complete", resourceCulture);
            }
        }
        
        public static string Detect_Package_Feature {
            get {
                return ResourceManager.GetString("Detect_Package_Feature", resourceCulture);
            }
        }
        
        public static string Detect_Page_Title_0 {
            get {
                return ResourceManager.GetString("Detect_Page_Title_0", resourceCulture);
            }
        }
        
        public static string Detect_Page_Title_1 {
            get {
                return ResourceManager.GetString("Detect_Page_Title_1", resourceCulture);
            }
        }
        
        public static string Detect_Related_Bundle {
            get {
                return ResourceManager.GetString("Detect_Related_Bundle", resourceCulture);
            }
        }
        
        public static string Detect_Related_Package {
            get {
                return ResourceManager.GetString("Detect_Related_Package", resourceCulture);
            }
        }
        
        public static string Detect_Update {
            get {
                return ResourceManager.GetString("Detect_Update", resourceCulture);
            }
        }
        
        public static string Detect_Version {
            get {
                return ResourceManager.GetString("Detect_Version", resourceCulture);
            }
        }
        
        public static string Disk_Space_Info {
            get {
                return ResourceManager.GetString("Disk_Space_Info", resourceCulture);
            }
        }
        
        public static string ERR_STP_KB2919355 {
            get {
                return ResourceManager.GetString("ERR_STP_KB2919355", resourceCulture);
            }
        }
        
        public static string Error_Directory_Not_Empty {
            get {
                return ResourceManager.GetString("Error_Directory_Not_Empty", resourceCulture);
            }
        }
        
        public static string Error_Page_Description {
            get {
                return ResourceManager.GetString("Error_Page_Description", resourceCulture);
            }
        }
        
        public static string Error_Page_Description_Uninstall {
            get {
                return ResourceManager.GetString("Error_Page_Description_Uninstall", resourceCulture);
            }
        }
        
        public static string Error_Page_Title_0 {
            get {
                return ResourceManager.GetString("Error_Page_Title_0", resourceCulture);
            }
        }
        
        public static string Error_Page_Title_0_Uninstall {
            get {
                return ResourceManager.GetString("Error_Page_Title_0_Uninstall", resourceCulture);
            }
        }
        
        public static string Error_Page_Title_1 {
            get {
                return ResourceManager.GetString("Error_Page_Title_1", resourceCulture);
            }
        }
        
        public static string Error_Page_Title_1_Uninstall {
            get {
                return ResourceManager.GetString("Error_Page_Title_1_Uninstall", resourceCulture);
            }
        }
        
        public static string Error_Path_Is_Not_Accessed {
            get {
                return ResourceManager.GetString("Error_Path_Is_Not_Accessed", resourceCulture);
            }
        }
        
        public static string Error_Path_Is_Remote {
            get {
                return ResourceManager.GetString("Error_Path_Is_Remote", resourceCulture);
            }
        }
        
        public static string EULA {
            get {
                return ResourceManager.GetString("EULA", resourceCulture);
            }
        }
        
        public static string EULA_Page_Check_PrivacyPolicy_Left {
            get {
                return ResourceManager.GetString("EULA_Page_Check_PrivacyPolicy_Left", resourceCulture);
            }
        }
        
        public static string EULA_Page_Check_PrivacyPolicy_Right {
            get {
                return ResourceManager.GetString("EULA_Page_Check_PrivacyPolicy_Right", resourceCulture);
            }
        }
        
        public static string EULA_Page_Check_PrivacyPolicy_Text {
            get {
                return ResourceManager.GetString("EULA_Page_Check_PrivacyPolicy_Text", resourceCulture);
            }
        }
        
        public static string IDF_TORLATIX_Hot_Folder {
            get {
                return ResourceManager.GetString("IDF_TORLATIX_Hot_Folder", resourceCulture);
            }
        }
        
        public static string IDF_TORLATIX_ScreenshotReader {
            get {
                return ResourceManager.GetString("IDF_TORLATIX_ScreenshotReader", resourceCulture);
            }
        }
        
        public static string IDF_Compare_Doc {
            get {
                return ResourceManager.GetString("IDF_Compare_Doc", resourceCulture);
            }
        }
        
        public static string IDF_FD_Comparator {
            get {
                return ResourceManager.GetString("IDF_FD_Comparator", resourceCulture);
            }
        }
        
        public static string IDF_FD_HF {
            get {
                return ResourceManager.GetString("IDF_FD_HF", resourceCulture);
            }
        }
        
        public static string IDF_FD_MSExplorerIntegration {
            get {
                return ResourceManager.GetString("IDF_FD_MSExplorerIntegration", resourceCulture);
            }
        }
        
        public static string IDF_FD_MSOfficeIntegration {
            get {
                return ResourceManager.GetString("IDF_FD_MSOfficeIntegration", resourceCulture);
            }
        }
        
        public static string IDF_FD_SReader {
            get {
                return ResourceManager.GetString("IDF_FD_SReader", resourceCulture);
            }
        }
        
        public static string IDF_FN_MSExplorerIntegration {
            get {
                return ResourceManager.GetString("IDF_FN_MSExplorerIntegration", resourceCulture);
            }
        }
        
        public static string IDF_FN_MSOfficeIntegration {
            get {
                return ResourceManager.GetString("IDF_FN_MSOfficeIntegration", resourceCulture);
            }
        }
        
        public static string IDF_MT_CloseAppByGlobalMutex {
            get {
                return ResourceManager.GetString("IDF_MT_CloseAppByGlobalMutex", resourceCulture);
            }
        }
        
        public static string IDF_MT_CloseApplications {
            get {
                return ResourceManager.GetString("IDF_MT_CloseApplications", resourceCulture);
            }
        }
        
        public static string IDF_MTLC_NotValidBinaryOS {
            get {
                return ResourceManager.GetString("IDF_MTLC_NotValidBinaryOS", resourceCulture);
            }
        }
        
        public static string IDF_MTLC_WinNTIsNotSupported {
            get {
                return ResourceManager.GetString("IDF_MTLC_WinNTIsNotSupported", resourceCulture);
            }
        }
        
        public static string IDS__IsCancelDlg_6 {
            get {
                return ResourceManager.GetString("IDS__IsCancelDlg_6", resourceCulture);
            }
        }
        
        public static string IDS__IsCancelDlg_8 {
            get {
                return ResourceManager.GetString("IDS__IsCancelDlg_8", resourceCulture);
            }
        }
        
        public static string IDS__IsCustomSelectionDlg_6 {
            get {
                return ResourceManager.GetString("IDS__IsCustomSelectionDlg_6", resourceCulture);
            }
        }
        
        public static string IDS__IsCustomSelectionDlg_8 {
            get {
                return ResourceManager.GetString("IDS__IsCustomSelectionDlg_8", resourceCulture);
            }
        }
        
        public static string IDS__IsExitDialog_3 {
            get {
                return ResourceManager.GetString("IDS__IsExitDialog_3", resourceCulture);
            }
        }
        
        public static string IDS__IsExitDialog_4 {
            get {
                return ResourceManager.GetString("IDS__IsExitDialog_4", resourceCulture);
            }
        }
        
        public static string IDS__IsLicenseDlg_5 {
            get {
                return ResourceManager.GetString("IDS__IsLicenseDlg_5", resourceCulture);
            }
        }
        
        public static string IDS__IsLicenseDlg_7 {
            get {
                return ResourceManager.GetString("IDS__IsLicenseDlg_7", resourceCulture);
            }
        }
        
        public static string IDS__IsMaintenanceDlg_10 {
            get {
                return ResourceManager.GetString("IDS__IsMaintenanceDlg_10", resourceCulture);
            }
        }
        
        public static string IDS__IsMaintenanceDlg_12 {
            get {
                return ResourceManager.GetString("IDS__IsMaintenanceDlg_12", resourceCulture);
            }
        }
        
        public static string IDS__IsMaintenanceDlg_13 {
            get {
                return ResourceManager.GetString("IDS__IsMaintenanceDlg_13", resourceCulture);
            }
        }
        
        public static string IDS__IsMaintenanceDlg_14 {
            get {
                return ResourceManager.GetString("IDS__IsMaintenanceDlg_14", resourceCulture);
            }
        }
        
        public static string IDS__IsMaintenanceDlg_5 {
            get {
                return ResourceManager.GetString("IDS__IsMaintenanceDlg_5", resourceCulture);
            }
        }
        
        public static string IDS__IsMaintenanceDlg_6 {
            get {
                return ResourceManager.GetString("IDS__IsMaintenanceDlg_6", resourceCulture);
            }
        }
        
        public static string IDS__IsMaintenanceDlg_8 {
            get {
                return ResourceManager.GetString("IDS__IsMaintenanceDlg_8", resourceCulture);
            }
        }
        
        public static string IDS__IsMaintenanceDlg_9 {
            get {
                return ResourceManager.GetString("IDS__IsMaintenanceDlg_9", resourceCulture);
            }
        }
        
        public static string IDS__IsProgressDlg_15 {
            get {
                return ResourceManager.GetString("IDS__IsProgressDlg_15", resourceCulture);
            }
        }
        
        public static string IDS__IsProgressDlg_16 {
            get {
                return ResourceManager.GetString("IDS__IsProgressDlg_16", resourceCulture);
            }
        }
        
        public static string IDS__IsProgressDlg_7 {
            get {
                return ResourceManager.GetString("IDS__IsProgressDlg_7", resourceCulture);
            }
        }
        
        public static string IDS__IsProgressDlg_9 {
            get {
                return ResourceManager.GetString("IDS__IsProgressDlg_9", resourceCulture);
            }
        }
        
        public static string IDS__IsReadyToInstallDlg_CheckBoxNoPrompt {
            get {
                return ResourceManager.GetString("IDS__IsReadyToInstallDlg_CheckBoxNoPrompt", resourceCulture);
            }
        }
        
        public static string IDS__IsReadyToInstallDlg_CheckBoxShctDesktop {
            get {
                return ResourceManager.GetString("IDS__IsReadyToInstallDlg_CheckBoxShctDesktop", resourceCulture);
            }
        }
        
        public static string IDS__IsReadyToInstallDlg_CheckBoxSSRStarUp {
            get {
                return ResourceManager.GetString("IDS__IsReadyToInstallDlg_CheckBoxSSRStarUp", resourceCulture);
            }
        }
        
        public static string IDS__IsReadyToInstallDlg_CheckBoxUpdates {
            get {
                return ResourceManager.GetString("IDS__IsReadyToInstallDlg_CheckBoxUpdates", resourceCulture);
            }
        }
        
        public static string IDS__IsSetupTypeMinDlg_11 {
            get {
                return ResourceManager.GetString("IDS__IsSetupTypeMinDlg_11", resourceCulture);
            }
        }
        
        public static string IDS__IsSetupTypeMinDlg_12 {
            get {
                return ResourceManager.GetString("IDS__IsSetupTypeMinDlg_12", resourceCulture);
            }
        }
        
        public static string IDS__IsSetupTypeMinDlg_27 {
            get {
                return ResourceManager.GetString("IDS__IsSetupTypeMinDlg_27", resourceCulture);
            }
        }
        
        public static string IDS__IsSetupTypeMinDlg_5 {
            get {
                return ResourceManager.GetString("IDS__IsSetupTypeMinDlg_5", resourceCulture);
            }
        }
        
        public static string IDS__IsSetupTypeMinDlg_6 {
            get {
                return ResourceManager.GetString("IDS__IsSetupTypeMinDlg_6", resourceCulture);
            }
        }
        
        public static string IDS__IsSetupTypeMinDlg_9 {
            get {
                return ResourceManager.GetString("IDS__IsSetupTypeMinDlg_9", resourceCulture);
            }
        }
        
        public static string IDS__IsVerifyReadyDlg_10 {
            get {
                return ResourceManager.GetString("IDS__IsVerifyReadyDlg_10", resourceCulture);
            }
        }
        
        public static string IDS__IsVerifyReadyDlg_11 {
            get {
                return ResourceManager.GetString("IDS__IsVerifyReadyDlg_11", resourceCulture);
            }
        }
        
        public static string IDS__IsVerifyReadyDlg_5 {
            get {
                return ResourceManager.GetString("IDS__IsVerifyReadyDlg_5", resourceCulture);
            }
        }
        
        public static string IDS__IsVerifyRemoveAllDlg_5 {
            get {
                return ResourceManager.GetString("IDS__IsVerifyRemoveAllDlg_5", resourceCulture);
            }
        }
        
        public static string IDS__IsVerifyRemoveAllDlg_6 {
            get {
                return ResourceManager.GetString("IDS__IsVerifyRemoveAllDlg_6", resourceCulture);
            }
        }
        
        public static string IDS__IsVerifyRemoveAllDlg_8 {
            get {
                return ResourceManager.GetString("IDS__IsVerifyRemoveAllDlg_8", resourceCulture);
            }
        }
        
        public static string IDS__IsVerifyRemoveAllDlg_9 {
            get {
                return ResourceManager.GetString("IDS__IsVerifyRemoveAllDlg_9", resourceCulture);
            }
        }
        
        public static string IDS_BACK {
            get {
                return ResourceManager.GetString("IDS_BACK", resourceCulture);
            }
        }
        
        public static string IDS_CANCEL {
            get {
                return ResourceManager.GetString("IDS_CANCEL", resourceCulture);
            }
        }
        
        public static string IDS_INSTALL {
            get {
                return ResourceManager.GetString("IDS_INSTALL", resourceCulture);
            }
        }
        
        public static string IDS_NEXT {
            get {
                return ResourceManager.GetString("IDS_NEXT", resourceCulture);
            }
        }
        
        public static string IDS_OK {
            get {
                return ResourceManager.GetString("IDS_OK", resourceCulture);
            }
        }
        
        public static string IDS_SETUPEXE_EXPIRE_MSG {
            get {
                return ResourceManager.GetString("IDS_SETUPEXE_EXPIRE_MSG", resourceCulture);
            }
        }
        
        public static string IDS_SetupSucces {
            get {
                return ResourceManager.GetString("IDS_SetupSucces", resourceCulture);
            }
        }
        
        public static string IDS_UITEXT_Bytes {
            get {
                return ResourceManager.GetString("IDS_UITEXT_Bytes", resourceCulture);
            }
        }
        
        public static string IDS_UITEXT_FeatureWillBeUninstalled {
            get {
                return ResourceManager.GetString("IDS_UITEXT_FeatureWillBeUninstalled", resourceCulture);
            }
        }
        
        public static string IDS_UITEXT_GB {
            get {
                return ResourceManager.GetString("IDS_UITEXT_GB", resourceCulture);
            }
        }
        
        public static string IDS_UITEXT_KB {
            get {
                return ResourceManager.GetString("IDS_UITEXT_KB", resourceCulture);
            }
        }
        
        public static string IDS_UITEXT_MB {
            get {
                return ResourceManager.GetString("IDS_UITEXT_MB", resourceCulture);
            }
        }
        
        public static string InvalidLocation_Page_Text {
            get {
                return ResourceManager.GetString("InvalidLocation_Page_Text", resourceCulture);
            }
        }
        
        public static string MSG_BUTTON_CONTINUE {
            get {
                return ResourceManager.GetString("MSG_BUTTON_CONTINUE", resourceCulture);
            }
        }
        
        public static string MSG_FI_RATE_US_DESCRIPTION_TEXT {
            get {
                return ResourceManager.GetString("MSG_FI_RATE_US_DESCRIPTION_TEXT", resourceCulture);
            }
        }
        
        public static string Options_DestinationFolder_Group {
            get {
                return ResourceManager.GetString("Options_DestinationFolder_Group", resourceCulture);
            }
        }
        
        public static string OutOfSpace_Page_Info {
            get {
                return ResourceManager.GetString("OutOfSpace_Page_Info", resourceCulture);
            }
        }
        
        public static string OutOfSpace_Page_Title_1 {
            get {
                return ResourceManager.GetString("OutOfSpace_Page_Title_1", resourceCulture);
            }
        }
        
        public static string Plan_Page_Title_0 {
            get {
                return ResourceManager.GetString("Plan_Page_Title_0", resourceCulture);
            }
        }
        
        public static string Plan_Page_Title_1 {
            get {
                return ResourceManager.GetString("Plan_Page_Title_1", resourceCulture);
            }
        }
        
        public static string Progress_Slide_Digitize_Caption {
            get {
                return ResourceManager.GetString("Progress_Slide_Digitize_Caption", resourceCulture);
            }
        }
        
        public static string Progress_Slide_Digitize_Text {
            get {
                return ResourceManager.GetString("Progress_Slide_Digitize_Text", resourceCulture);
            }
        }
        
        public static string Progress_Slide_Pdf_Editing_Caption {
            get {
                return ResourceManager.GetString("Progress_Slide_Pdf_Editing_Caption", resourceCulture);
            }
        }
        
        public static string Progress_Slide_Pdf_Editing_Text {
            get {
                return ResourceManager.GetString("Progress_Slide_Pdf_Editing_Text", resourceCulture);
            }
        }
        
        public static string Repair_Page_Title_0_Update {
            get {
                return ResourceManager.GetString("Repair_Page_Title_0_Update", resourceCulture);
            }
        }
        
        public static string Repair_Page_Title_1 {
            get {
                return ResourceManager.GetString("Repair_Page_Title_1", resourceCulture);
            }
        }
        
        public static string Repair_Page_Title_1_Update {
            get {
                return ResourceManager.GetString("Repair_Page_Title_1_Update", resourceCulture);
            }
        }
        
        public static string Resolve_Source_Error {
            get {
                return ResourceManager.GetString("Resolve_Source_Error", resourceCulture);
            }
        }
        
        public static string Start_Page_Title_0 {
            get {
                return ResourceManager.GetString("Start_Page_Title_0", resourceCulture);
            }
        }
        
        public static string Success_Page_Help_Open {
            get {
                return ResourceManager.GetString("Success_Page_Help_Open", resourceCulture);
            }
        }
        
        public static string Uninstall_Page_Hint_Cancel {
            get {
                return ResourceManager.GetString("Uninstall_Page_Hint_Cancel", resourceCulture);
            }
        }
        
        public static string Upgrade_Old_Version_Warning {
            get {
                return ResourceManager.GetString("Upgrade_Old_Version_Warning", resourceCulture);
            }
        }
    }
}

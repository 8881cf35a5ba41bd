/*
 * Holds command texts as public static strings for setting up a display PC. They cover a process
 * listing, net.exe commands for the built-in administrator account, the takeown executable with
 * its arguments, and one block per Windows version that removes app packages or disables optional
 * features. Nothing here runs a command; the fields are not readonly, so assigning one changes it
 * for every later reader. In the multi-line blocks each command sits on its own line, indented by
 * the literal's leading spaces, and inner quotes are doubled because the literals are verbatim.
 */
namespace ICU.BOL
{
    public static class PowerShellScripts
    {
        /// <summary>
        /// Get-Process is a PowerShell cmdlet that lists running processes; it works only inside a
        /// PowerShell session and cannot be started as a file name of its own.
        /// </summary>
        public static string GetProcesses = "Get-Process";

        /// <summary>
        /// Each line is a separate net.exe command, so the text must run where line breaks split
        /// commands; net asks for the password (*), then it sets the account to never expire and lifts
        /// the password age limit.
        /// </summary>
        public static string ActivateAdminUser = @"Net user administrator /active:yes
            Net user administrator * /fullname:""Display-Admin"" /comment:""Display-Admin -kun fantasien sætter grænser..""
            Net user administrator /expires:never /passwordchg:no
            Net accounts /maxpwage:unlimited";

        /// <summary>
        /// The executable and its arguments are kept apart, matching the procName/procArguments
        /// pair that RunProc_Adv takes.
        /// </summary>
        public static string TakeOwnership = @"takeown.exe";
        /// <summary>
        /// /R makes takeown recurse into subfolders, and /D Y answers yes when it meets folders the
        /// caller cannot list. The leading space lets this text be appended right after a target,
        /// so the caller still has to supply the /F path.
        /// </summary>
        public static string TakeOwnership_Args = @" /R /D Y";
        /// <summary>
        /// Each line pipes every package of the current user whose name matches the wildcard into
        /// remove-appxpackage. The broader patterns *phone*, *zune* and *bing* overlap the narrower
        /// ones listed just before them, so a package already removed by one line no longer matches
        /// a later line. A pattern that matches nothing sends an empty pipeline and removes
        /// nothing.
        /// </summary>
        public static string DisableWindows10Features = @"get-appxpackage *messaging* | remove-appxpackage
            get-appxpackage *sway* | remove-appxpackage
            get-appxpackage *commsphone* | remove-appxpackage
            get-appxpackage *windowsphone* | remove-appxpackage
            get-appxpackage *phone* | remove-appxpackage
            get-appxpackage *communicationsapps* | remove-appxpackage
            get-appxpackage *people* | remove-appxpackage
            get-appxpackage *zunemusic* | remove-appxpackage
            get-appxpackage *zunevideo* | remove-appxpackage
            get-appxpackage *zune* | remove-appxpackage
            get-appxpackage *bingfinance* | remove-appxpackage
            get-appxpackage *bingnews* | remove-appxpackage
            get-appxpackage *bingsports* | remove-appxpackage
            get-appxpackage *bingweather* | remove-appxpackage
            get-appxpackage *bing* | remove-appxpackage
            get-appxpackage *onenote* | remove-appxpackage
            get-appxpackage *alarms* | remove-appxpackage
            get-appxpackage *calculator* | remove-appxpackage
            get-appxpackage *camera* | remove-appxpackage
            get-appxpackage *photos* | remove-appxpackage
            get-appxpackage *maps* | remove-appxpackage
            get-appxpackage *soundrecorder* | remove-appxpackage
            get-appxpackage *xbox* | remove-appxpackage
            get-appxpackage *solitaire* | remove-appxpackage
            get-appxpackage *officehub* | remove-appxpackage
            get-appxpackage *skypeapp* | remove-appxpackage
            get-appxpackage *getstarted* | remove-appxpackage
            get-appxpackage *3dbuilder* | remove-appxpackage
            get-appxpackage *windowsstore* | remove-appxpackage";

        /// <summary>
        /// These are DISM commands, one per line; /online makes each one act on the running Windows
        /// installation, and feature names that contain spaces are quoted. Of the 25 lines only the
        /// last ten carry /NoRestart, which keeps DISM from restarting for those features; the
        /// first fifteen leave restart handling to DISM.
        /// </summary>
        public static string DisableWindows7Features_PS = @"dism /online /disable-feature /FeatureName:WindowsGadgetPlatform
            dism /online /disable-feature /FeatureName:InboxGames
            dism /online /disable-feature /FeatureName:""More Games""
            dism /online /disable-feature /FeatureName:Solitaire
            dism /online /disable-feature /FeatureName:SpiderSolitaire
            dism /online /disable-feature /FeatureName:Hearts
            dism /online /disable-feature /FeatureName:FreeCell
            dism /online /disable-feature /FeatureName:Minesweeper
            dism /online /disable-feature /FeatureName:PurblePlace
            dism /online /disable-feature /FeatureName:Chess
            dism /online /disable-feature /FeatureName:Shanghai
            dism /online /disable-feature /FeatureName:""Internet Games""
            dism /online /disable-feature /FeatureName:""Internet Checkers""
            dism /online /disable-feature /FeatureName:""Internet Backgammon""
            dism /online /disable-feature /FeatureName:""Internet Spades""
            dism /online /disable-feature /FeatureName:MediaCenter /NoRestart
            dism /online /disable-feature /FeatureName:OpticalMediaDisc /NoRestart
            dism /online /disable-feature /FeatureName:TabletPCOC /NoRestart
            dism /online /disable-feature /FeatureName:Printing-Foundation-Features /NoRestart
            dism /online /disable-feature /FeatureName:Printing-Foundation-InternetPrinting-Client /NoRestart
            dism /online /disable-feature /FeatureName:FaxServicesClientPackage /NoRestart
            dism /online /disable-feature /FeatureName:MSRDC-Infrastructure /NoRestart
            dism /online /disable-feature /FeatureName:Printing-XPSServices-Features /NoRestart
            dism /online /disable-feature /FeatureName:Xps-Foundation-Xps-Viewer /NoRestart
            dism /online /disable-feature /FeatureName:SearchEngine-Client-Package /NoRestart";

        /// <summary>
        /// A one-line DISM command that disables only the Chess feature, which is one of the 25
        /// features in the block above.
        /// </summary>
        public static string DisableWindows7Features = @"dism.exe /online /disable-feature /FeatureName:Chess";

        /// <summary>
        /// Every remove-appxpackage line names one full package (name, version, architecture and
        /// publisher part), so it matches only that exact build; on a machine with a different
        /// version that line reports an error and removes nothing. Lines that start with # are
        /// PowerShell comments, so the packages named in them stay installed. The text ends with a
        /// line break and indentation after the last command.
        /// </summary>
        public static string DisableWindows8Features = @"remove-appxpackage Microsoft.ZuneMusic_2.2.903.0_x64__8wekyb3d8bbwe
            remove-appxpackage Microsoft.VCLibs.120.00_12.0.21005.1_x86__8wekyb3d8bbwe
            remove-appxpackage Microsoft.VCLibs.120.00_12.0.21005.1_x64__8wekyb3d8bbwe
            remove-appxpackage Microsoft.WindowsAlarms_6.3.9654.20335_x64__8wekyb3d8bbwe

            # Microsoft.WindowsCalculator
            # PackageFamilyName : Microsoft.WindowsCalculator_8wekyb3d8bbwe

            remove-appxpackage Microsoft.WindowsReadingList_6.3.9654.20349_x64__8wekyb3d8bbwe
            remove-appxpackage Microsoft.WindowsScan_6.3.9600.16422_x64__8wekyb3d8bbwe
            remove-appxpackage Microsoft.WindowsSoundRecorder_6.3.9600.20280_x64__8wekyb3d8bbwe

            # Microsoft.XboxLIVEGames
            # remove-appxpackage Microsoft.XboxLIVEGames_2.0.139.0_x64__8wekyb3d8bbwe

            remove-appxpackage CheckPoint.VPN_1.0.0.1_neutral_neutral_cw5n1h2txyewy
            remove-appxpackage f5.vpn.client_1.0.0.11_neutral_neutral_cw5n1h2txyewy
            remove-appxpackage FileManager_6.3.9600.16384_neutral_neutral_cw5n1h2txyewy
            remove-appxpackage JuniperNetworks.JunosPulseVpn_1.0.0.206_neutral_neutral_cw5n1h2txyewy

            # Microsoft.MoCamera
            # remove-appxpackage Microsoft.MoCamera_6.3.9600.16384_neutral_neutral_cw5n1h2txyewy

            remove-appxpackage SonicWALL.MobileConnect_1.0.0.8_neutral_neutral_cw5n1h2txyewy
            remove-appxpackage windows.immersivecontrolpanel_6.2.0.0_neutral_neutral_cw5n1h2txyewy
            remove-appxpackage winstore_1.0.0.0_neutral_neutral_cw5n1h2txyewy
            remove-appxpackage Microsoft.Media.PlayReadyClient.2_2.11.2154.0_x64__8wekyb3d8bbwe
            remove-appxpackage Microsoft.WinJS.2.0_1.0.9600.17018_neutral__8wekyb3d8bbwe
            remove-appxpackage Microsoft.Media.PlayReadyClient.2_2.11.2154.0_x86__8wekyb3d8bbwe
            remove-appxpackage Microsoft.BingHealthAndFitness_3.0.2.258_x64__8wekyb3d8bbwe
            remove-appxpackage Microsoft.BingWeather_3.0.2.258_x64__8wekyb3d8bbwe
            remove-appxpackage Microsoft.BingSports_3.0.2.258_x64__8wekyb3d8bbwe
            remove-appxpackage Microsoft.Office.OneNote_16.0.2731.1016_x64__8wekyb3d8bbwe
            remove-appxpackage Microsoft.BingTravel_3.0.2.258_x64__8wekyb3d8bbwe
            remove-appxpackage microsoft.windowscommunicationsapps_17.5.9600.20498_x64__8wekyb3d8bbwe
            remove-appxpackage Microsoft.SkypeApp_2.8.0.1001_x86__kzf8qxf38zg5c
            remove-appxpackage Microsoft.ZuneVideo_2.2.902.0_x64__8wekyb3d8bbwe
            remove-appxpackage Microsoft.Reader_6.3.9654.17044_x64__8wekyb3d8bbwe
            remove-appxpackage Microsoft.BingNews_3.0.2.261_x64__8wekyb3d8bbwe
            remove-appxpackage Microsoft.BingFinance_3.0.2.258_x64__8wekyb3d8bbwe
            remove-appxpackage Microsoft.HelpAndTips_6.3.9654.20453_x64__8wekyb3d8bbwe
            remove-appxpackage Microsoft.BingMaps_2.1.2922.2139_x64__8wekyb3d8bbwe
            remove-appxpackage BrowserChoice_6.2.0.0_neutral_neutral_cw5n1h2txyewy
            remove-appxpackage Microsoft.ZuneMusic_2.2.903.0_x64__8wekyb3d8bbwe
            remove-appxpackage Microsoft.BingFoodAndDrink_3.0.2.258_x64__8wekyb3d8bbwe
            ";
    }
}

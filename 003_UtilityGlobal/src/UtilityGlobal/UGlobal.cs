/*
 * Process-wide mutable static state shared by every caller: the signed-in user, session token and
 * cookie, service base addresses, a load flag and cached project and phase data. Nothing
 * synchronizes access, and each value persists until something reassigns it.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace UtilityGlobal
{
    public class UGlobal
    {
        public static string USERNAME = "";
        public static string USERREALNAME = "";
        public static string COOKIES_BIM365 = "";
        public static string URL_BIM365 = "https://newapi.portal.example/";
        public static string URL_COMPOSER = "http://203.0.113.5:81/";
        public static string USERID = "";
        /// <summary>
        /// Stays null until a project list is stored here, so readers must check for null;
        /// PROJECTPHASE instead starts as an empty dictionary.
        /// </summary>
        public static List<WebProjectData> USERPROJECTDATA_PRIVATE = null;
        public static Dictionary<string, List<PhaseData>> PROJECTPHASE = new Dictionary<string, List<PhaseData>>();
        public static string URL_BIM50 = "https://www.portal.example:8080/";
        public static bool IsPrivateUser = true;
        public static string TOKEN = "";
        public static string Enterprise = "";
        public static string ProjectListUrl = "";
        public static string NewApi = "";
        public static string NewWeb = "";
        public static string ModelApi = "";
        public static string Web = "";
        public static bool HasLoad = false;
    }

}

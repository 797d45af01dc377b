/*
 * Plain data classes that Json.NET fills from web service replies and that callers read back. Most
 * replies share an envelope of Ret, Msg and Data, and the private and global variants differ only
 * in what Data holds. For login, Data is a WebUserDataPrivate or a token holder; for project lists
 * it is either the bare list or a total, realname and rows page. Both list shapes carry
 * WebProjectData records, and UGlobal keeps such lists and PhaseData lists in its static caches.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace UtilityGlobal
{
    #region Project

    //从 Newweb获取
    public class ProjectDataWeb
    {        
        /// <summary>
        /// These are public fields rather than properties; Json.NET reads and writes public fields
        /// as well, so this class deserializes like the others. CreateDate is a DateTime here,
        /// whereas WebProjectData keeps createdate as a string.
        /// </summary>
        public string OrganizeExtendId;
        public string OrganizeId;
        public string Title;
        public string FullName;
        public string EnCode;
        public string Description;
        public DateTime CreateDate;
        public string ManagerId;
        public string Manager;
        public string Nature;
        public string BIMComposerId;
        public string Status;
        public string ThumbnailUrl;
        public string IsPublic;
    }
    #endregion

    #region PrivateData

    public class WebLoadDataPrivate
    {
        public int Ret { get; set; }
        public string Msg { get; set; }
        public WebUserDataPrivate Data { get; set; }
    }

    public class WebLoadDataGlobal
    {
        public int Ret { get; set; }
        public string Msg { get; set; }
        public WebUserDataGlobal Data { get; set; }
    }
   
    public class WebUserDataGlobal
    {
        public string token { get; set; }
    }

    public class WebProjectListDataPrivate
    {
        public int Ret { get; set; }
        public string Msg { get; set; }
        public List<WebProjectData> Data { get; set; }
    }

    public class WebProjectListDataGlobal
    {
        public int Ret { get; set; }
        public string Msg { get; set; }
        public WebProjectListDataGlobalTotal Data { get; set; }
    }

    public class WebProjectListDataGlobalTotal
    {
        public int total { get; set; }
        public string realname { get; set; }
        public List<WebProjectData> rows { get; set; }
    }
    
    //web版的超级详细的projectData
    public class WebProjectData
    {
        public string fullname { get; set; }
        public string description { get; set; }
        public string manager { get; set; }
        public string ispublic { get; set; }
        public string thumbnailurl { get; set; }
        public string organizeid { get; set; }
        public string organizeextendid { get; set; }
        public string title { get; set; }
        public string encode { get; set; }
        /// <summary>
        /// Kept as text, so no date parsing happens during deserialization and whatever format the
        /// server sends is accepted.
        /// </summary>
        public string createdate { get; set; }
        public string managerid { get; set; }
        public string nature { get; set; }
        public string bimcomposerid { get; set; }
        public string status { get; set; }
        public string color  { get; set; }
        public string BOI_smallimgurl { get; set; }
        public string BO_CreateDate { get; set; }
        public string boi_originimg { get; set; }
        public string boi_miniimg  { get; set; }
        public string bog_longitude { get; set; }
        public string bog_latitude { get; set; }
        public string com_FullName { get; set; }
        public string endTime { get; set; }
        public string ispersonal { get; set; }
        public string ownerunit { get; set; }
        public string constructionunit { get; set; }
        public string designunit { get; set; }
        public string projectapprovaldate { get; set; }
    }
    /// <summary>
    /// ResultData is a plain string, so any structured payload inside it stays unparsed text until
    /// a caller parses it.
    /// </summary>
    public class WebPhaseListDataPrivate
    {
        public int Type { get; set; }
        public int ErrorCode { get; set; }
        public string ResultData { get; set; }
    }
    public class WebPhaseListDataGlobal
    {
        public List<ProjectData> ProjectDictData { get; set; }
        public List<QualitysecurityData> Qualitysecurity { get; set; }
    }

    /// <summary>
    /// One node of a tree: a name and a value, with the phases under it in children.
    /// </summary>
    public class ProjectData
    {
        public string name { get; set; }
        public string value { get; set; }
        public List<PhaseData> children { get; set; }
    }

    public class QualitysecurityData
    {

    }

    /// <summary>
    /// Like QualitysecurityData and WebUserDataPrivate, it declares no members, so Json.NET fills
    /// nothing into it and, with default settings, drops any incoming properties.
    /// </summary>
    public class PhaseData
    {

    }

    public class WebUserDataPrivate
    {

    }
    #endregion

    #region UploadFiles

    public class UploadFiles
    {
        public int Reg { get; set; }
        public string Msg { get; set; }
        public List<string> Data { get; set; }
    }
    #endregion
}

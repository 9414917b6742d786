/*
 * Client for a remote SOAP service that uploads a campaign, lists the campaigns stored on the
 * server and downloads one campaign's data. Each operation has a blocking method and a Begin/End
 * pair, and all of them go through the base class's Invoke, BeginInvoke and EndInvoke. These calls
 * send the arguments as a positional object array and get back an array whose element 0 is the
 * return value and whose later elements carry ref or out parameters. The constructor sets Url, so
 * every call goes to the configured address or to the built-in default.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Web.Services;
using System.Web.Services.Description;
using System.Web.Services.Protocols;
using System.Xml.Serialization;

namespace Arkanoid.CampaignWS
{
    /// <summary>
    /// Client for the campaign web service
    /// </summary>
    [DesignerCategory("code")]
    [DebuggerStepThrough]
    [WebServiceBinding(Name = "CampaignWSSoap", Namespace = "http://games.example/Arkanoid/")]
    [XmlInclude(typeof(object[]))]
    public class CampaignWS : SoapHttpClientProtocol
    {
        /// <summary>
        /// Default constructor; takes the address from the configuration if present
        /// </summary>
        public CampaignWS()
        {
            // AppSettings gives null when the key is absent, which selects the default address
            // below.
            string urlSetting = System.Configuration.ConfigurationSettings.AppSettings["Arkanoid.CampaignWS.CampaignWS"];
            if (urlSetting != null)
            {
                this.Url = string.Concat(urlSetting, "");
            }
            else
            {
                this.Url = "https://games.example/Webservices/Arkanoid/CampaignWS.asmx";
            }
        }

        /// <summary>
        /// With literal, wrapped parameters the parameter names and order become the request's XML
        /// elements, so renaming or reordering them changes the message the server receives.
        /// </summary>
        [SoapDocumentMethod("http://games.example/Arkanoid/SubmitCampaign", RequestNamespace = "http://games.example/Arkanoid/", ResponseNamespace = "http://games.example/Arkanoid/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public ReturnCode SubmitCampaign(string campaignName, byte campaignVersion, ref object[] LevelNames, [XmlElement(DataType = "base64Binary")] byte[] XmlData, [XmlElement(DataType = "base64Binary")] byte[] MD5Hash, string gamePassword, string userName, string userPassword)
        {
            // The array must follow the declared parameter order, because the base class matches
            // values to parameters by position.
            object[] results = this.Invoke("SubmitCampaign", new object[] {
                campaignName,
                campaignVersion,
                LevelNames,
                XmlData,
                MD5Hash,
                gamePassword,
                userName,
                userPassword});
            // LevelNames is sent with the request and then replaced by the server's copy in
            // results[1], which is how the ref parameter returns data.
            LevelNames = (object[])results[1];
            return (ReturnCode)results[0];
        }

        /// <summary>
        /// LevelNames is passed by value here, because the server's updated array only comes back
        /// through EndSubmitCampaign's out parameter.
        /// </summary>
        public IAsyncResult BeginSubmitCampaign(string campaignName, byte campaignVersion, object[] LevelNames, byte[] XmlData, byte[] MD5Hash, string gamePassword, string userName, string userPassword, AsyncCallback callback, object asyncState)
        {
            return this.BeginInvoke("SubmitCampaign", new object[] {
                campaignName,
                campaignVersion,
                LevelNames,
                XmlData,
                MD5Hash,
                gamePassword,
                userName,
                userPassword}, callback, asyncState);
        }

        /// <summary>
        /// Takes the IAsyncResult from BeginSubmitCampaign and unpacks the result array the same
        /// way as the blocking call.
        /// </summary>
        public ReturnCode EndSubmitCampaign(IAsyncResult asyncResult, out object[] LevelNames)
        {
            object[] results = this.EndInvoke(asyncResult);
            LevelNames = (object[])results[1];
            return (ReturnCode)results[0];
        }

        /// <summary>
        /// IsNullable = false makes the serializer omit null entries instead of writing nil
        /// elements.
        /// </summary>
        [SoapDocumentMethod("http://games.example/Arkanoid/GetCampaignListOnServer", RequestNamespace = "http://games.example/Arkanoid/", ResponseNamespace = "http://games.example/Arkanoid/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        [return: XmlArrayItem(IsNullable = false)]
        public CampaignEntry[] GetCampaignListOnServer()
        {
            // The operation takes no arguments, so an empty array is sent.
            object[] results = this.Invoke("GetCampaignListOnServer", new object[0]);
            return (CampaignEntry[])results[0];
        }

        public IAsyncResult BeginGetCampaignListOnServer(AsyncCallback callback, object asyncState)
        {
            return this.BeginInvoke("GetCampaignListOnServer", new object[0], callback, asyncState);
        }

        public CampaignEntry[] EndGetCampaignListOnServer(IAsyncResult asyncResult)
        {
            object[] results = this.EndInvoke(asyncResult);
            return (CampaignEntry[])results[0];
        }

        /// <summary>
        /// The response element is base64 text, which the serializer decodes into the returned byte
        /// array.
        /// </summary>
        [SoapDocumentMethod("http://games.example/Arkanoid/GetCampaignData", RequestNamespace = "http://games.example/Arkanoid/", ResponseNamespace = "http://games.example/Arkanoid/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        [return: XmlElement(DataType = "base64Binary")]
        public byte[] GetCampaignData(string campaignName, byte campaignVerson)
        {
            // Name first, then version, matching the declared parameters.
            object[] results = this.Invoke("GetCampaignData", new object[] {
                campaignName,
                campaignVerson});
            return (byte[])results[0];
        }

        public IAsyncResult BeginGetCampaignData(string campaignName, byte campaignVerson, AsyncCallback callback, object asyncState)
        {
            return this.BeginInvoke("GetCampaignData", new object[] {
                campaignName,
                campaignVerson}, callback, asyncState);
        }

        public byte[] EndGetCampaignData(IAsyncResult asyncResult)
        {
            object[] results = this.EndInvoke(asyncResult);
            return (byte[])results[0];
        }
    }

    /// <summary>
    /// Name and version of a campaign stored on the server
    /// </summary>
    [XmlType(Namespace = "http://games.example/Arkanoid/")]
    public class CampaignEntry
    {
        /// <summary>
        /// XmlSerializer maps these public fields to XML elements in the service's namespace.
        /// </summary>
        public string CampaignName;
        public byte CampaignVersion;

        /// <summary>
        /// XmlSerializer needs a public parameterless constructor to create entries when it
        /// deserializes the list.
        /// </summary>
        public CampaignEntry()
        {
        }
    }
}

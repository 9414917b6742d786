/*
 * SOAP client for the highscore service. Each call packs its arguments, in order, into an object
 * array for Invoke and unpacks the reply array. The reply's first element is the ReturnCode, and
 * for GetHighscores the second is the entry array. The service address comes from the application
 * setting when one is present, else from a built-in default. HighscoreEntry and ReturnCode are the
 * XML shapes of the reply in the service's namespace.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Web.Services;
using System.Web.Services.Description;
using System.Web.Services.Protocols;
using System.Xml.Serialization;

namespace Arkanoid.HighscoreWS
{
    /// <summary>
    /// Client for the highscore web service
    /// </summary>
    [DesignerCategory("code")]
    [DebuggerStepThrough]
    [WebServiceBinding(Name = "HighscoreWSSoap", Namespace = "http://games.example/Arkanoid/")]
    public class HighscoreWS : SoapHttpClientProtocol
    {
        /// <summary>
        /// Default constructor; takes the address from the configuration if present
        /// </summary>
        public HighscoreWS()
        {
            string urlSetting = System.Configuration.ConfigurationSettings.AppSettings["Arkanoid.HighscoreWS.HighscoreWS"];
            // A missing setting reads as null, which selects the built-in default address.
            if (urlSetting != null)
            {
                this.Url = string.Concat(urlSetting, "");
            }
            else
            {
                this.Url = "https://games.example/Webservices/Arkanoid/HighscoreWS.asmx";
            }
        }

        /// <summary>
        /// Gets the highscore table of a campaign, best first
        /// </summary>
        [SoapDocumentMethod("http://games.example/Arkanoid/GetHighscores", RequestNamespace = "http://games.example/Arkanoid/", ResponseNamespace = "http://games.example/Arkanoid/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public ReturnCode GetHighscores(string campaignName, byte campaignVersion, string serviceKey, [XmlArrayItem(IsNullable = false)] out HighscoreEntry[] entries)
        {
            // Argument order must match the service's GetHighscores parameters; the out parameter
            // is not sent but comes back in the reply array after the return value.
            object[] results = this.Invoke("GetHighscores", new object[] {
                campaignName,
                campaignVersion,
                serviceKey});
            entries = (HighscoreEntry[])results[1];
            return (ReturnCode)results[0];
        }

        /// <summary>
        /// Submits a player's score for a campaign
        /// </summary>
        [SoapDocumentMethod("http://games.example/Arkanoid/SubmitHighscore", RequestNamespace = "http://games.example/Arkanoid/", ResponseNamespace = "http://games.example/Arkanoid/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public ReturnCode SubmitHighscore(string campaignName, byte campaignVersion, string serviceKey, string playerName, string playerPassword, int score)
        {
            object[] results = this.Invoke("SubmitHighscore", new object[] {
                campaignName,
                campaignVersion,
                serviceKey,
                playerName,
                playerPassword,
                score});
            return (ReturnCode)results[0];
        }
    }

    /// <summary>
    /// One row of a highscore table
    /// </summary>
    [XmlType(Namespace = "http://games.example/Arkanoid/")]
    public class HighscoreEntry
    {
        public string PlayerName;
        public int Score;
        public DateTime SubmitDate;
    }

    /// <summary>
    /// Answer of the highscore service
    /// </summary>
    [XmlType(Namespace = "http://games.example/Arkanoid/")]
    public enum ReturnCode
    {
        /// <summary>
        /// XML serialization matches these members to the reply by name; this is a separate type
        /// from CampaignWS.ReturnCode, whose members differ.
        /// </summary>
        OK,
        UnknownCampaign,
        OldVersion,
        WrongPassword
    }
}

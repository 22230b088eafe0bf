/*
 * Describes a client action request that XmlSerializer writes under the root
 * ART.ClientActionRequest. RequestDate is kept out of the XML and travels only as the
 * Xml_RequestDate string attribute, so that attribute's format decides what survives a round trip.
 * Clone passes the whole object to ObjectsUtils.CloneObject.
 */
using System;
using System.Globalization;
using System.Xml.Serialization;
using Braranex.SDK.CommonsUtils;

namespace Braranex.Aves.RemoteTasks.DTOs
{
    [Serializable]
    [XmlRoot("ART.ClientActionRequest")]
    public class ClipboardClientActionRequestDTO : ICloneable 
    {
        public const int CURRENT_VERSION = 2;
        private const string TIMESTAMP_FORMAT = "yyyyMMddTHHmmssfff";

        /// <summary>
        /// Starts at CURRENT_VERSION, so both constructors and any XML without a Version attribute
        /// give version 2.
        /// </summary>
        private int _Version = CURRENT_VERSION;

        [XmlAttribute("Version")]
        public int Version { get { return this._Version; } set { this._Version = value; } }

        [XmlAttribute("Date")]
        public string Xml_RequestDate
        {
            // Writes 18 characters: four-digit year, month, day, a literal T, 24-hour hours,
            // minutes, seconds and milliseconds. No time zone is written, so the DateTimeKind and
            // any ticks below a millisecond are lost.
            get { return RequestDate.ToString(TIMESTAMP_FORMAT, CultureInfo.InvariantCulture); }
            // Accepts only that exact 18-character shape and throws FormatException on anything
            // else; the parsed value has DateTimeKind.Unspecified.
            set { RequestDate = DateTime.ParseExact(value, TIMESTAMP_FORMAT, CultureInfo.InvariantCulture); }
        }

        [XmlAttribute("AuthToken")]
        public string AuthorizationToken { get; set; }

        [XmlAttribute("TaskID")]
        public string TaskID { get; set; }

        [XmlAttribute("IsCheckRequest")]
        public bool IsCheckRequest { get; set; }

        [XmlElement("ServiceUri")]
        public string ServiceUri { get; set; }

        [XmlElement("StreamingServiceUri")]
        public string StreamingServiceUri { get; set; }

        [XmlIgnore]
        public DateTime RequestDate { get; set; }

        public ClipboardClientActionRequestDTO()
        {
        }

        public ClipboardClientActionRequestDTO(string authorizationToken, string taskId,
                                               DateTime requestDate, string serviceUri,
                                               string streamingServiceUri)
        {
            this.AuthorizationToken = authorizationToken;
            this.TaskID = taskId;
            this.RequestDate = requestDate;
            this.ServiceUri = serviceUri;
            this.StreamingServiceUri = streamingServiceUri;
        }

        public object Clone()
        {
            return ObjectsUtils.CloneObject(this);
        }
    }
}

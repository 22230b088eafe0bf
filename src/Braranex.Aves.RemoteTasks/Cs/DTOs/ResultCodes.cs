using System.Xml.Serialization;
using System.Timers;
using System.Runtime.Serialization;

namespace Braranex.Aves.RemoteTasks.DTOs
{
    [DataContract()]
    public enum ResultCodes
    {
        /// <summary>
        /// Indicates a successful operation
        /// Named conventios should be [CLASS_CODE_PREFIX__YOUR_SPECIFIC_CODE_NAME]
        /// </summary>
        [XmlEnum("OK")]
        [EnumMember]
        OK = 0,

        /// <summary>
        /// Indicates that an unknown error occurred
        /// </summary>
        [EnumMember]
        [XmlEnum("GENERIC__UNKNOWN_ERROR")]
        UnknownError = -1,

        /// <summary>
        /// Indicates that the data was not found in cache or mappings
        /// </summary>
        [EnumMember]
        [XmlEnum("GENERIC__DATA_NOT_FOUND")]
        DataNotFound = -2,

        #region Generic requests
        
        /// <summary>
        /// Indicates that a request has invalid arguments
        /// </summary>
        [EnumMember]
        [XmlEnum("REQUESTS__INVALID_ARGUMENTS")]
        InvalidRequestArguments = -1001,

        /// <summary>
        /// Indicates that the request action is not supported / implemented
        /// </summary>
        [EnumMember]
        [XmlEnum("REQUESTS__UNSUPPORTED_ACTION")]
        UnsupportedRequestAction = -1002,

        #endregion

        #region Generic service

        /// <summary>
        /// Indicates that the service is not ready (i.e. shutting down, initializing...)
        /// </summary>
        [EnumMember]
        [XmlEnum("SERVICE__NOT_READY")]
        ServiceNotReady = -2002,

        #endregion

        #region Tasks

        [EnumMember]
        [XmlEnum("TASKS__INVALID_ID")]
        InvalidTaskId = -3001,

        [EnumMember]
        [XmlEnum("TASKS__INVALID_STATUS")]
        InvalidTaskStatus = -3002,

        [EnumMember]
        [XmlEnum("TASKS__INVALID_ATTACHMENT_STATUS")]
        InvalidTaskAttachmentId = -3003,

        #endregion

        #region Modules


        /// <summary>
        /// Indicates that the module requested is not available within the ART cache
        /// </summary>
        [EnumMember]
        [XmlEnum("MODULES__TASK_MODULE_NOT_AVAILABLE")]
        TaskModuleNotAvailable = -4001,

        #endregion

        #region Authorization

        /// <summary>
        /// Indicates that the autentication failed due to invalid credentials (i.e. Windows restricted user)
        /// </summary>
        [EnumMember]
        [XmlEnum("AUTHENTICATION__INVALID_CREDENTIALS")]
        AutenticationFailedDueToInvalidCredentials = -5001,

        /// <summary>
        /// Indicates that the autentication failed due to an invalid token (i.e. trying to use a released token)
        /// </summary>
        [EnumMember]
        [XmlEnum("AUTHENTICATION__INVALID_TOKEN")]
        AutenticationFailedDueToInvalidToken = -5002,

        #endregion
    }
}

/*
 * Log settings for XmlSerializer whose setters normalize their input: out-of-range values fall
 * back to the defaults, and the field initializers supply the same defaults when an element is
 * missing.
 */
using System;
using System.Xml.Serialization;

namespace Braranex.Aves.RemoteTasks.SharedSettings
{
    public class LogsSettingsInfo
    {
        private const int DEFAULT_LOGS_DURATION = 7;
        private const string DEFAULT_LOGS_VERBOSITY = "NORMAL";

        private int _LogsDuration = DEFAULT_LOGS_DURATION;
        [XmlElement("Duration", IsNullable = false)]
        public int LogsDuration
        {
            get { return _LogsDuration; }
            set
            {
                // Values below 1 become 7: for example 0 or -3 reads back as 7, while 14 is kept.
                if (value < 1)
                    this._LogsDuration = LogsSettingsInfo.DEFAULT_LOGS_DURATION;
                else
                    this._LogsDuration = value;
            }
        }

        private string _LogsVerbosity = LogsSettingsInfo.DEFAULT_LOGS_VERBOSITY;
        [XmlElement("Verbosity", IsNullable = false)]
        public string LogsVerbosity
        {
            get { return _LogsVerbosity; }
            set
            {
                // Requires a non-null value, which is trimmed and upper-cased first. For example "
                // high " is stored as HIGH, and anything outside the six names, such as "debug",
                // becomes NORMAL.
                value = value.Trim().ToUpper();
                switch (value)
                {
                    case "ALL":
                    case "NORMAL":
                    case "LOW":
                    case "MINIMAL":
                    case "HIGH":
                    case "MEDIUM":
                        this._LogsVerbosity = value; break;
                    default:
                        this._LogsVerbosity = LogsSettingsInfo.DEFAULT_LOGS_VERBOSITY; break;
                }
            }
        }
    }
}

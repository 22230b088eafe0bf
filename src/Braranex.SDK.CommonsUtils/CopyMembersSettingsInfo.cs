/*
 * Holds copy settings as plain get/set properties: a recursion depth limit, whether properties and
 * fields are included, two flags about null source or destination members, and an array of types.
 */
using System;

namespace Braranex.SDK.CommonsUtils
{
    /// <summary>
    /// Describe copy members settings.
    /// </summary>
    public class CopyMembersSettingsInfo
    {
        /// <summary>
        /// Leaves every flag false, MaxRecoursionDeep at 0 and TypesToConsiderAsValue null.
        /// </summary>
        public CopyMembersSettingsInfo()
        {

        }

        /// <summary>
        /// Sets every property except TypesToConsiderAsValue, which stays null.
        /// </summary>
        public CopyMembersSettingsInfo(Int32 maxRecoursionDeep, bool copyProperties, bool copyFields, bool notOverwriteMembersWhenSourceMemberIsNull, bool notOverwriteMemberWhenDestinationMemberIsNull)
        {
            MaxRecoursionDeep = maxRecoursionDeep;
            CopyProperties = copyProperties;
            CopyFields = copyFields;
            NotOverwriteMembersWhenSourceMemberIsNull = notOverwriteMembersWhenSourceMemberIsNull;
            NotOverwriteMemberWhenDestinationMemberIsNull = notOverwriteMemberWhenDestinationMemberIsNull;
        }

        public bool CopyProperties { get; set; }

        public bool CopyFields { get; set; }

        public bool NotOverwriteMembersWhenSourceMemberIsNull { get; set; }

        public bool NotOverwriteMemberWhenDestinationMemberIsNull { get; set; }

        public Int32 MaxRecoursionDeep { get; set; }

        public Type[] TypesToConsiderAsValue { get; set; }

    }
}

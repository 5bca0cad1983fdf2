using System;
using System.Data;

/// <summary>Members of the user rights business class that the mail-address picker calls.</summary>
public partial class userRightsEventData
{
    /// <summary>The org level (LevelId) the group's rights are limited to (0: none).</summary>
    public DataSet SelectLevelRights(int userGroupId)
    {
        return DataAccess.Select("SELECT UserGroup_Id, LevelId FROM UserGroup WHERE UserGroup_Id = @p0", userGroupId);
    }
}

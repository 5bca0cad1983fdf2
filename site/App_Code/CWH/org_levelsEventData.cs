using System;
using System.Data;

/// <summary>Members of the org level business class that the compressed work hours pages call.</summary>
public partial class org_levelsEventData
{
    int levelIdForParents;

    /// <summary>Sets the org level whose parents GetOrgParentLevels gives.</summary>
    public void GetOrgParentLevels_FromID(int levelId)
    {
        levelIdForParents = levelId;
    }

    /// <summary>
    /// The company over the level set by GetOrgParentLevels_FromID, as the pages read it (LevelID), with the level's name;
    /// no row for an unknown level.
    /// </summary>
    public DataSet GetOrgParentLevels()
    {
        return DataAccess.Select("SELECT CompanyId AS LevelID, Level_Id, LevelName FROM OrgLevel WHERE Level_Id = @p0", levelIdForParents);
    }
}

using System;
using System.Data;

/// <summary>Org levels: set a level with GetOrgParentLevels_FromID, then GetOrgParentLevels gives its chain of parents.</summary>
public partial class org_levelsEventData
{
    int parentLevelsFromId;

    public void GetOrgParentLevels_FromID(int intLevelId)
    {
        parentLevelsFromId = intLevelId;
    }

    /// <summary>The level set and its parents, the root (the company level) first: LevelID, LevelName, ParentLevelID.</summary>
    public DataSet GetOrgParentLevels()
    {
        return DataAccess.Select(
            "WITH RECURSIVE p AS (SELECT Level_Id, LevelName, ParentLevel_Id, 0 AS Depth FROM OrgLevel WHERE Level_Id = @p0 " +
            "UNION ALL SELECT o.Level_Id, o.LevelName, o.ParentLevel_Id, p.Depth + 1 FROM OrgLevel o JOIN p ON o.Level_Id = p.ParentLevel_Id) " +
            "SELECT Level_Id AS LevelID, LevelName, ParentLevel_Id AS ParentLevelID FROM p ORDER BY Depth DESC", parentLevelsFromId);
    }
}

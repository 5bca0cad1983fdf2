using System;
using System.Data;

/// <summary>
/// The org levels of the chain from a level up to its root: GetOrgParentLevels_FromID chooses the level,
/// GetOrgParentLevels lists the chain, root (the company level) first.
/// </summary>
public partial class org_levelsEventData
{
    int orgParentLevelsFromId;

    public void GetOrgParentLevels_FromID(int levelId)
    {
        orgParentLevelsFromId = levelId;
    }

    public DataSet GetOrgParentLevels()
    {
        return DataAccess.Select(
            "WITH RECURSIVE t AS (SELECT Level_Id, LevelName, ParentLevel_Id, 0 AS Depth FROM OrgLevel WHERE Level_Id = @p0 " +
            "UNION ALL SELECT o.Level_Id, o.LevelName, o.ParentLevel_Id, t.Depth + 1 FROM OrgLevel o JOIN t ON o.Level_Id = t.ParentLevel_Id) " +
            "SELECT Level_Id AS LevelID, LevelName, ParentLevel_Id FROM t ORDER BY Depth DESC", orgParentLevelsFromId);
    }
}

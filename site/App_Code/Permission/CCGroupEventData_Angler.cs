using System;
using System.Data;

/// <summary>The mail copy groups: addresses copied on approvals of a level and designation.</summary>
public partial class CCGroupEventData_Angler
{
    /// <summary>EmailId of each address of the group type for the level and designation (0 in the group: any).</summary>
    public DataSet GetCCEmailIds(short levelId, short designationId, string groupType)
    {
        return DataAccess.Select(
            "SELECT EmailId FROM CCGroup WHERE GroupType = @p2 AND LevelId IN (0, @p0) AND DesignationId IN (0, @p1) ORDER BY CCGroup_Id",
            levelId, designationId, groupType);
    }
}

using System;
using System.Collections.Generic;
using System.Data;

/// <summary>Report helpers.</summary>
public class Rpt_Common
{
    /// <summary>
    /// The org level and every level under it, comma-separated; with level rights other than "0",
    /// only those that also lie under the level of the rights.
    /// </summary>
    public string getNodes(int levelId, string levelRights)
    {
        List<string> nodes = Subtree(levelId);
        int rightsLevel;
        if (int.TryParse(levelRights, out rightsLevel) && rightsLevel != 0)
        {
            List<string> allowed = Subtree(rightsLevel);
            nodes = nodes.FindAll(allowed.Contains);
        }
        return string.Join(",", nodes.ToArray());
    }

    static List<string> Subtree(int levelId)
    {
        DataSet ds = DataAccess.Select(
            "WITH RECURSIVE t AS (SELECT Level_Id FROM OrgLevel WHERE Level_Id = @p0 " +
            "UNION ALL SELECT o.Level_Id FROM OrgLevel o JOIN t ON o.ParentLevel_Id = t.Level_Id) SELECT Level_Id FROM t", levelId);
        List<string> list = new List<string>();
        foreach (DataRow dr in ds.Tables[0].Rows)
            list.Add(Convert.ToString(dr["Level_Id"]));
        return list;
    }
}

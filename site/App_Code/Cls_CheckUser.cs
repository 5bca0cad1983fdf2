using System;
using System.Data;

/// <summary>The rights of a user group.</summary>
public class Cls_CheckUser
{
    /// <summary>
    /// The group's rights on a page (bool columns viewPrv, addPrv, modifyPrv, deletePrv); no row means no access.
    /// A privilege name, when given, must also be granted.
    /// </summary>
    public DataSet checkRights(int pageId, int userGroupId, string privilege)
    {
        string sql = "SELECT viewPrv, addPrv, modifyPrv, deletePrv FROM UserRights WHERE Page_Id = @p0 AND UserGroup_Id = @p1";
        if (privilege == "viewPrv" || privilege == "addPrv" || privilege == "modifyPrv" || privilege == "deletePrv")
            sql += " AND " + privilege + " = 1";
        return DataAccess.Select(sql, pageId, userGroupId);
    }

    /// <summary>1 when the group is an individual (self-service) group, else 0.</summary>
    public int CheckIndividualUser(string userGroupName)
    {
        return Convert.ToInt32(DataAccess.Scalar("SELECT COUNT(*) FROM UserGroup WHERE UserGroupName = @p0 AND IsIndividual = 1", userGroupName));
    }
}

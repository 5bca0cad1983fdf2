-- Leave sanction area: the approver's leave list, the permission list, the leave import and the encashment edit.
-- Built on the leave tables of area_leave.sql (LeaveApplication, Permission, LeaveEncashment, LeaveQuota).

-- schema

-- (none: the tables of area_leave.sql hold everything these pages read and write)

-- seed

-- The leave applications and permissions to sanction and list are those of area_leave.sql and area_permission.sql.
-- esha encashed 3 days of earned leave this year (also counted in her quota's EncashedDays).
INSERT INTO LeaveEncashment (Employee_Id, LeaveType_Id, YearSettings_Id, ApplicationDate, NoOfDays, Reason, Status)
 SELECT 3, 3, y.YearSettings_Id, NOW(), 3, 'Encashment of earned leave', 'Approved' FROM YearSettings y WHERE y.IsActive = 1;
UPDATE LeaveQuota q JOIN YearSettings y ON y.YearSettings_Id = q.YearSettings_Id AND y.IsActive = 1
 SET q.EncashedDays = q.EncashedDays + 3 WHERE q.Employee_Id = 3 AND q.LeaveType_Id = 3;

-- Leave sanction area: the approver's leave list, the permission list, the leave import and the encashment edit.
-- Built on the leave tables of area_leave.sql (LeaveApplication, Permission, LeaveEncashment, LeaveQuota).

-- schema

-- (none: the tables of area_leave.sql hold everything these pages read and write)

-- seed

-- Pending leave of esha (level 2, reports to manager) and of farid (level 3, reports to admin), next week;
-- an approved one of olga (level 2, reports to manager) last month.
INSERT INTO LeaveApplication (Employee_Id, LeaveType_Id, LeaveSource, YearSettings_Id, ApplicationDate, FromDate, ToDate, NumberOfDays, Reason, Status)
 SELECT 3, 1, 'Leave', y.YearSettings_Id, NOW(), CURDATE() + INTERVAL 7 DAY, CURDATE() + INTERVAL 8 DAY, 2, 'Family function', 'Pending'
 FROM YearSettings y WHERE y.IsActive = 1;
INSERT INTO LeaveApplication (Employee_Id, LeaveType_Id, LeaveSource, YearSettings_Id, ApplicationDate, FromDate, ToDate, NumberOfDays, Reason, Status)
 SELECT 4, 2, 'Leave', y.YearSettings_Id, NOW(), CURDATE() + INTERVAL 7 DAY, CURDATE() + INTERVAL 7 DAY, 1, 'Doctor visit', 'Pending'
 FROM YearSettings y WHERE y.IsActive = 1;
INSERT INTO LeaveApplication (Employee_Id, LeaveType_Id, LeaveSource, YearSettings_Id, ApplicationDate, FromDate, ToDate, NumberOfDays, Reason, Status, SanctionedBy, SanctionDate)
 SELECT 5, 1, 'Leave', y.YearSettings_Id, NOW(), GREATEST(MAKEDATE(YEAR(CURDATE()), 1), CURDATE() - INTERVAL 30 DAY),
  GREATEST(MAKEDATE(YEAR(CURDATE()), 1), CURDATE() - INTERVAL 30 DAY), 1, 'Personal work', 'Approved', 2, NOW()
 FROM YearSettings y WHERE y.IsActive = 1;

-- Permissions of esha (pending, tomorrow) and olga (approved, today).
INSERT INTO Permission (Employee_Id, Permission_AppliedDate, Permission_Date, Permission_FromTime, Permission_ToTime, Permission_Hours, Permission_Reason, Permission_Status) VALUES
 (3, NOW(), CURDATE() + INTERVAL 1 DAY, TIMESTAMP(CURDATE() + INTERVAL 1 DAY, '10:00'), TIMESTAMP(CURDATE() + INTERVAL 1 DAY, '11:30'), '01:30', 'Bank work', 'Pending'),
 (5, NOW(), CURDATE(), TIMESTAMP(CURDATE(), '16:00'), TIMESTAMP(CURDATE(), '17:00'), '01:00', 'School meeting', 'Approved');

-- esha encashed 3 days of earned leave this year (also counted in her quota's EncashedDays).
INSERT INTO LeaveEncashment (Employee_Id, LeaveType_Id, YearSettings_Id, ApplicationDate, NoOfDays, Reason, Status)
 SELECT 3, 3, y.YearSettings_Id, NOW(), 3, 'Encashment of earned leave', 'Approved' FROM YearSettings y WHERE y.IsActive = 1;
UPDATE LeaveQuota q JOIN YearSettings y ON y.YearSettings_Id = q.YearSettings_Id AND y.IsActive = 1
 SET q.EncashedDays = q.EncashedDays + 3 WHERE q.Employee_Id = 3 AND q.LeaveType_Id = 3;

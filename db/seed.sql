-- The plainest data a user needs to try the pages. Every seeded user signs in with the password ta123.

INSERT INTO Company VALUES (1, 'Head Office');
INSERT INTO OrgLevel VALUES (1, 'Head Office', 0, 1), (2, 'Operations', 1, 1), (3, 'Finance', 1, 1);
INSERT INTO Grade VALUES (1, 'Manager', 1), (2, 'Staff', 2);
INSERT INTO EmployeeCategory VALUES (1, 'Permanent'), (2, 'Contract');
INSERT INTO EmployeeType VALUES (1, 'Full Time'), (2, 'Part Time');
INSERT INTO Designation VALUES (1, 'Manager'), (2, 'Engineer'), (3, 'Accountant');
INSERT INTO UserGroup VALUES (1, 'SuperAdmin', 0, 0, 1), (2, 'Manager', 0, 0, 0), (3, 'Employee', 0, 1, 0);

INSERT INTO Employee (Employee_Id, Employee_Code_Id, EmployeeName, Email, MobileNo, Gender, SwipeCardNo, DateOfJoining, CompanyId, Level_Id,
  Grade_Id, CategoryId, TypeId, DesignationId, ReportingTo, SanctioningAuthority, UserGroup_Id, LoginId, PasswordHash) VALUES
 (1, 'E001', 'Asha Admin', 'admin@example.com', '9000000001', 'F', 'C001', '2020-01-06', 1, 1, 1, 1, 1, 1, NULL, NULL, 1, 'admin', SHA2('ta123', 256)),
 (2, 'E002', 'Manoj Manager', 'manager@example.com', '9000000002', 'M', 'C002', '2020-03-02', 1, 2, 1, 1, 1, 1, 1, 1, 2, 'manager', SHA2('ta123', 256)),
 (3, 'E003', 'Esha Employee', 'esha@example.com', '9000000003', 'F', 'C003', '2021-07-01', 1, 2, 2, 1, 1, 2, 2, 1, 3, 'esha', SHA2('ta123', 256)),
 (4, 'E004', 'Farid Finance', 'farid@example.com', '9000000004', 'M', 'C004', '2022-02-01', 1, 3, 2, 2, 1, 3, 1, 1, 3, 'farid', SHA2('ta123', 256)),
 (5, 'E005', 'Olga Operations', 'olga@example.com', '9000000005', 'F', 'C005', '2023-05-15', 1, 2, 2, 1, 2, 2, 2, 1, 3, 'olga', SHA2('ta123', 256));

INSERT INTO Pages (Page_Id, displayName, path, ParentPage_Id, MenuGroup, ParentIdForSubMenu, SortOrder) VALUES
 (7, 'Non Processed Data', 'Transactions/NonProcessedData.aspx', 0, 'Transactions', NULL, 1),
 (22, 'Leave Import', 'Transactions/TA_UI_Transactions_LeaveImport.aspx', 0, 'LeaveTransaction', NULL, 2),
 (23, 'Permissions', 'Transactions/TA_UI_Transactions_LeavePermission.aspx', 0, 'PermissionTransaction', NULL, 3),
 (26, 'Manual Entries', 'Transactions/TA_UI_Transactions_ManualTimeEntryList.aspx', 0, 'ManualTransaction', NULL, 4),
 (98, 'Manual Entry Approval', 'Transactions/TA_UI_Transactions_PopUpManualTimeApproval.aspx', 0, 'ManualTransaction', NULL, 5),
 (248, 'Leave Sanction', 'Transactions/TA_UI_Transactions_View.aspx', 0, 'Approvals', NULL, 6),
 (254, 'Compensation Off', 'Transactions/TA_UI_Transactions_ManualCompensationEntry_Edit.aspx', 0, 'OverTime', NULL, 7),
 (261, 'Permission Sanction', 'Transactions/TA_UI_Transactions_PermissionBulkSanction_Angler.aspx', 0, 'PermissionTransaction', NULL, 8),
 (335, 'Compressed Work Hours', 'Transactions/TA_UI_Transactions_CompressedWorkHoursApplication.aspx', 0, 'CompressedWorkHoursApplication', NULL, 9),
 (336, 'Compressed Work Hours Approval', 'Transactions/TA_UI_Transactions_CompressedWorkHoursApproval.aspx', 0, 'CompressedWorkHoursApplication', NULL, 10),
 (40, 'Monthly Attendance', 'Reports/TA_UI_Report_MonthlyAttendance.aspx', 0, 'ReportsMenu', 'Attendance Reports', 11),
 (30, 'Buffer Summary', 'Reports/TA_UI_Report_BufferSummary.aspx', 0, 'ReportsMenu', 'Exception Reports', 12);

-- SuperAdmin: every right on every page; Manager: the approvals; Employee: the applications.
INSERT INTO UserRights SELECT 1, Page_Id, 1, 1, 1, 1 FROM Pages;
INSERT INTO UserRights VALUES (2, 248, 1, 1, 1, 0), (2, 261, 1, 1, 1, 0), (2, 336, 1, 1, 1, 0), (2, 98, 1, 1, 1, 0),
 (2, 23, 1, 1, 1, 0), (2, 26, 1, 1, 1, 0), (2, 335, 1, 1, 1, 0), (2, 40, 1, 0, 0, 0),
 (3, 23, 1, 1, 0, 0), (3, 26, 1, 1, 0, 0), (3, 335, 1, 1, 0, 1), (3, 254, 1, 1, 0, 0);

-- The active year: the current calendar year.
INSERT INTO YearSettings (FromDate, ToDate, IsActive) VALUES (MAKEDATE(YEAR(CURDATE()), 1), MAKEDATE(YEAR(CURDATE()) + 1, 1) - INTERVAL 1 SECOND, 1);

-- Compressed work hours (CWH) area: the applications and their status history, the approval settings per company,
-- the compressed hours offered by default, the mail templates of the applications and approvals, and the SMS gateway.

INSERT INTO ApprovalSettings (CompanyId, CompressedWorkHours, ManualEntry) VALUES (1, 1, 1);

INSERT INTO CompressedWorkHoursConfig VALUES (1, 9.5);

INSERT INTO EmailScripts (Task, ScriptText) VALUES
 ('CompressedWorkHoursMail', '<html dir="<<ltr_rtl>>"><body><h3><<lblCompressedWorkHoursSanctionForm>></h3><table>
<tr><td><<lblemployeeid>></td><td><<employeeid>></td></tr><tr><td><<lblemployeename>></td><td><<employeename>></td></tr>
<tr><td><<lblapplicationdate>></td><td><<applicationdate>></td></tr><tr><td><<lblCompressedWorkHours>></td><td><<CompressedWorkHours>></td></tr>
<tr><td><<lblScheduleStartDate>></td><td><<ScheduleStartDate>></td></tr><tr><td><<lblScheduleEndDate>></td><td><<ScheduleEndDate>></td></tr>
<tr><td><<lblStatus>></td><td><<Status>></td></tr><tr><td><<lblreason>></td><td><<reason>></td></tr></table>
<p><a href=<<LinkData>>><font face="Arial" size="2">Click here for approval</font></a></p></body></html>'),
 ('CompressedWorkHoursApproval', '<html dir="<<ltr_rtl>>"><body><h3><<lblCompressedWorkHoursSanctionForm>></h3><table>
<tr><td><<lblemployeeid>></td><td><<employeeid>></td></tr><tr><td><<lblemployeename>></td><td><<employeename>></td></tr>
<tr><td><<lblapplicationdate>></td><td><<applicationdate>></td></tr><tr><td><<lblCompressedWorkHours>></td><td><<CompressedWorkHours>></td></tr>
<tr><td><<lblScheduleStartDate>></td><td><<ScheduleStartDate>></td></tr><tr><td><<lblScheduleEndDate>></td><td><<ScheduleEndDate>></td></tr>
<tr><td><<lblStatus>></td><td><<Status>></td></tr><tr><td><<lblreason>></td><td><<reason>></td></tr></table>
<p><a href="<<LinkData>>"><font face="Arial" size="2">Click here for approval</font></a></p></body></html>'),
 ('CompressedWorkHoursApprovalStatus', '<html dir="<<ltr_rtl>>"><body><h3><<lblCompressedWorkHoursSanctionForm>></h3><table>
<tr><td><<lblemployeeid>></td><td><<employeeid>></td></tr><tr><td><<lblemployeename>></td><td><<employeename>></td></tr>
<tr><td><<lblapplicationdate>></td><td><<applicationdate>></td></tr><tr><td><<lblCompressedWorkHours>></td><td><<CompressedWorkHours>></td></tr>
<tr><td><<lblScheduleStartDate>></td><td><<ScheduleStartDate>></td></tr><tr><td><<lblScheduleEndDate>></td><td><<ScheduleEndDate>></td></tr>
<tr><td><<lblStatus>></td><td><<Status>></td></tr><tr><td><<lblreason>></td><td><<reason>></td></tr>
<tr><td><<lblRemark>></td><td><<Remark>></td></tr></table></body></html>')
ON DUPLICATE KEY UPDATE ScriptText = VALUES(ScriptText);

-- No gateway is shipped: the address is on this machine; a deployment sets its own.
INSERT INTO SMSGatewayDetails VALUES (1, 'http://127.0.0.1:8099/sms', 'to', 'text');

INSERT INTO SMSTemplate (ApplicationType, Status, ToEmployee, ToReportingTo, ToSanctioningAuthority, Message) VALUES
 ('CompressedWorkHours - Apply', 1, 0, 1, 0, 'Dear {User Name}, {Employee Name} ({Employee Id}) applied for compressed work hours for {Dates}.'),
 ('CompressedWorkHours - Forward', 1, 0, 0, 1, 'Dear {User Name}, the compressed work hours of {Employee Name} ({Employee Id}) for {Dates} await your approval.'),
 ('CompressedWorkHours - Approved', 1, 1, 1, 0, 'Dear {User Name}, the compressed work hours of {Employee Name} ({Employee Id}) for {Dates} are approved.');

-- Applications of this week (Monday to Thursday) to try the approval: Olga's is pending with her manager, Farid's awaits
-- the sanction of the administrator, and one of Olga's of last week is approved.
INSERT INTO CompressedWorkHoursApplication (Employee_Id, ApplicationDate, FromDate, ToDate, CompressedWorkHour, Reason, Status, YearSettings_Id, CreatedBy) VALUES
 (5, CURDATE() - INTERVAL WEEKDAY(CURDATE()) DAY, CURDATE() - INTERVAL WEEKDAY(CURDATE()) DAY, CURDATE() - INTERVAL WEEKDAY(CURDATE()) DAY + INTERVAL 3 DAY, 9.5, 'School run on Fridays', 'Pending', 1, 5),
 (4, CURDATE() - INTERVAL WEEKDAY(CURDATE()) DAY, CURDATE() - INTERVAL WEEKDAY(CURDATE()) DAY, CURDATE() - INTERVAL WEEKDAY(CURDATE()) DAY + INTERVAL 3 DAY, 9.5, 'Course on Friday', 'Forwarded', 1, 4),
 (5, CURDATE() - INTERVAL WEEKDAY(CURDATE()) DAY - INTERVAL 7 DAY, CURDATE() - INTERVAL WEEKDAY(CURDATE()) DAY - INTERVAL 7 DAY, CURDATE() - INTERVAL WEEKDAY(CURDATE()) DAY - INTERVAL 4 DAY, 9.5, 'Family visit', 'Approved', 1, 5);
INSERT INTO CompressedWorkHoursStatusHistory (CWH_App_Id, Status, CompressedWorkHour, ChangedBy)
 SELECT CWH_App_Id, 'Pending', CompressedWorkHour, Employee_Id FROM CompressedWorkHoursApplication;
INSERT INTO CompressedWorkHoursStatusHistory (CWH_App_Id, Status, CompressedWorkHour, ChangedBy)
 SELECT a.CWH_App_Id, a.Status, a.CompressedWorkHour, e.ReportingTo FROM CompressedWorkHoursApplication a
 JOIN Employee e ON e.Employee_Id = a.Employee_Id WHERE a.Status <> 'Pending';

-- Leave area: leave types, policies, quotas, applications, holidays, comp-off, permissions, encashment.
-- Statuses (LeaveApplication.Status, Permission.Permission_Status, CompOff.Comp_Status, LeaveEncashment.Status):
-- 'Pending', 'Forwarded', 'Approved', 'Rejected', 'Cancelled'. Days taken from a quota: Pending, Forwarded and Approved.

INSERT INTO LeaveType (LeaveType_Id, LeaveTypeName, LeaveTypeCode, IsLOP, IsEncashable, IsCompOff) VALUES
 (1, 'Casual Leave', 'CL', 0, 0, 0), (2, 'Sick Leave', 'SL', 0, 0, 0), (3, 'Earned Leave', 'EL', 0, 1, 0),
 (4, 'Loss of Pay', 'LOP', 1, 0, 0), (5, 'Compensatory Off', 'CO', 0, 0, 1);

INSERT INTO LeavePolicy (LeavePolicy_Id, PolicyName, MaxRestrictedHolidays) VALUES (1, 'Standard', 2), (2, 'Finance', 1);

INSERT INTO LeavePolicyDetail (LeavePolicy_Id, LeaveType_Id, NoOfDays, RequiredPeriod, Borrow, MaxInstancesMonth) VALUES
 (1, 1, 12, 0, 0, 2), (1, 2, 6, 0, 0, 0), (1, 3, 15, 365, 1, 1), (1, 4, 10, 0, 0, 0), (1, 5, 0, 0, 0, 0),
 (2, 1, 10, 0, 0, 2), (2, 2, 8, 0, 0, 0), (2, 3, 12, 180, 0, 1), (2, 4, 5, 0, 0, 0);

-- Everyone under Standard since the start of the year; farid moves to Finance from the 1st of July.
INSERT INTO EmployeeLeavePolicy (Employee_Id, LeavePolicy_Id, FromDate, ToDate) VALUES
 (1, 1, MAKEDATE(YEAR(CURDATE()), 1), NULL), (2, 1, MAKEDATE(YEAR(CURDATE()), 1), NULL), (3, 1, MAKEDATE(YEAR(CURDATE()), 1), NULL),
 (4, 1, MAKEDATE(YEAR(CURDATE()), 1), MAKEDATE(YEAR(CURDATE()), 1) + INTERVAL 6 MONTH - INTERVAL 1 DAY),
 (4, 2, MAKEDATE(YEAR(CURDATE()), 1) + INTERVAL 6 MONTH, NULL), (5, 1, MAKEDATE(YEAR(CURDATE()), 1), NULL);

INSERT INTO PermissionPolicy (LeavePolicy_Id, Permission_MaxHrs_Month, Permission_MaxInstances_Month, Permission_MaxHrs_Day) VALUES
 (1, '04:00', 3, '02:00'), (2, '02:00', 2, '01:00');

-- The quota of every seeded employee for the active year (LOP and comp-off types have none).
INSERT INTO LeaveQuota (Employee_Id, LeaveType_Id, YearSettings_Id, NoOfDays)
 SELECT e.Employee_Id, d.LeaveType_Id, y.YearSettings_Id, d.NoOfDays
 FROM Employee e JOIN EmployeeLeavePolicy p ON p.Employee_Id = e.Employee_Id AND p.ToDate IS NULL
 JOIN LeavePolicyDetail d ON d.LeavePolicy_Id = p.LeavePolicy_Id JOIN LeaveType t ON t.LeaveType_Id = d.LeaveType_Id
 JOIN YearSettings y ON y.IsActive = 1 WHERE t.IsLOP = 0 AND t.IsCompOff = 0;

INSERT INTO Holiday (HolidayName, HolidayDate, IsRestricted, Level_Id) VALUES
 ('New Year', MAKEDATE(YEAR(CURDATE()), 1), 'N', 0),
 ('Founders Day', MAKEDATE(YEAR(CURDATE()), 1) + INTERVAL 4 MONTH, 'Y', 0),
 ('Harvest Festival', MAKEDATE(YEAR(CURDATE()), 1) + INTERVAL 8 MONTH + INTERVAL 14 DAY, 'Y', 0),
 ('Finance Day', MAKEDATE(YEAR(CURDATE()), 1) + INTERVAL 9 MONTH + INTERVAL 9 DAY, 'Y', 3);

INSERT INTO LeaveSettings (CompanyId, DaysForSuccessive, ApprovalCC) VALUES (1, 3, 'hr@example.com');

-- Leave taken this year: esha 2 days casual (approved) and 1 sick (pending) and a restricted holiday; farid 3 earned; olga 1 casual.
INSERT INTO LeaveApplication (Employee_Id, LeaveType_Id, LeaveSource, Holiday_Id, YearSettings_Id, ApplicationDate, FromDate, ToDate, NumberOfDays, Reason, Status) VALUES
 (3, 1, 'Leave', NULL, 1, MAKEDATE(YEAR(CURDATE()), 20), MAKEDATE(YEAR(CURDATE()), 32), MAKEDATE(YEAR(CURDATE()), 33), 2, 'Family function', 'Approved'),
 (3, 2, 'Leave', NULL, 1, MAKEDATE(YEAR(CURDATE()), 60), MAKEDATE(YEAR(CURDATE()), 61), MAKEDATE(YEAR(CURDATE()), 61), 1, 'Fever', 'Pending'),
 (3, NULL, 'Restricted Holiday', 2, 1, MAKEDATE(YEAR(CURDATE()), 100), MAKEDATE(YEAR(CURDATE()), 1) + INTERVAL 4 MONTH, MAKEDATE(YEAR(CURDATE()), 1) + INTERVAL 4 MONTH, 1, 'Founders Day', 'Approved'),
 (4, 3, 'Leave', NULL, 1, MAKEDATE(YEAR(CURDATE()), 200), MAKEDATE(YEAR(CURDATE()), 215), MAKEDATE(YEAR(CURDATE()), 217), 3, 'Vacation', 'Approved'),
 (5, 1, 'Leave', NULL, 1, MAKEDATE(YEAR(CURDATE()), 40), MAKEDATE(YEAR(CURDATE()), 45), MAKEDATE(YEAR(CURDATE()), 45), 1, 'Personal work', 'Approved');

-- Comp-off: esha worked a Saturday (approved), farid one (pending).
INSERT INTO CompOff (Employee_Id, ApplicationDate, DutyDate, DayWorked, CompOffDays, WorkedHours, Reason, Comp_Status) VALUES
 (3, MAKEDATE(YEAR(CURDATE()), 70), MAKEDATE(YEAR(CURDATE()), 66), 'Full Day', 1, '08:00', 'Stock count', 'Approved'),
 (4, MAKEDATE(YEAR(CURDATE()), 150), MAKEDATE(YEAR(CURDATE()), 145), 'Full Day', 1, '08:00', 'Audit', 'Pending');

-- Permissions this month: esha 1:30 (approved), olga 0:45 (pending).
INSERT INTO Permission (Employee_Id, Permission_AppliedDate, Permission_Date, Permission_FromTime, Permission_ToTime, Permission_Hours, Permission_Reason, Permission_Status) VALUES
 (3, CURDATE() - INTERVAL (DAYOFMONTH(CURDATE()) - 1) DAY, CURDATE() - INTERVAL (DAYOFMONTH(CURDATE()) - 1) DAY,
  CURDATE() - INTERVAL (DAYOFMONTH(CURDATE()) - 1) DAY + INTERVAL 16 HOUR, CURDATE() - INTERVAL (DAYOFMONTH(CURDATE()) - 1) DAY + INTERVAL 17 HOUR + INTERVAL 30 MINUTE, '01:30', 'Bank', 'Approved'),
 (5, CURDATE() - INTERVAL (DAYOFMONTH(CURDATE()) - 1) DAY, CURDATE() - INTERVAL (DAYOFMONTH(CURDATE()) - 1) DAY,
  CURDATE() - INTERVAL (DAYOFMONTH(CURDATE()) - 1) DAY + INTERVAL 9 HOUR, CURDATE() - INTERVAL (DAYOFMONTH(CURDATE()) - 1) DAY + INTERVAL 9 HOUR + INTERVAL 45 MINUTE, '00:45', 'Doctor', 'Pending');

-- Leave sanction area: the approver's leave list, the permission list, the leave import and the encashment edit.
-- Built on the leave tables of the leave area (LeaveApplication, Permission, LeaveEncashment, LeaveQuota).

-- The leave applications and permissions to sanction and list are those of the leave and permission areas.
-- esha encashed 3 days and olga 2 days of earned leave this year (also counted in their quotas' EncashedDays).
INSERT INTO LeaveEncashment (Employee_Id, LeaveType_Id, YearSettings_Id, ApplicationDate, NoOfDays, Reason, Status)
 SELECT e.Employee_Id, 3, y.YearSettings_Id, NOW(), e.Days, 'Encashment of earned leave', 'Approved'
 FROM YearSettings y JOIN (SELECT 3 AS Employee_Id, 3 AS Days UNION ALL SELECT 5, 2) e WHERE y.IsActive = 1;
UPDATE LeaveQuota q JOIN YearSettings y ON y.YearSettings_Id = q.YearSettings_Id AND y.IsActive = 1 JOIN LeaveEncashment le
 ON le.Employee_Id = q.Employee_Id AND le.LeaveType_Id = q.LeaveType_Id AND le.YearSettings_Id = q.YearSettings_Id
 SET q.EncashedDays = q.EncashedDays + le.NoOfDays;

-- Manual area: manual time entries (missed punches) with their status, the punches of approved entries, entrances, terminals
-- and punch types, transportation routes, payroll closure, approval settings, mail templates and comp-off settings.

INSERT INTO Entrance (Entrance_Id, Entrance_Name) VALUES (1, 'Main Gate');
INSERT INTO Terminal (Reader_Id, Terminal_Name, Entrance_Id, Direction) VALUES
 (1, 'Main Gate In', 1, 'In'), (2, 'Main Gate Out', 1, 'Out');
INSERT INTO PunchType (Reader_Id, PunchType, PunchType_Value, Direction) VALUES
 (1, 'Duty In', 'IN', 'I'), (1, 'Break In', 'BIN', 'I'), (2, 'Duty Out', 'OUT', 'O'), (2, 'Break Out', 'BOUT', 'O');
INSERT INTO TransportationRoute (Id, Route_Name) VALUES (1, 'Route 1 - City'), (2, 'Route 2 - Airport');

INSERT INTO EmailScripts (Task, ScriptText) VALUES
 ('ManualTimeEntryMail', '<html><body dir="<<ltr_rtl>>"><h3><<lblManulaTimeEntryApplicationform>></h3><table>
<tr><td><<lblemployeeid>></td><td><<employeeid>></td></tr><tr><td><<lblemployeename>></td><td><<employeename>></td></tr>
<tr><td><<lblapplicationdate>></td><td><<applicationdate>></td></tr>
<tr><td><<lblIndate>></td><td><<Indate>></td></tr><tr><td><<lblInTime>></td><td><<InTime>></td></tr><tr><td><<lblInPunchTypename>></td><td><<InPunchType>></td></tr>
<tr><td><<lblOutdate>></td><td><<Outdate>></td></tr><tr><td><<lblOutTime>></td><td><<OutTime>></td></tr><tr><td><<lblOutPunchTypename>></td><td><<OutPunchType>></td></tr>
<tr><td><<lblStatus>></td><td><<Status>></td></tr><tr><td><<lblreason>></td><td><<reason>></td></tr></table>
<p><a href="<<LinkData>>">Approve or reject</a></p></body></html>'),
 ('ManualtimeEntryApproval', '<html><body dir="<<ltr_rtl>>"><h3><<lblManulaTimeEntryApplicationform>></h3><table>
<tr><td><<lblemployeeid>></td><td><<employeeid>></td></tr><tr><td><<lblemployeename>></td><td><<employeename>></td></tr>
<tr><td><<lblapplicationdate>></td><td><<applicationdate>></td></tr>
<tr><td><<lblIndate>></td><td><<Indate>></td></tr><tr><td><<lblInTime>></td><td><<InTime>></td></tr><tr><td><<lblInPunchTypename>></td><td><<InPunchType>></td></tr>
<tr><td><<lblOutdate>></td><td><<Outdate>></td></tr><tr><td><<lblOutTime>></td><td><<OutTime>></td></tr><tr><td><<lblOutPunchTypename>></td><td><<OutPunchType>></td></tr>
<tr><td><<lblStatus>></td><td><<Status>></td></tr><tr><td><<lblreason>></td><td><<reason>></td></tr><tr><td><<lblRemark>></td><td><<Remark>></td></tr></table>
<p><a href="<<LinkData>>">Approve or reject</a></p></body></html>'),
 ('ManualtimeEntryApprovalStatus', '<html><body dir="<<ltr_rtl>>"><h3><<lblManulaTimeEntryApplicationform>></h3><table>
<tr><td><<lblemployeeid>></td><td><<employeeid>></td></tr><tr><td><<lblemployeename>></td><td><<employeename>></td></tr>
<tr><td><<lblapplicationdate>></td><td><<applicationdate>></td></tr>
<tr><td><<lblIndate>></td><td><<Indate>></td></tr><tr><td><<lblInTime>></td><td><<InTime>></td></tr><tr><td><<lblInPunchTypename>></td><td><<InPunchType>></td></tr>
<tr><td><<lblOutdate>></td><td><<Outdate>></td></tr><tr><td><<lblOutTime>></td><td><<OutTime>></td></tr><tr><td><<lblOutPunchTypename>></td><td><<OutPunchType>></td></tr>
<tr><td><<lblStatus>></td><td><<Status>></td></tr><tr><td><<lblreason>></td><td><<reason>></td></tr><tr><td><<lblRemark>></td><td><<Remark>></td></tr></table></body></html>'),
 ('CompOffMail', '<html><body><h3>Compensation off request (<<action>>)</h3><table>
<tr><td>Employee Id</td><td><<employeeid>></td></tr><tr><td>Employee Name</td><td><<employeename>></td></tr><tr><td>Level</td><td><<levelname>></td></tr>
<tr><td>Application Date</td><td><<applicationdate>></td></tr><tr><td>Duty Date</td><td><<dutydate>></td></tr>
<tr><td>In Time</td><td><<InTime>></td></tr><tr><td>Out Time</td><td><<OutTime>></td></tr><tr><td>Day Worked</td><td><<dayworked>></td></tr>
<tr><td>Extra Worked Hours</td><td><<workedhours>></td></tr><tr><td>Overtime Status</td><td><<overtimestatus>></td></tr><tr><td>Reason</td><td><<reason>></td></tr></table></body></html>');

INSERT INTO CompOffSettings (Level_Id, AllowCompOff, HalfDayMins) VALUES (1, 1, 240);

-- A manual entry of esha waiting for her reporting-to person (manager) two days back.
INSERT INTO ManualTimeEntry (Employee_Id, ManualTimeEntry_Date, InDate, InTime, InPunchType, InReader_Id, OutDate, OutTime, OutPunchType, OutReader_Id,
  Reason, Status, CreatedOn, CreatedBy, YearSettings_Id) VALUES
 (3, CURDATE() - INTERVAL 1 DAY, CURDATE() - INTERVAL 2 DAY, '09:05', 'IN', 1, CURDATE() - INTERVAL 2 DAY, '18:10', 'OUT', 2,
  'Card left at home', 'Pending', NOW() - INTERVAL 1 DAY, 3, 1);

-- Permission area: bulk sanction of permissions (tables Permission and PermissionConversation are in the leave area),
-- mail templates, the processed-attendance flag, mail copy groups and department mail lists.

INSERT INTO EmailScripts (Task, ScriptText) VALUES ('Forwarded Permission Application Sanction',
'<html><body><font face="Arial" size="2"><b><<lblPermissionSanction>></b></font>
<table border="1" cellpadding="4" style="border-collapse: collapse" width="700">
<tr><td><font face="Arial" size="2"><<lblEmployeeId>></font></td><td><font face="Arial" size="2"><<EmployeeId>></font></td></tr>
<tr><td><font face="Arial" size="2"><<lblEmployeeName>></font></td><td><font face="Arial" size="2"><<EmployeeName>></font></td></tr>
<tr><td><font face="Arial" size="2"><<lblDepartment>></font></td><td><font face="Arial" size="2"><<Department>></font></td></tr>
<tr><td><font face="Arial" size="2"><<lblPermissionDate>></font></td><td><font face="Arial" size="2"><<PermissionDate>></font></td></tr>
<tr><td><font face="Arial" size="2"><<lblNumberOfHoursApplied>></font></td><td><font face="Arial" size="2"><<NumberOfHoursApplied>></font></td></tr>
<tr><td colspan="2"><font face="Arial" size="2"><b><<lblPermission>></b></font></td></tr>
<tr><td><font face="Arial" size="2"><<lblFromTime>></font></td><td><font face="Arial" size="2"><<FromTime>></font></td></tr>
<tr><td><font face="Arial" size="2"><<lblToTime>></font></td><td><font face="Arial" size="2"><<ToTime>></font></td></tr>
<tr><td><font face="Arial" size="2"><<lblStatus>></font></td><td><font face="Arial" size="2"><<Status>></font></td></tr>
<tr><td><font face="Arial" size="2"><<lblReason>></font></td><td><font face="Arial" size="2"><<Reason>></font></td></tr>
</table><br/>
<<divMailThread>><br/>
<font face="Arial" size="2"><a href="<<LinkData>>">Click here for approval</a></font>
</body></html>');

INSERT INTO CCGroup (LevelId, DesignationId, GroupType, EmailId) VALUES (0, 0, 'O', 'payroll@example.com');

-- Pending permissions of esha and olga (reporting to manager) and a forwarded one of farid (reporting to admin), today.
INSERT INTO Permission (Employee_Id, Permission_AppliedDate, Permission_Date, Permission_FromTime, Permission_ToTime, Permission_Hours,
  Permission_Reason, Permission_Status, ForwardedBy) VALUES
 (3, NOW(), CURDATE(), CURDATE() + INTERVAL 10 HOUR, CURDATE() + INTERVAL 11 HOUR, '01:00', 'Bank visit', 'Pending', NULL),
 (5, NOW(), CURDATE(), CURDATE() + INTERVAL 15 HOUR, CURDATE() + INTERVAL 16 HOUR + INTERVAL 30 MINUTE, '01:30', 'School meeting', 'Pending', NULL),
 (4, NOW(), CURDATE(), CURDATE() + INTERVAL 9 HOUR, CURDATE() + INTERVAL 10 HOUR, '01:00', 'Late train', 'Forwarded', 1);

INSERT INTO PermissionConversation (Permission_Id, TimeStamp, CommentsBy, Emp_Id, Comments)
 SELECT Permission_Id, Permission_AppliedDate, '0', Employee_Id, Permission_Reason FROM Permission WHERE Permission_Reason IN ('Bank visit', 'School meeting', 'Late train');

-- Reports: processed daily attendance, the report procedures the report pages name, the e-mail scheduler's saved filters.

INSERT INTO AttendanceStatus VALUES ('P', 'Present'), ('A', 'Absent'), ('WO', 'Weekly Off'), ('H', 'Holiday'), ('L', 'Leave'), ('LOP', 'Loss of Pay');

-- The last 31 days up to today (not before the 1st of January) for the seeded employees: Saturdays and Sundays off, a
-- holiday ten days ago, some absent and leave days; the others worked in the General shift (09:00-18:00; the Morning
-- shift 07:00-16:00 for Farid) with a few minutes late on some days, leaving early or staying on on others.
INSERT INTO ProcessedAttendance (Employee_Id, AttendanceDate, ShiftId, ShiftName, ShiftStart, ShiftEnd, StatusCode, InTime, OutTime,
  WorkedMins, RequiredMins, LateInMins, EarlyOutMins, ExtraMins, OnDutyMins, BufferUsedMins, DataLoading)
SELECT x.Employee_Id, x.d,
       IF(x.code IN ('P', 'A', 'L'), x.ShiftId, NULL), IF(x.code IN ('P', 'A', 'L'), x.ShiftName, NULL),
       IF(x.code IN ('P', 'A', 'L'), x.sStart, NULL), IF(x.code IN ('P', 'A', 'L'), x.sEnd, NULL), x.code,
       IF(x.code = 'P', ADDTIME(x.sStart, SEC_TO_TIME(x.late * 60)), NULL),
       IF(x.code = 'P', ADDTIME(x.sEnd, SEC_TO_TIME((x.extra - x.early) * 60)), NULL),
       IF(x.code = 'P', 540 + x.extra - x.early - x.late, 0), IF(x.code IN ('P', 'A', 'L'), 540, 0),
       IF(x.code = 'P', x.late, 0), IF(x.code = 'P', x.early, 0), IF(x.code = 'P', GREATEST(x.extra - x.late, 0), 0),
       0, IF(x.code = 'P', x.late, 0), IF(x.code = 'P' AND x.seq % 9 = 0, 2, 1)
FROM (
  SELECT e.Employee_Id, s.seq, CURDATE() - INTERVAL s.seq DAY AS d,
         CASE WHEN DAYOFWEEK(CURDATE() - INTERVAL s.seq DAY) IN (1, 7) THEN 'WO'
              WHEN s.seq = 10 THEN 'H'
              WHEN (e.Employee_Id * 7 + s.seq) % 11 = 0 THEN 'A'
              WHEN (e.Employee_Id * 5 + s.seq) % 13 = 0 THEN 'L'
              ELSE 'P' END AS code,
         IF(e.Employee_Id = 4, 2, 1) AS ShiftId, IF(e.Employee_Id = 4, 'Morning', 'General') AS ShiftName,
         IF(e.Employee_Id = 4, TIME '07:00', TIME '09:00') AS sStart, IF(e.Employee_Id = 4, TIME '16:00', TIME '18:00') AS sEnd,
         ((e.Employee_Id * 3 + s.seq) % 4) * 5 AS late,
         IF((e.Employee_Id + s.seq) % 5 = 0, 20, 0) AS early,
         IF((e.Employee_Id + s.seq) % 5 = 0, 0, ((e.Employee_Id + s.seq) % 3) * 15) AS extra
  FROM Employee e JOIN seq_0_to_30 s
  WHERE e.Employee_Id <= 5 AND CURDATE() - INTERVAL s.seq DAY >= MAKEDATE(YEAR(CURDATE()), 1)
) x;

-- The buffer of a month is 120 minutes of late coming; the balance left after each day.
UPDATE ProcessedAttendance p
JOIN (SELECT Attendance_Id, 120 - SUM(BufferUsedMins) OVER (PARTITION BY Employee_Id, YEAR(AttendanceDate), MONTH(AttendanceDate)
        ORDER BY AttendanceDate) AS Balance FROM ProcessedAttendance) b ON b.Attendance_Id = p.Attendance_Id
SET p.BufferBalanceMins = b.Balance;

-- A saved monthly attendance schedule (vertical) for the Operations level, to open the report in scheduler mode.
INSERT INTO EmailSchedulerFilter (ScheduleId, ReportName, ReportType, EmployeeID, EmployeeName, EmpSwipeCard, EmployeeCategory,
  EmployeeType, DesignationID, Gender, Shift, MinWorkHours, DataLoading, ParentID)
VALUES (1, 'Monthly Attendance', '0', 'E003', 'Esha', '', 1, 0, 0, 'F', 0, '', 0, 2);

-- Shift area: the shift master, the shift of each employee on each date, and the temporary list of employees
-- a signed-in user has selected on the shift and manual-entry screens.

INSERT INTO Shift (ShiftId, ShiftName, InTime, OutTime) VALUES (1, 'General', '09:00', '18:00'), (2, 'Night', '21:00', '06:00');

-- Every seeded employee has a shift on every day of the current year: the manager works nights, the others the general shift.
INSERT INTO ShiftAllocation (Employee_Id, ShiftDate, ShiftId)
WITH RECURSIVE Days (d) AS (
  SELECT MAKEDATE(YEAR(CURDATE()), 1)
  UNION ALL SELECT d + INTERVAL 1 DAY FROM Days WHERE d < MAKEDATE(YEAR(CURDATE()) + 1, 1) - INTERVAL 1 DAY
)
SELECT e.Employee_Id, Days.d, CASE WHEN e.Employee_Id = 2 THEN 2 ELSE 1 END FROM Employee e CROSS JOIN Days WHERE e.Employee_Id <= 5;

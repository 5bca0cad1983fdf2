-- Permission area: bulk sanction of permissions (tables Permission and PermissionConversation are in area_leave.sql),
-- mail templates, the processed-attendance flag, mail copy groups and department mail lists.
-- Tables other areas may also need are created only if missing.

-- schema

-- Mail templates by task; the code replaces the <<...>> placeholders of ScriptText.
CREATE TABLE IF NOT EXISTS EmailScripts (
  Task VARCHAR(100) PRIMARY KEY,
  ScriptText TEXT NOT NULL
);

-- Mails that could not be sent, kept to be sent later (Module: the page's area, Application_Id: its application).
CREATE TABLE IF NOT EXISTS EmailTrigger (
  EmailTrigger_Id INT PRIMARY KEY AUTO_INCREMENT,
  Application_Id INT NOT NULL,
  FromId VARCHAR(100),
  ToId VARCHAR(500),
  CCId VARCHAR(500),
  Subject VARCHAR(500),
  Body TEXT,
  Attachment VARCHAR(500),
  Module VARCHAR(50),
  CreatedOn DATETIME NOT NULL
);

-- Processed attendance of an employee and day; IsProcessed 0: to be processed again (a sanction changes the day).
CREATE TABLE IF NOT EXISTS ProcessedData (
  Employee_Id INT NOT NULL,
  ProcessDate DATE NOT NULL,
  IsProcessed BOOLEAN NOT NULL DEFAULT 1,
  PRIMARY KEY (Employee_Id, ProcessDate)
);

-- Addresses copied on approval mails of a level and designation (0: any); GroupType 'O': on approvals.
CREATE TABLE IF NOT EXISTS CCGroup (
  CCGroup_Id INT PRIMARY KEY AUTO_INCREMENT,
  LevelId INT NOT NULL DEFAULT 0,
  DesignationId INT NOT NULL DEFAULT 0,
  GroupType CHAR(1) NOT NULL DEFAULT 'O',
  EmailId VARCHAR(100) NOT NULL
);

-- Approval mail lists of a department (org level), ';'-separated.
CREATE TABLE IF NOT EXISTS DepartmentMailIds (
  LevelId INT PRIMARY KEY,
  ToMailIds VARCHAR(500) NULL,
  CCMailIds VARCHAR(500) NULL
);

-- seed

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

-- Compressed work hours (CWH) area: the applications and their status history, the approval settings per company,
-- the compressed hours offered by default, the mail templates of the applications and approvals, and the SMS gateway.

-- schema

-- One application of an employee (Employee.Employee_Id) for a period; Status: Pending, Forwarded, Approved or Rejected.
CREATE TABLE CompressedWorkHoursApplication (
  CWH_App_Id INT PRIMARY KEY AUTO_INCREMENT,
  Employee_Id INT NOT NULL,
  ApplicationDate DATE NOT NULL,
  FromDate DATE NOT NULL,
  ToDate DATE NOT NULL,
  CompressedWorkHour DECIMAL(5,2) NOT NULL,
  Reason VARCHAR(500) NOT NULL,
  Status VARCHAR(20) NOT NULL,
  Remarks VARCHAR(500),
  YearSettings_Id INT,
  CreatedBy INT NOT NULL,
  CreatedOn DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
  ModifiedBy INT,
  ModifiedOn DATETIME,
  IsDeleted BOOLEAN NOT NULL DEFAULT 0,
  KEY (Employee_Id, FromDate)
);

-- Every status an application was given, by whom and when (the application itself, each sanction, a deletion).
CREATE TABLE CompressedWorkHoursStatusHistory (
  History_Id INT PRIMARY KEY AUTO_INCREMENT,
  CWH_App_Id INT NOT NULL,
  Status VARCHAR(20) NOT NULL,
  CompressedWorkHour DECIMAL(5,2),
  Remarks VARCHAR(500),
  ChangedBy INT NOT NULL,
  ChangedOn DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
  KEY (CWH_App_Id)
);

-- Whether a company's modules need approval (1) or are approved at once (0); other areas add their own module columns.
CREATE TABLE IF NOT EXISTS ApprovalSettings (
  CompanyId INT PRIMARY KEY
);
ALTER TABLE ApprovalSettings ADD COLUMN IF NOT EXISTS CompressedWorkHours BOOLEAN NOT NULL DEFAULT 1;

-- The compressed hours a new application offers.
CREATE TABLE CompressedWorkHoursConfig (
  Config_Id INT PRIMARY KEY,
  CompressedHours DECIMAL(5,2) NOT NULL
);

-- Mail templates by name; placeholders like <<employeename>> are filled by the pages.
CREATE TABLE IF NOT EXISTS EmailScripts (
  Task VARCHAR(100) PRIMARY KEY,
  ScriptText TEXT NOT NULL
);

-- The HTTP SMS gateway: a GET of ServiceUrl?{DestinationKey}=<mobile>&{MessageKey}=<text>.
CREATE TABLE SMSGatewayDetails (
  Gateway_Id INT PRIMARY KEY,
  ServiceUrl VARCHAR(300) NOT NULL,
  DestinationKey VARCHAR(50) NOT NULL,
  MessageKey VARCHAR(50) NOT NULL
);

-- The SMS of each application type: on or off, to whom, and its text ({User Name}, {Employee Name}, {Employee Id}, {Dates}).
CREATE TABLE SMSTemplate (
  ApplicationType VARCHAR(100) PRIMARY KEY,
  Status BOOLEAN NOT NULL DEFAULT 1,
  ToEmployee BOOLEAN NOT NULL DEFAULT 0,
  ToReportingTo BOOLEAN NOT NULL DEFAULT 1,
  ToSanctioningAuthority BOOLEAN NOT NULL DEFAULT 0,
  Message VARCHAR(500) NOT NULL
);

-- Every SMS sent or not sent, with the reason it failed.
CREATE TABLE SMSLog (
  Log_Id INT PRIMARY KEY AUTO_INCREMENT,
  ApplicationType VARCHAR(100) NOT NULL,
  ReceiverSwipeCard VARCHAR(20),
  Employee_Code_Id VARCHAR(20),
  IsSent BOOLEAN NOT NULL,
  Message VARCHAR(500),
  FailReason VARCHAR(500),
  LoggedOn DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP
);

-- seed

INSERT INTO ApprovalSettings (CompanyId, CompressedWorkHours) VALUES (1, 1) ON DUPLICATE KEY UPDATE CompressedWorkHours = 1;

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

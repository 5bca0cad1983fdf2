-- Manual area: manual time entries (missed punches) with their status, the punches of approved entries, entrances, terminals
-- and punch types, transportation routes, payroll closure, approval settings, mail templates and comp-off settings.

-- schema

CREATE TABLE Entrance (
  Entrance_Id INT PRIMARY KEY AUTO_INCREMENT,
  Entrance_Name VARCHAR(50) NOT NULL
);

-- A terminal (reader) of an entrance; Direction: 'In' or 'Out'.
CREATE TABLE Terminal (
  Reader_Id INT PRIMARY KEY AUTO_INCREMENT,
  Terminal_Name VARCHAR(50) NOT NULL,
  Entrance_Id INT NOT NULL,
  Direction VARCHAR(3) NOT NULL
);

-- The punch types a terminal records; Direction: 'I' (in punches) or 'O' (out punches).
CREATE TABLE PunchType (
  PunchType_Id INT PRIMARY KEY AUTO_INCREMENT,
  Reader_Id INT NOT NULL,
  PunchType VARCHAR(50) NOT NULL,
  PunchType_Value VARCHAR(10) NOT NULL,
  Direction CHAR(1) NOT NULL
);

CREATE TABLE TransportationRoute (
  Id INT PRIMARY KEY AUTO_INCREMENT,
  Route_Name VARCHAR(50) NOT NULL
);

-- Payroll closed up to the latest closure date: no manual entry for those dates (SuperAdmin and special rights excepted).
CREATE TABLE PayrollClosure (
  PayrollClosure_Id INT PRIMARY KEY AUTO_INCREMENT,
  ClosureDate DATE NOT NULL
);

-- Whether a module needs approval, per company (one bool column per module; other areas add theirs).
CREATE TABLE IF NOT EXISTS ApprovalSettings (
  CompanyId INT PRIMARY KEY
);
ALTER TABLE ApprovalSettings ADD COLUMN IF NOT EXISTS ManualEntry BOOLEAN NOT NULL DEFAULT 1;

-- Mail templates (HTML with <<placeholders>>) by task (as in area_permission.sql).
CREATE TABLE IF NOT EXISTS EmailScripts (
  Task VARCHAR(100) PRIMARY KEY,
  ScriptText TEXT NOT NULL
);

-- Status: Pending, Forwarded, Approved or Rejected. ManualTimeEntry_Date: the day the entry was made.
CREATE TABLE ManualTimeEntry (
  ManualTimeEntry_Id INT PRIMARY KEY AUTO_INCREMENT,
  Employee_Id INT NOT NULL,
  ManualTimeEntry_Date DATETIME NOT NULL,
  InDate DATE,
  InTime TIME,
  InPunchType VARCHAR(10),
  InReader_Id INT NOT NULL DEFAULT 0,
  OutDate DATE,
  OutTime TIME,
  OutPunchType VARCHAR(10),
  OutReader_Id INT NOT NULL DEFAULT 0,
  Reason VARCHAR(500),
  Route_Id INT NOT NULL DEFAULT 0,
  Status VARCHAR(20) NOT NULL,
  Remarks VARCHAR(500),
  CreatedOn DATETIME NOT NULL,
  CreatedBy INT NOT NULL,
  YearSettings_Id INT,
  SanctionedBy INT,
  SanctionedOn DATETIME
);

-- The attendance punches; ManualTimeEntry_Id is set for the punches of an approved manual entry.
CREATE TABLE Punches (
  Punch_Id INT PRIMARY KEY AUTO_INCREMENT,
  Employee_Id INT NOT NULL,
  PunchDateTime DATETIME NOT NULL,
  Reader_Id INT NOT NULL DEFAULT 0,
  PunchType VARCHAR(10),
  Direction CHAR(1) NOT NULL,
  ManualTimeEntry_Id INT
);

-- Comp-off settings of a company (its top org level): whether requests are allowed, and the worked minutes of a half day.
-- The comp-off requests themselves are the CompOff rows of area_leave.sql.
CREATE TABLE CompOffSettings (
  Level_Id INT PRIMARY KEY,
  AllowCompOff BOOLEAN NOT NULL DEFAULT 1,
  HalfDayMins INT NOT NULL DEFAULT 240
);

-- seed

INSERT INTO Entrance (Entrance_Id, Entrance_Name) VALUES (1, 'Main Gate');
INSERT INTO Terminal (Reader_Id, Terminal_Name, Entrance_Id, Direction) VALUES
 (1, 'Main Gate In', 1, 'In'), (2, 'Main Gate Out', 1, 'Out');
INSERT INTO PunchType (Reader_Id, PunchType, PunchType_Value, Direction) VALUES
 (1, 'Duty In', 'IN', 'I'), (1, 'Break In', 'BIN', 'I'), (2, 'Duty Out', 'OUT', 'O'), (2, 'Break Out', 'BOUT', 'O');
INSERT INTO TransportationRoute (Id, Route_Name) VALUES (1, 'Route 1 - City'), (2, 'Route 2 - Airport');

INSERT INTO ApprovalSettings (CompanyId, ManualEntry) VALUES (1, 1) ON DUPLICATE KEY UPDATE ManualEntry = 1;

INSERT IGNORE INTO EmailScripts (Task, ScriptText) VALUES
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

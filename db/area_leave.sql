-- Leave area: leave types, policies, quotas, applications, holidays, comp-off, permissions, encashment.
-- Statuses (LeaveApplication.Status, Permission.Permission_Status, CompOff.Comp_Status, LeaveEncashment.Status):
-- 'Pending', 'Forwarded', 'Approved', 'Rejected', 'Cancelled'. Days taken from a quota: Pending, Forwarded and Approved.

-- schema

-- IsLOP: a loss-of-pay type (its policy NoOfDays is the most LOP days a year); IsCompOff: taken from comp-off credits.
CREATE TABLE LeaveType (
  LeaveType_Id INT PRIMARY KEY AUTO_INCREMENT,
  LeaveTypeName VARCHAR(50) NOT NULL,
  LeaveTypeCode VARCHAR(10) NOT NULL UNIQUE,
  IsLOP BOOLEAN NOT NULL DEFAULT 0,
  IsEncashable BOOLEAN NOT NULL DEFAULT 0,
  IsCompOff BOOLEAN NOT NULL DEFAULT 0,
  IsActive BOOLEAN NOT NULL DEFAULT 1
);

-- MaxRestrictedHolidays: restricted holidays an employee of the policy may take in a year.
CREATE TABLE LeavePolicy (
  LeavePolicy_Id INT PRIMARY KEY AUTO_INCREMENT,
  PolicyName VARCHAR(50) NOT NULL,
  MaxRestrictedHolidays INT NOT NULL DEFAULT 0
);

-- The leave types of a policy and their rules.
-- NoOfDays: the yearly quota credited (LOP types: the most LOP days a year); RequiredPeriod: days of service before
-- the type may be taken (0: none); Borrow: may be taken beyond the quota; MaxInstancesMonth: applications a month (0: no limit).
CREATE TABLE LeavePolicyDetail (
  LeavePolicy_Id INT NOT NULL,
  LeaveType_Id INT NOT NULL,
  NoOfDays DECIMAL(6,2) NOT NULL DEFAULT 0,
  RequiredPeriod INT NOT NULL DEFAULT 0,
  Borrow BOOLEAN NOT NULL DEFAULT 0,
  MaxInstancesMonth INT NOT NULL DEFAULT 0,
  PRIMARY KEY (LeavePolicy_Id, LeaveType_Id)
);

-- The policy an employee is under from a date (ToDate NULL: still in force).
CREATE TABLE EmployeeLeavePolicy (
  Employee_Id INT NOT NULL,
  LeavePolicy_Id INT NOT NULL,
  FromDate DATE NOT NULL,
  ToDate DATE NULL,
  PRIMARY KEY (Employee_Id, FromDate)
);

-- Permission (short leave in hours) rules of a leave policy; hours as text "HH:MM".
CREATE TABLE PermissionPolicy (
  LeavePolicy_Id INT PRIMARY KEY,
  Permission_MaxHrs_Month VARCHAR(5) NULL,
  Permission_MaxInstances_Month INT NOT NULL DEFAULT 0,
  Permission_MaxHrs_Day VARCHAR(5) NULL
);

-- Leave credited to an employee for a year. Remaining = NoOfDays + CarryForward - EncashedDays - days taken in the year.
CREATE TABLE LeaveQuota (
  LeaveQuota_Id INT PRIMARY KEY AUTO_INCREMENT,
  Employee_Id INT NOT NULL,
  LeaveType_Id INT NOT NULL,
  YearSettings_Id INT NOT NULL,
  NoOfDays DECIMAL(6,2) NOT NULL DEFAULT 0,
  CarryForward DECIMAL(6,2) NOT NULL DEFAULT 0,
  EncashedDays DECIMAL(6,2) NOT NULL DEFAULT 0,
  UNIQUE KEY (Employee_Id, LeaveType_Id, YearSettings_Id)
);

-- Holidays; IsRestricted 'Y': a restricted (optional) holiday an employee applies for; Level_Id 0: every level.
CREATE TABLE Holiday (
  Holiday_Id INT PRIMARY KEY AUTO_INCREMENT,
  HolidayName VARCHAR(100) NOT NULL,
  HolidayDate DATE NOT NULL,
  IsRestricted CHAR(1) NOT NULL DEFAULT 'N',
  Level_Id INT NOT NULL DEFAULT 0
);

-- Leave applications. LeaveSource: 'Leave', 'LOP' or 'Restricted Holiday' (then Holiday_Id, LeaveType_Id NULL).
CREATE TABLE LeaveApplication (
  LeaveApplication_Id INT PRIMARY KEY AUTO_INCREMENT,
  Employee_Id INT NOT NULL,
  LeaveType_Id INT NULL,
  LeaveSource VARCHAR(20) NOT NULL DEFAULT 'Leave',
  Holiday_Id INT NULL,
  YearSettings_Id INT NOT NULL,
  ApplicationDate DATETIME NOT NULL,
  FromDate DATE NOT NULL,
  ToDate DATE NOT NULL,
  NumberOfDays DECIMAL(6,2) NOT NULL,
  Reason VARCHAR(1000),
  Status VARCHAR(20) NOT NULL DEFAULT 'Pending',
  Remarks VARCHAR(1000),
  ForwardedBy INT NULL,
  SanctionedBy INT NULL,
  SanctionDate DATETIME NULL
);

-- CommentsBy: 0 applicant, 1 reporting-to, 2 sanctioning authority, 3 other.
CREATE TABLE LeaveApplicationConversation (
  Conversation_Id INT PRIMARY KEY AUTO_INCREMENT,
  LeaveApplication_Id INT NOT NULL,
  TimeStamp DATETIME NOT NULL,
  CommentsBy VARCHAR(5) NOT NULL,
  Emp_Id INT NOT NULL,
  Comments VARCHAR(1000)
);

-- Comp-off credits for extra days worked (DutyDate); CompOffDays 1 or 0.5 (DayWorked 'Full Day'/'Half Day').
CREATE TABLE CompOff (
  Compensation_Id INT PRIMARY KEY AUTO_INCREMENT,
  Employee_Id INT NOT NULL,
  ApplicationDate DATETIME NOT NULL,
  DutyDate DATE NOT NULL,
  DayWorked VARCHAR(10) NOT NULL DEFAULT 'Full Day',
  CompOffDays DECIMAL(4,2) NOT NULL DEFAULT 1,
  InTime DATETIME NULL,
  OutTime DATETIME NULL,
  WorkedHours VARCHAR(5) NULL,
  ExtraMins INT NOT NULL DEFAULT 0,
  OverTimeStatus VARCHAR(20) NULL,
  Process_RecID INT NULL,
  Reason VARCHAR(1000),
  Comp_Status VARCHAR(20) NOT NULL DEFAULT 'Pending'
);

-- Permissions (short leave in hours); Permission_Hours "HH:MM".
CREATE TABLE Permission (
  Permission_Id INT PRIMARY KEY AUTO_INCREMENT,
  Employee_Id INT NOT NULL,
  Permission_AppliedDate DATETIME NOT NULL,
  Permission_Date DATE NOT NULL,
  Permission_FromTime DATETIME NOT NULL,
  Permission_ToTime DATETIME NOT NULL,
  Permission_Hours VARCHAR(5) NOT NULL,
  Permission_Reason VARCHAR(1000),
  Permission_Status VARCHAR(20) NOT NULL DEFAULT 'Pending',
  Remarks VARCHAR(1000),
  ForwardedBy INT NULL,
  SanctionedBy INT NULL,
  SanctionDate DATETIME NULL
);

-- CommentsBy: 0 applicant, 1 reporting-to, 2 sanctioning authority, 3 other.
CREATE TABLE PermissionConversation (
  Conversation_Id INT PRIMARY KEY AUTO_INCREMENT,
  Permission_Id INT NOT NULL,
  TimeStamp DATETIME NOT NULL,
  CommentsBy VARCHAR(5) NOT NULL,
  Emp_Id INT NOT NULL,
  Comments VARCHAR(1000)
);

-- Leave encashed (paid out) by an employee; the days also stand in LeaveQuota.EncashedDays of that year.
CREATE TABLE LeaveEncashment (
  Encashment_Id INT PRIMARY KEY AUTO_INCREMENT,
  Employee_Id INT NOT NULL,
  LeaveType_Id INT NOT NULL,
  YearSettings_Id INT NOT NULL,
  ApplicationDate DATETIME NOT NULL,
  NoOfDays DECIMAL(6,2) NOT NULL,
  Reason VARCHAR(1000),
  Status VARCHAR(20) NOT NULL DEFAULT 'Approved'
);

-- Leave settings of a company: DaysForSuccessive (days between successive applications), ApprovalCC (mail copies).
CREATE TABLE LeaveSettings (
  CompanyId INT PRIMARY KEY,
  DaysForSuccessive INT NOT NULL DEFAULT 0,
  ApprovalCC VARCHAR(500) NULL
);

-- seed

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

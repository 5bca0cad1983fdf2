-- Schema of the Time & Attendance database (MariaDB). Loaded by scripts/start.sh when the database is not there.

CREATE TABLE Company (
  Company_Id INT PRIMARY KEY,
  CompanyName VARCHAR(100) NOT NULL
);

CREATE TABLE OrgLevel (
  Level_Id INT PRIMARY KEY,
  LevelName VARCHAR(100) NOT NULL,
  ParentLevel_Id INT NOT NULL DEFAULT 0,
  CompanyId INT NOT NULL
);

CREATE TABLE Grade (
  Grade_Id INT PRIMARY KEY,
  GradeName VARCHAR(50) NOT NULL,
  GradeLevel INT NOT NULL
);

CREATE TABLE EmployeeCategory (
  CategoryId INT PRIMARY KEY,
  CategoryName VARCHAR(50) NOT NULL
);

CREATE TABLE EmployeeType (
  TypeId INT PRIMARY KEY,
  TypeName VARCHAR(50) NOT NULL
);

CREATE TABLE Designation (
  DesignationId INT PRIMARY KEY,
  DesignationName VARCHAR(50) NOT NULL
);

-- LevelId: the org level the group's rights are limited to (0: no limit).
CREATE TABLE UserGroup (
  UserGroup_Id INT PRIMARY KEY,
  UserGroupName VARCHAR(50) NOT NULL UNIQUE,
  LevelId INT NOT NULL DEFAULT 0,
  IsIndividual BOOLEAN NOT NULL DEFAULT 0,
  HasSpecialRights BOOLEAN NOT NULL DEFAULT 0
);

CREATE TABLE Employee (
  Employee_Id INT PRIMARY KEY AUTO_INCREMENT,
  Employee_Code_Id VARCHAR(20) NOT NULL UNIQUE,
  EmployeeName VARCHAR(100) NOT NULL,
  Email VARCHAR(100),
  MobileNo VARCHAR(20),
  Gender CHAR(1),
  SwipeCardNo VARCHAR(20),
  DateOfJoining DATE,
  CompanyId INT NOT NULL,
  Level_Id INT NOT NULL,
  Grade_Id INT,
  CategoryId INT,
  TypeId INT,
  DesignationId INT,
  ReportingTo INT,
  SanctioningAuthority INT,
  UserGroup_Id INT NOT NULL,
  LoginId VARCHAR(50) UNIQUE,
  PasswordHash CHAR(64),
  IsActive BOOLEAN NOT NULL DEFAULT 1
);

-- Menu pages. Edition: empty for every edition, else the edition (Session["Demo"]) that shows it.
CREATE TABLE Pages (
  Page_Id INT PRIMARY KEY,
  displayName VARCHAR(100) NOT NULL,
  path VARCHAR(200) NOT NULL,
  ParentPage_Id INT NOT NULL DEFAULT 0,
  MenuGroup VARCHAR(50),
  ParentIdForSubMenu VARCHAR(50),
  Edition VARCHAR(20),
  SortOrder INT NOT NULL DEFAULT 0
);

CREATE TABLE UserRights (
  UserGroup_Id INT NOT NULL,
  Page_Id INT NOT NULL,
  viewPrv BOOLEAN NOT NULL DEFAULT 0,
  addPrv BOOLEAN NOT NULL DEFAULT 0,
  modifyPrv BOOLEAN NOT NULL DEFAULT 0,
  deletePrv BOOLEAN NOT NULL DEFAULT 0,
  PRIMARY KEY (UserGroup_Id, Page_Id)
);

-- The pages (modules) of the installed licence. Empty here: no seed or test fills it.
CREATE TABLE LicensedPage (
  Page_Id INT PRIMARY KEY
);

CREATE TABLE YearSettings (
  YearSettings_Id INT PRIMARY KEY AUTO_INCREMENT,
  FromDate DATETIME NOT NULL,
  ToDate DATETIME NOT NULL,
  IsActive BOOLEAN NOT NULL DEFAULT 0
);

-- Compressed work hours (CWH) area: the applications and their status history, the approval settings per company,
-- the compressed hours offered by default, the mail templates of the applications and approvals, and the SMS gateway.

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

-- Whether a company's modules need approval (1) or are approved at once (0).
CREATE TABLE ApprovalSettings (
  CompanyId INT PRIMARY KEY,
  CompressedWorkHours BOOLEAN NOT NULL DEFAULT 1,
  ManualEntry BOOLEAN NOT NULL DEFAULT 1
);

-- The compressed hours a new application offers.
CREATE TABLE CompressedWorkHoursConfig (
  Config_Id INT PRIMARY KEY,
  CompressedHours DECIMAL(5,2) NOT NULL
);

-- Mail templates by task; the pages replace the <<...>> placeholders of ScriptText.
CREATE TABLE EmailScripts (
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

-- Leave area: leave types, policies, quotas, applications, holidays, comp-off, permissions, encashment.
-- Statuses (LeaveApplication.Status, Permission.Permission_Status, CompOff.Comp_Status, LeaveEncashment.Status):
-- 'Pending', 'Forwarded', 'Approved', 'Rejected', 'Cancelled'. Days taken from a quota: Pending, Forwarded and Approved.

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


-- Manual area: manual time entries (missed punches) with their status, the punches of approved entries, entrances, terminals
-- and punch types, transportation routes, payroll closure, approval settings, mail templates and comp-off settings.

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
-- The comp-off requests themselves are the CompOff rows of the leave area.
CREATE TABLE CompOffSettings (
  Level_Id INT PRIMARY KEY,
  AllowCompOff BOOLEAN NOT NULL DEFAULT 1,
  HalfDayMins INT NOT NULL DEFAULT 240
);

-- Permission area: bulk sanction of permissions (tables Permission and PermissionConversation are in the leave area),
-- the processed-attendance flag, mail copy groups and department mail lists.

-- Mails that could not be sent, kept to be sent later (Module: the page's area, Application_Id: its application).
CREATE TABLE EmailTrigger (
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
CREATE TABLE ProcessedData (
  Employee_Id INT NOT NULL,
  ProcessDate DATE NOT NULL,
  IsProcessed BOOLEAN NOT NULL DEFAULT 1,
  PRIMARY KEY (Employee_Id, ProcessDate)
);

-- Addresses copied on approval mails of a level and designation (0: any); GroupType 'O': on approvals.
CREATE TABLE CCGroup (
  CCGroup_Id INT PRIMARY KEY AUTO_INCREMENT,
  LevelId INT NOT NULL DEFAULT 0,
  DesignationId INT NOT NULL DEFAULT 0,
  GroupType CHAR(1) NOT NULL DEFAULT 'O',
  EmailId VARCHAR(100) NOT NULL
);

-- Approval mail lists of a department (org level), ';'-separated.
CREATE TABLE DepartmentMailIds (
  LevelId INT PRIMARY KEY,
  ToMailIds VARCHAR(500) NULL,
  CCMailIds VARCHAR(500) NULL
);

-- Reports: processed daily attendance, the report procedures the report pages name, the e-mail scheduler's saved filters.

-- The attendance status codes of processed days.
CREATE TABLE AttendanceStatus (
  StatusCode VARCHAR(5) PRIMARY KEY,
  StatusName VARCHAR(30) NOT NULL
);

-- One row per employee and day, as the attendance processing leaves it: the shift worked (none on a weekly off or
-- holiday), the first in and last out, and the minutes worked, required, late in, early out, extra, on duty, and the
-- buffer (allowed late minutes of the month) used that day and left after it. DataLoading: 1 device, 2 manual entry.
CREATE TABLE ProcessedAttendance (
  Attendance_Id INT PRIMARY KEY AUTO_INCREMENT,
  Employee_Id INT NOT NULL,
  AttendanceDate DATE NOT NULL,
  ShiftId INT NULL,
  ShiftName VARCHAR(50) NULL,
  ShiftStart TIME NULL,
  ShiftEnd TIME NULL,
  StatusCode VARCHAR(5) NOT NULL,
  InTime TIME NULL,
  OutTime TIME NULL,
  WorkedMins INT NOT NULL DEFAULT 0,
  RequiredMins INT NOT NULL DEFAULT 0,
  LateInMins INT NOT NULL DEFAULT 0,
  EarlyOutMins INT NOT NULL DEFAULT 0,
  ExtraMins INT NOT NULL DEFAULT 0,
  OnDutyMins INT NOT NULL DEFAULT 0,
  BufferUsedMins INT NOT NULL DEFAULT 0,
  BufferBalanceMins INT NOT NULL DEFAULT 0,
  DataLoading TINYINT NOT NULL DEFAULT 1,
  UNIQUE KEY UX_ProcessedAttendance (Employee_Id, AttendanceDate)
);

-- The filters a report schedule of the e-mail scheduler saved (one row per schedule).
CREATE TABLE EmailSchedulerFilter (
  ScheduleId INT PRIMARY KEY,
  ReportName VARCHAR(100) NOT NULL,
  ReportType VARCHAR(5) NOT NULL DEFAULT '0',
  EmployeeID VARCHAR(200) NOT NULL DEFAULT '',
  EmployeeName VARCHAR(100) NOT NULL DEFAULT '',
  EmpSwipeCard VARCHAR(20) NOT NULL DEFAULT '',
  EmployeeCategory INT NOT NULL DEFAULT 0,
  EmployeeType INT NOT NULL DEFAULT 0,
  DesignationID INT NOT NULL DEFAULT 0,
  Gender VARCHAR(5) NOT NULL DEFAULT '0',
  Shift INT NOT NULL DEFAULT 0,
  MinWorkHours VARCHAR(10) NOT NULL DEFAULT '',
  DataLoading INT NOT NULL DEFAULT 0,
  ParentID INT NOT NULL DEFAULT 0
);

DELIMITER //

-- Minutes as hours and minutes, "HH:mm" (a minus sign before a negative value).
CREATE FUNCTION Fn_TA_MinsToHHMM(pMins INT) RETURNS VARCHAR(12) DETERMINISTIC
BEGIN
  IF pMins IS NULL THEN RETURN ''; END IF;
  RETURN CONCAT(IF(pMins < 0, '-', ''), LPAD(FLOOR(ABS(pMins) / 60), 2, '0'), ':', LPAD(MOD(ABS(pMins), 60), 2, '0'));
END //

-- The processed days of the period that the report filters keep, with the employee's details, into the temporary
-- table tmp_RptAttendance. Empty text, 0 and '0' mean "any". pLevel: comma-separated org levels; pEmpId:
-- comma-separated employee codes; pGender: M, F or 0 (both); pShift: -1 the days without a shift; pMinWorkHours: only
-- the days worked less than these hours; pGradeLevel: employees of this grade level or below it; pEmpAutoId: only
-- that employee and those who report to him (at any depth).
CREATE PROCEDURE Proc_TA_RptFilterAttendance(IN pMinWorkHours VARCHAR(10), IN pFromDate DATE, IN pToDate DATE,
  IN pEmpName VARCHAR(100), IN pLevel TEXT, IN pEmpId TEXT, IN pCategory INT, IN pType INT, IN pUserGroupName VARCHAR(50),
  IN pGradeLevel VARCHAR(10), IN pSwipeCard VARCHAR(20), IN pParentLevelId INT, IN pDesignationId INT, IN pGender VARCHAR(5),
  IN pShift INT, IN pDataLoading INT, IN pEmpAutoId BIGINT)
BEGIN
  DROP TEMPORARY TABLE IF EXISTS tmp_RptTeam;
  CREATE TEMPORARY TABLE tmp_RptTeam AS
    WITH RECURSIVE t AS (SELECT Employee_Id FROM Employee WHERE Employee_Id = pEmpAutoId
      UNION ALL SELECT e.Employee_Id FROM Employee e JOIN t ON e.ReportingTo = t.Employee_Id)
    SELECT DISTINCT Employee_Id FROM t;

  DROP TEMPORARY TABLE IF EXISTS tmp_RptAttendance;
  CREATE TEMPORARY TABLE tmp_RptAttendance AS
  SELECT a.*, e.Employee_Code_Id, e.EmployeeName, e.Gender, e.SwipeCardNo, ol.LevelName, c.CompanyName,
         IFNULL(d.DesignationName, '') AS DesignationName, IFNULL(t.TypeName, '') AS TypeName,
         IFNULL(m.EmployeeName, '') AS LineManagerName, IFNULL(s.StatusName, a.StatusCode) AS StatusName
  FROM ProcessedAttendance a
  JOIN Employee e ON e.Employee_Id = a.Employee_Id
  JOIN OrgLevel ol ON ol.Level_Id = e.Level_Id
  JOIN Company c ON c.Company_Id = e.CompanyId
  LEFT JOIN Grade g ON g.Grade_Id = e.Grade_Id
  LEFT JOIN Designation d ON d.DesignationId = e.DesignationId
  LEFT JOIN EmployeeType t ON t.TypeId = e.TypeId
  LEFT JOIN Employee m ON m.Employee_Id = e.ReportingTo
  LEFT JOIN AttendanceStatus s ON s.StatusCode = a.StatusCode
  WHERE a.AttendanceDate BETWEEN pFromDate AND pToDate
    AND (IFNULL(pLevel, '') = '' OR FIND_IN_SET(e.Level_Id, REPLACE(pLevel, ' ', '')) > 0)
    AND (IFNULL(pEmpId, '') = '' OR FIND_IN_SET(e.Employee_Code_Id, REPLACE(pEmpId, ' ', '')) > 0)
    AND (IFNULL(pEmpName, '') = '' OR e.EmployeeName LIKE CONCAT('%', pEmpName, '%'))
    AND (IFNULL(pCategory, 0) = 0 OR e.CategoryId = pCategory)
    AND (IFNULL(pType, 0) = 0 OR e.TypeId = pType)
    AND (IFNULL(pDesignationId, 0) = 0 OR e.DesignationId = pDesignationId)
    AND (IFNULL(pGender, '') IN ('', '0') OR e.Gender = pGender)
    AND (IFNULL(pSwipeCard, '') = '' OR e.SwipeCardNo = pSwipeCard)
    AND (IFNULL(pShift, 0) = 0 OR (pShift = -1 AND a.ShiftId IS NULL) OR a.ShiftId = pShift)
    AND (IFNULL(pDataLoading, 0) = 0 OR a.DataLoading = pDataLoading)
    AND (IFNULL(pMinWorkHours, '') = '' OR a.WorkedMins < CAST(pMinWorkHours AS DECIMAL(8,2)) * 60)
    AND (IFNULL(pGradeLevel, '') = '' OR IFNULL(g.GradeLevel, 99) >= CAST(pGradeLevel AS INT))
    AND (IFNULL(pEmpAutoId, 0) = 0 OR e.Employee_Id IN (SELECT Employee_Id FROM tmp_RptTeam));
END //

-- Monthly attendance: one row per employee and day (the shift times, required hours and minute counts too, that the
-- customised grid shows).
CREATE PROCEDURE Proc_TA_RptElletixMonthlyAttendance(IN pMinWorkHours VARCHAR(10), IN pFromDate DATE, IN pToDate DATE,
  IN pEmpName VARCHAR(100), IN pLevel TEXT, IN pEmpId TEXT, IN pCategory INT, IN pType INT, IN pUserGroupName VARCHAR(50),
  IN pGradeLevel VARCHAR(10), IN pSwipeCard VARCHAR(20), IN pParentLevelId INT, IN pDesignationId INT, IN pGender VARCHAR(5),
  IN pShift INT, IN pDataLoading INT, IN pEmpAutoId BIGINT, IN pExport INT)
BEGIN
  CALL Proc_TA_RptFilterAttendance(pMinWorkHours, pFromDate, pToDate, pEmpName, pLevel, pEmpId, pCategory, pType,
    pUserGroupName, pGradeLevel, pSwipeCard, pParentLevelId, pDesignationId, pGender, pShift, pDataLoading, pEmpAutoId);
  SELECT DATE_FORMAT(AttendanceDate, '%Y-%m %M') AS `Month`, DATE_FORMAT(AttendanceDate, '%d/%m/%Y') AS `DATE`,
         Employee_Code_Id AS EMPLOYEE_ID, EmployeeName AS EMPNAME, DAYNAME(AttendanceDate) AS Day_Name,
         IFNULL(ShiftName, 'No Shift') AS Shift_Name,
         '' AS Level4Name, '' AS Level4Details, 'Department' AS Level3Name, LevelName AS Level3Details,
         'Unit' AS Level2Name, CompanyName AS Level2Details, DesignationName AS Designation,
         StatusName AS ATTENDANCE, StatusCode,
         IFNULL(TIME_FORMAT(ShiftStart, '%H:%i'), '') AS SHIFT_STARTTIME, IFNULL(TIME_FORMAT(ShiftEnd, '%H:%i'), '') AS SHIFT_ENDTIME,
         Fn_TA_MinsToHHMM(RequiredMins) AS SUPPOSEDWORKHOURS, WorkedMins AS TOTALMINSWORKED, LateInMins AS LATEINMIN,
         IFNULL(TIME_FORMAT(InTime, '%H:%i'), '') AS INTIME, IFNULL(TIME_FORMAT(OutTime, '%H:%i'), '') AS OUTTIME,
         Fn_TA_MinsToHHMM(WorkedMins) AS HRSWORK, Fn_TA_MinsToHHMM(OnDutyMins) AS OD_Hours,
         Fn_TA_MinsToHHMM(ExtraMins) AS OVERTIME, Fn_TA_MinsToHHMM(LateInMins) AS LATEIN,
         Fn_TA_MinsToHHMM(EarlyOutMins) AS EARLYOUT, Fn_TA_MinsToHHMM(BufferBalanceMins) AS RemainingBufferHour
  FROM tmp_RptAttendance
  ORDER BY Employee_Code_Id, AttendanceDate;
END //

-- Detailed monthly attendance: one row per employee and day, with the schedule, line manager and missed hours.
CREATE PROCEDURE Proc_TA_RptElletixDetailedMonthlyAttendance(IN pMinWorkHours VARCHAR(10), IN pFromDate DATE, IN pToDate DATE,
  IN pEmpName VARCHAR(100), IN pLevel TEXT, IN pEmpId TEXT, IN pCategory INT, IN pType INT, IN pUserGroupName VARCHAR(50),
  IN pGradeLevel VARCHAR(10), IN pSwipeCard VARCHAR(20), IN pParentLevelId INT, IN pDesignationId INT, IN pGender VARCHAR(5),
  IN pShift INT, IN pDataLoading INT, IN pEmpAutoId BIGINT, IN pExport INT)
BEGIN
  CALL Proc_TA_RptFilterAttendance(pMinWorkHours, pFromDate, pToDate, pEmpName, pLevel, pEmpId, pCategory, pType,
    pUserGroupName, pGradeLevel, pSwipeCard, pParentLevelId, pDesignationId, pGender, pShift, pDataLoading, pEmpAutoId);
  SELECT TypeName AS EmpType, Employee_Code_Id AS EMPLOYEE_ID, EmployeeName AS EMPNAME,
         '' AS Level4Name, '' AS Level4Details, 'Department' AS Level3Name, LevelName AS Level3Details,
         'Unit' AS Level2Name, CompanyName AS Level2Details, LineManagerName AS LineManager,
         IFNULL(CONCAT(ShiftName, ' (', TIME_FORMAT(ShiftStart, '%H:%i'), ' - ', TIME_FORMAT(ShiftEnd, '%H:%i'), ')'), 'No Shift') AS Schedule,
         DAYNAME(AttendanceDate) AS Day_Name, DATE_FORMAT(AttendanceDate, '%d/%m/%Y') AS `DATE`, StatusName AS STATUS,
         IFNULL(TIME_FORMAT(InTime, '%H:%i'), '') AS INTIME, IFNULL(TIME_FORMAT(OutTime, '%H:%i'), '') AS OUTTIME,
         Fn_TA_MinsToHHMM(LateInMins) AS LATEIN, Fn_TA_MinsToHHMM(EarlyOutMins) AS EARLYOUT,
         Fn_TA_MinsToHHMM(WorkedMins) AS HRSWORK, Fn_TA_MinsToHHMM(RequiredMins) AS Req_Hours,
         Fn_TA_MinsToHHMM(GREATEST(RequiredMins - WorkedMins, 0)) AS MissedHours, Fn_TA_MinsToHHMM(ExtraMins) AS ExtraHours,
         Fn_TA_MinsToHHMM(BufferBalanceMins) AS BufferBalance
  FROM tmp_RptAttendance
  ORDER BY Employee_Code_Id, AttendanceDate;
END //

-- Buffer utilisation summary: one row per employee and month (minutes in the *InMins columns).
CREATE PROCEDURE Proc_TA_RptBufferSummary(IN pFromDate DATE, IN pToDate DATE, IN pEmpId TEXT, IN pEmpName VARCHAR(100),
  IN pLevel TEXT, IN pUserGroupName VARCHAR(50), IN pGradeLevel VARCHAR(10), IN pSwipeCard VARCHAR(20), IN pParentLevelId INT,
  IN pDesignationId INT, IN pGender VARCHAR(5), IN pCategory INT, IN pType INT, IN pEmpAutoId BIGINT)
BEGIN
  CALL Proc_TA_RptFilterAttendance('', pFromDate, pToDate, pEmpName, pLevel, pEmpId, pCategory, pType,
    pUserGroupName, pGradeLevel, pSwipeCard, pParentLevelId, pDesignationId, pGender, 0, 0, pEmpAutoId);
  SELECT DATE_FORMAT(MIN(AttendanceDate), '01/%m/%Y') AS `Date`, DATE_FORMAT(MIN(AttendanceDate), '%b-%y') AS Month_YY,
         Employee_Code_Id AS `Employee Id`, MIN(EmployeeName) AS `Employee Name`, MIN(DesignationName) AS Position_Title,
         '' AS Level4Name, '' AS Level4Details, 'Department' AS Level3Name, MIN(LevelName) AS Level3Details,
         'Unit' AS Level2Name, MIN(CompanyName) AS Level2Details,
         SUM(StatusCode = 'A') AS Absent, SUM(StatusCode = 'P') AS Present, SUM(StatusCode IN ('L', 'LOP')) AS TotalLeaveDays,
         SUM(WorkedMins) AS Total_HoursWorkInMins, SUM(WorkedMins + OnDutyMins) AS Total_AdjHoursWorkInMins,
         SUM(ExtraMins) AS Total_ExtraHoursInMins, Fn_TA_MinsToHHMM(SUM(LateInMins)) AS `Total Late Hours`,
         Fn_TA_MinsToHHMM(SUM(EarlyOutMins)) AS `Total Early Exit Hours`, SUM(BufferUsedMins) AS Total_BufferHoursInMins
  FROM tmp_RptAttendance
  GROUP BY Employee_Code_Id, YEAR(AttendanceDate), MONTH(AttendanceDate)
  ORDER BY YEAR(AttendanceDate), MONTH(AttendanceDate), Employee_Code_Id;
END //

-- Day counts per employee for the Tally attendance voucher.
CREATE PROCEDURE Proc_TA_RptAttendanceForTally(IN pFromDate DATE, IN pToDate DATE, IN pEmpId TEXT, IN pEmpName VARCHAR(100),
  IN pLevel TEXT, IN pUserGroupName VARCHAR(50), IN pGradeLevel VARCHAR(10), IN pSwipeCard VARCHAR(20), IN pParentLevelId INT,
  IN pDesignationId INT, IN pGender VARCHAR(5), IN pCategory INT, IN pType INT, IN pEmpAutoId BIGINT)
BEGIN
  CALL Proc_TA_RptFilterAttendance('', pFromDate, pToDate, pEmpName, pLevel, pEmpId, pCategory, pType,
    pUserGroupName, pGradeLevel, pSwipeCard, pParentLevelId, pDesignationId, pGender, 0, 0, pEmpAutoId);
  SELECT MIN(EmployeeName) AS `Employee Name`, SUM(StatusCode = 'A') AS Absent, SUM(StatusCode = 'WO') AS WeeklyOff,
         SUM(StatusCode = 'H') AS Holiday, SUM(StatusCode = 'L') AS `Leave`, SUM(StatusCode = 'LOP') AS LOP,
         Fn_TA_MinsToHHMM(SUM(ExtraMins)) AS `Total OT Hours`, SUM(StatusCode = 'P') AS Present
  FROM tmp_RptAttendance
  GROUP BY Employee_Code_Id
  ORDER BY Employee_Code_Id;
END //

DELIMITER ;

-- Shift area: the shift master, the shift of each employee on each date, and the temporary list of employees
-- a signed-in user has selected on the shift and manual-entry screens.

CREATE TABLE Shift (
  ShiftId INT PRIMARY KEY AUTO_INCREMENT,
  ShiftName VARCHAR(50) NOT NULL,
  InTime TIME NOT NULL,
  OutTime TIME NOT NULL,
  CompanyId INT NOT NULL DEFAULT 1
);

-- The shift allocated to an employee (Employee.Employee_Id) on a date; no row: no shift allocated that day.
CREATE TABLE ShiftAllocation (
  Employee_Id INT NOT NULL,
  ShiftDate DATE NOT NULL,
  ShiftId INT NOT NULL,
  PRIMARY KEY (Employee_Id, ShiftDate)
);

-- The selected employees of each signed-in user (LoginEmployeeId = Session["EmpAutoId"]).
-- EmpID: Employee.Employee_Id; EmployeeId: the employee code (Employee_Code_Id).
CREATE TABLE TempEmpShiftDetails (
  EmpID INT NOT NULL,
  EmployeeId VARCHAR(20) NOT NULL,
  EmployeeName VARCHAR(100) NOT NULL,
  LoginEmployeeId INT NOT NULL,
  PRIMARY KEY (LoginEmployeeId, EmpID)
);

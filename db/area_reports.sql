-- Reports: processed daily attendance, the report procedures the report pages name, the e-mail scheduler's saved filters.

-- schema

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

-- seed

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

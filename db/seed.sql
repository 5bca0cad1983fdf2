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

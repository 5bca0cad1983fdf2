-- Shift area: the shift master, the shift of each employee on each date, and the temporary list of employees
-- a signed-in user has selected on the shift and manual-entry screens.

-- schema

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

-- seed

INSERT INTO Shift (ShiftId, ShiftName, InTime, OutTime) VALUES (1, 'General', '09:00', '18:00'), (2, 'Night', '21:00', '06:00');

-- Every seeded employee has a shift on every day of the current year: the manager works nights, the others the general shift.
INSERT INTO ShiftAllocation (Employee_Id, ShiftDate, ShiftId)
WITH RECURSIVE Days (d) AS (
  SELECT MAKEDATE(YEAR(CURDATE()), 1)
  UNION ALL SELECT d + INTERVAL 1 DAY FROM Days WHERE d < MAKEDATE(YEAR(CURDATE()) + 1, 1) - INTERVAL 1 DAY
)
SELECT e.Employee_Id, Days.d, CASE WHEN e.Employee_Id = 2 THEN 2 ELSE 1 END FROM Employee e CROSS JOIN Days WHERE e.Employee_Id <= 5;

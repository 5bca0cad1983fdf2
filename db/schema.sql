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

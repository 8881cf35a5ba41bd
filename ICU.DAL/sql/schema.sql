-- The tables that ICU.DAL's callers read and write, with the columns their SQL names.
CREATE TABLE CMS_Screens (
    Id INT NOT NULL PRIMARY KEY,
    CustomerID INT NULL,
    ScreenName NVARCHAR(100) NULL,
    DefaultDesignID INT NULL,
    RestartPC BIT NOT NULL DEFAULT 0,
    RestartPCTime NVARCHAR(10) NULL,
    RestartApp BIT NOT NULL DEFAULT 0,
    RestartAppTime NVARCHAR(10) NULL,
    ForceRestartPC BIT NOT NULL DEFAULT 0,
    ForceRestartApp BIT NOT NULL DEFAULT 0,
    ForceAppUpdate BIT NOT NULL DEFAULT 0
);

CREATE TABLE CMS_ScreenHardware_Schedule (
    Id INT NOT NULL PRIMARY KEY,
    ScreenID INT NOT NULL,
    StartDayCode INT NOT NULL,
    EndDayCode INT NOT NULL,
    StartupTime DATETIME NOT NULL,
    ShutdownTime DATETIME NOT NULL
);

CREATE TABLE CMS_CustomerConfig (
    CustomerID INT NOT NULL PRIMARY KEY,
    SiteURL NVARCHAR(200) NULL,
    DBServer NVARCHAR(200) NULL,
    DBUsr NVARCHAR(200) NULL,
    DBPass NVARCHAR(200) NULL,
    InitDB NVARCHAR(200) NULL
);

CREATE TABLE CMS_SerialList (
    SerialNo NVARCHAR(50) NOT NULL PRIMARY KEY,
    CustomerID INT NOT NULL
);

CREATE TABLE SolbeVio_UpdateSoftware (
    InternalID NVARCHAR(20) NOT NULL PRIMARY KEY,
    SoftwareVersion NVARCHAR(20) NOT NULL
);

-- The talvolin_db database; columns stand in the order that DatabaseUtils reads them by position.
CREATE DATABASE IF NOT EXISTS talvolin_db CHARACTER SET utf8mb4 COLLATE utf8mb4_unicode_ci;
USE talvolin_db;

CREATE TABLE PoliceMan (
    ID INT PRIMARY KEY,
    Fullname VARCHAR(255) NOT NULL,
    Team INT NOT NULL,
    RegistrationCode VARCHAR(64) NOT NULL
);

CREATE TABLE Citizen (
    ID INT PRIMARY KEY,
    Firstname VARCHAR(255) NOT NULL,
    Lastname VARCHAR(255) NOT NULL,
    RegistrationCode VARCHAR(64) NOT NULL,
    CitizenShip VARCHAR(255) NOT NULL,
    Photo LONGTEXT NULL
);

CREATE TABLE Record (
    ID INT AUTO_INCREMENT PRIMARY KEY,
    RecordType INT NOT NULL,
    CreateDate DATETIME NOT NULL,
    Description TEXT NOT NULL,
    Solution TEXT NOT NULL,
    CitizenID INT NOT NULL,
    PoliceManID INT NOT NULL
);

CREATE TABLE DrivingLicense (
    ID INT PRIMARY KEY,
    LicenseType INT NOT NULL,
    CreateDate DATETIME NOT NULL,
    CitizenID INT NOT NULL
);

CREATE TABLE GunLicense (
    ID INT PRIMARY KEY,
    LicenseType INT NOT NULL,
    CreateDate DATETIME NOT NULL,
    CitizenID INT NOT NULL
);

CREATE TABLE BusinessLicense (
    ID INT PRIMARY KEY,
    Type VARCHAR(255) NOT NULL,
    CreateDate DATETIME NOT NULL,
    CitizenID INT NOT NULL
);

CREATE TABLE Wanted (
    ID INT PRIMARY KEY,
    Reason TEXT NOT NULL,
    CreateDate DATETIME NOT NULL,
    RiskantLevel INT NOT NULL,
    Solved BOOLEAN NOT NULL,
    CitizenID INT NOT NULL
);

CREATE TABLE Task (
    ID INT PRIMARY KEY,
    Name VARCHAR(255) NOT NULL,
    Description TEXT NOT NULL,
    Location VARCHAR(255) NOT NULL,
    RiskantLevel INT NOT NULL,
    Priority INT NOT NULL,
    TeamNumerator INT NOT NULL,
    CreateDate DATETIME NOT NULL,
    Done BOOLEAN NOT NULL
);

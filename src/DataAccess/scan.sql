-- The client's local store. Entry result tables (enter_<SubjectId>) depend on a template's
-- structure and are created by EnterDal.InitTable.
CREATE DATABASE IF NOT EXISTS scan DEFAULT CHARACTER SET utf8mb4;
CREATE USER IF NOT EXISTS 'scan'@'localhost' IDENTIFIED BY 'scan';
CREATE USER IF NOT EXISTS 'scan'@'127.0.0.1' IDENTIFIED BY 'scan';
GRANT ALL PRIVILEGES ON scan.* TO 'scan'@'localhost';
GRANT ALL PRIVILEGES ON scan.* TO 'scan'@'127.0.0.1';
USE scan;

-- One template a subject: page images (';'-joined Base64), layout JSON, parameters JSON.
CREATE TABLE IF NOT EXISTS template (
  Id INT AUTO_INCREMENT PRIMARY KEY,
  SubjectId INT NOT NULL UNIQUE,
  Image LONGTEXT,
  Context LONGTEXT,
  `Count` INT NOT NULL DEFAULT 0,
  Width INT NOT NULL DEFAULT 0,
  Height INT NOT NULL DEFAULT 0,
  Path VARCHAR(500) NOT NULL DEFAULT '',
  Parameter TEXT,
  ObjectiveCount INT NOT NULL DEFAULT 0,
  SubjectiveCount INT NOT NULL DEFAULT 0
);

-- The client's settings (one row).
CREATE TABLE IF NOT EXISTS client_parameter (
  Id INT PRIMARY KEY,
  AutoStudentInfo TINYINT NOT NULL DEFAULT 0
);
INSERT IGNORE INTO client_parameter (Id, AutoStudentInfo) VALUES (1, 0);

-- The project's students, copied from the server.
CREATE TABLE IF NOT EXISTS student (
  id INT AUTO_INCREMENT PRIMARY KEY,
  ProjectId INT NOT NULL,
  ExamCode VARCHAR(50) NOT NULL,
  Name VARCHAR(100) NOT NULL DEFAULT '',
  StudentCode VARCHAR(50) NOT NULL DEFAULT '',
  ClassName VARCHAR(100) NOT NULL DEFAULT '',
  Grade VARCHAR(50) NOT NULL DEFAULT '',
  School VARCHAR(200) NOT NULL DEFAULT '',
  WenLi VARCHAR(20) NOT NULL DEFAULT '',
  RoomNo VARCHAR(50) NOT NULL DEFAULT '',
  SeatNo VARCHAR(50) NOT NULL DEFAULT '',
  mySubjects VARCHAR(200) NOT NULL DEFAULT '',
  UNIQUE KEY (ProjectId, ExamCode)
);

-- Special students of a subject copied from the server (Flag: 1 absent, other values other marks).
CREATE TABLE IF NOT EXISTS special_student (
  id INT AUTO_INCREMENT PRIMARY KEY,
  SubjectId INT NOT NULL,
  ExamCode VARCHAR(50) NOT NULL,
  Flag INT NOT NULL DEFAULT 1,
  UNIQUE KEY (SubjectId, ExamCode)
);

-- The answer key of a subject: one row a question.
CREATE TABLE IF NOT EXISTS answer (
  id INT AUTO_INCREMENT PRIMARY KEY,
  SubjectId INT NOT NULL,
  timu INT NOT NULL,
  `Key` VARCHAR(20) NOT NULL,
  Path VARCHAR(2000) NOT NULL DEFAULT '',
  UNIQUE KEY (SubjectId, timu)
);

-- Stand-in for the exam server, which can't be had here: the tables that ServerDal reads and
-- writes, in the MariaDB database scan_server. Tries and tests put their own rows into it; an image
-- can be put in as root with e.g.
--   INSERT INTO error_image (RecordId, PageIndex, FileName, Image) VALUES (1, 1, 'A1.jpg', LOAD_FILE('/tmp/A1.jpg'));
CREATE DATABASE IF NOT EXISTS scan_server DEFAULT CHARACTER SET utf8mb4;
CREATE USER IF NOT EXISTS 'scan'@'localhost' IDENTIFIED BY 'scan';
CREATE USER IF NOT EXISTS 'scan'@'127.0.0.1' IDENTIFIED BY 'scan';
GRANT ALL PRIVILEGES ON scan_server.* TO 'scan'@'localhost';
GRANT ALL PRIVILEGES ON scan_server.* TO 'scan'@'127.0.0.1';
USE scan_server;

CREATE TABLE IF NOT EXISTS project (
  Id INT PRIMARY KEY,
  Name VARCHAR(200) NOT NULL
);

CREATE TABLE IF NOT EXISTS subject (
  Id INT PRIMARY KEY,
  ProjectId INT NOT NULL,
  Name VARCHAR(100) NOT NULL
);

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

-- Special students of a subject (Flag: 1 absent, other values other marks).
CREATE TABLE IF NOT EXISTS special_student (
  id INT AUTO_INCREMENT PRIMARY KEY,
  ProjectId INT NOT NULL,
  SubjectId INT NOT NULL,
  ExamCode VARCHAR(50) NOT NULL,
  Flag INT NOT NULL DEFAULT 1,
  UNIQUE KEY (SubjectId, ExamCode)
);

-- Error sheet records of a subject; their page images are in error_image.
CREATE TABLE IF NOT EXISTS error_record (
  Id INT AUTO_INCREMENT PRIMARY KEY,
  ProjectId INT NOT NULL,
  SubjectId INT NOT NULL,
  ExamCode VARCHAR(50) NOT NULL DEFAULT '',
  AB VARCHAR(10) NOT NULL DEFAULT '',
  ResultMsg VARCHAR(500) NOT NULL DEFAULT '',
  CreateTime DATETIME DEFAULT CURRENT_TIMESTAMP
);

-- Page images of an error record (PageIndex from 1; FileName gives the file type).
CREATE TABLE IF NOT EXISTS error_image (
  Id INT AUTO_INCREMENT PRIMARY KEY,
  RecordId INT NOT NULL,
  PageIndex INT NOT NULL DEFAULT 1,
  FileName VARCHAR(200) NOT NULL DEFAULT '',
  Image LONGBLOB,
  KEY (RecordId)
);

-- Scan records of a subject. Answers: the objective answers in question order, ','-joined.
-- Flag: 0 normal, below 0 an error (the local Flag values).
CREATE TABLE IF NOT EXISTS scan_record (
  Id INT AUTO_INCREMENT PRIMARY KEY,
  ProjectId INT NOT NULL,
  SubjectId INT NOT NULL,
  ExamCode VARCHAR(50) NOT NULL DEFAULT '',
  AB VARCHAR(10) NOT NULL DEFAULT '',
  Answers VARCHAR(2000) NOT NULL DEFAULT '',
  Flag INT NOT NULL DEFAULT 0,
  ResultMsg VARCHAR(500) NOT NULL DEFAULT '',
  CreateTime DATETIME DEFAULT CURRENT_TIMESTAMP
);

-- Page images of a scan record.
CREATE TABLE IF NOT EXISTS scan_image (
  Id INT AUTO_INCREMENT PRIMARY KEY,
  RecordId INT NOT NULL,
  PageIndex INT NOT NULL DEFAULT 1,
  FileName VARCHAR(200) NOT NULL DEFAULT '',
  Image LONGBLOB,
  KEY (RecordId)
);

-- Answer keys uploaded by the client: one row a question.
CREATE TABLE IF NOT EXISTS answer_key (
  id INT AUTO_INCREMENT PRIMARY KEY,
  SubjectId INT NOT NULL,
  timu INT NOT NULL,
  `Key` VARCHAR(20) NOT NULL,
  UNIQUE KEY (SubjectId, timu)
);

-- Objective results uploaded by the client: one row a sheet (Answers as in scan_record).
CREATE TABLE IF NOT EXISTS result_objective (
  id INT AUTO_INCREMENT PRIMARY KEY,
  SubjectId INT NOT NULL,
  ExamCode VARCHAR(50) NOT NULL,
  AB VARCHAR(10) NOT NULL DEFAULT '',
  Answers VARCHAR(2000) NOT NULL DEFAULT '',
  UploadTime DATETIME DEFAULT CURRENT_TIMESTAMP,
  UNIQUE KEY (SubjectId, ExamCode)
);

-- Subjective crop images uploaded by the client.
CREATE TABLE IF NOT EXISTS result_image (
  id INT AUTO_INCREMENT PRIMARY KEY,
  SubjectId INT NOT NULL,
  ExamCode VARCHAR(50) NOT NULL,
  FileName VARCHAR(200) NOT NULL,
  Image LONGBLOB,
  UploadTime DATETIME DEFAULT CURRENT_TIMESTAMP,
  UNIQUE KEY (SubjectId, ExamCode, FileName)
);

-- Client versions reported when students are synchronised.
CREATE TABLE IF NOT EXISTS client_version (
  id INT AUTO_INCREMENT PRIMARY KEY,
  UserName VARCHAR(100) NOT NULL DEFAULT '',
  ProjectId INT NOT NULL,
  Version VARCHAR(50) NOT NULL DEFAULT '',
  CreateTime DATETIME DEFAULT CURRENT_TIMESTAMP
);

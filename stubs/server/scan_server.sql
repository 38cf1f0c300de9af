-- Stand-in for the exam server, which can't be had here: the tables that ServerDal reads and
-- writes, in the MariaDB database scan_server. Tries and tests put their own rows into it.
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

SET NAMES utf8mb4;
CREATE DATABASE IF NOT EXISTS backoffice CHARACTER SET utf8mb4;
USE backoffice;

CREATE TABLE productlevel (
  ProductLevelID INT PRIMARY KEY,
  ProductLevelCode VARCHAR(20) NOT NULL,
  ProductLevelName VARCHAR(100) NOT NULL,
  IsShop TINYINT NOT NULL DEFAULT 1,
  MasterShop TINYINT NOT NULL DEFAULT 0,
  Deleted TINYINT NOT NULL DEFAULT 0
);

CREATE TABLE rewardpointsetting (
  RewardSettingID INT PRIMARY KEY,
  UpdateBy INT,
  UpdateDate DATETIME
);

CREATE TABLE rewardpointshoplink (
  RewardSettingID INT NOT NULL,
  ShopID INT NOT NULL
);

-- Sample data
INSERT INTO productlevel VALUES
  (1, 'HQ', 'Head Office', 1, 1, 0),
  (2, 'S01', 'Siam Square', 1, 0, 0),
  (3, 'S02', 'Chiang Mai', 1, 0, 0),
  (4, 'S03', 'สาขาภูเก็ต', 1, 0, 0),
  (5, 'S04', 'Bang Na', 1, 0, 0),
  (6, 'S05', 'Closed Shop', 1, 0, 1);
INSERT INTO rewardpointsetting VALUES (1, NULL, NULL), (2, NULL, NULL);
INSERT INTO rewardpointshoplink VALUES (1, 2), (1, 3);

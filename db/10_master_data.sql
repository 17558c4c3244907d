-- Master data (MariaDB): areas, factories, documents, project names, request types with
-- their options and items, device types, notices, attachments, special management, the SMS
-- control list, and the look-up tables CSysUtility reads.
-- SelDel procedures: (lang, action, arg1, arg2). Data arguments are VARCHAR because one
-- position carries an int for one action and a string for another. The language is always
-- 'zh-tw', so readers return the Chinese descriptions. PAGE takes (pageIndex 1-based, pageSize).
-- A DELETE read through ExecBoolean returns 1 when the row was deleted, else 0.
-- Bemployee_VW comes from 20_pub_system.sql; procedures resolve it when called.

DROP VIEW IF EXISTS BReqOptionItem_vw;
DROP TABLE IF EXISTS BArea, BFactory, BDocument, BProjectName, BRequestType, BReqOption,
	BReqOptionItem, DeviceType, Notice, Attachment, BSpecialManagement, SMSControlList,
	DataAssert, ReqNotesDetail, AlarmUser_vw, BReqOptionType, BReqOption2_vw;

CREATE TABLE BArea (
	RowID INT AUTO_INCREMENT PRIMARY KEY,
	AreaCode VARCHAR(20) NOT NULL UNIQUE,
	AreaCName VARCHAR(100), AreaEName VARCHAR(100), Note VARCHAR(500),
	LastEditBy VARCHAR(20), LastEditDt DATETIME);

CREATE TABLE BFactory (
	RowID INT AUTO_INCREMENT PRIMARY KEY,
	AreaCode VARCHAR(20) NOT NULL, FactoryCode VARCHAR(20) NOT NULL,
	FactoryCName VARCHAR(100), FactoryEName VARCHAR(100), Note VARCHAR(500),
	LastEditBy VARCHAR(20), LastEditDt DATETIME,
	UNIQUE (AreaCode, FactoryCode));

CREATE TABLE BDocument (
	RowID VARCHAR(50) NOT NULL PRIMARY KEY,
	ReqNO VARCHAR(50), FileName VARCHAR(255), FileType VARCHAR(20), FileLength INT,
	FileContent LONGBLOB, ExpandName VARCHAR(10), CreateBy VARCHAR(20), CreateDt DATETIME,
	KEY (ReqNO));

CREATE TABLE BProjectName (
	ID INT AUTO_INCREMENT PRIMARY KEY,
	SysType VARCHAR(20), Code VARCHAR(20) NOT NULL UNIQUE,
	CName VARCHAR(100), EName VARCHAR(100), PM VARCHAR(20), Note VARCHAR(500),
	CreaDate DATETIME, LastEditDt DATETIME, LastEditBy VARCHAR(20),
	KeyUserNO VARCHAR(20), KeyUserNotes VARCHAR(500), KeyUserTel VARCHAR(50));

CREATE TABLE BRequestType (
	RowID INT AUTO_INCREMENT PRIMARY KEY,
	ReqCode VARCHAR(20) NOT NULL UNIQUE,
	ReqCDesc VARCHAR(40), ReqEDesc VARCHAR(80), ReqUrl VARCHAR(80), Note VARCHAR(50),
	LastEditBy VARCHAR(20), LastEditDt DATETIME, Enabled TINYINT(1) NOT NULL DEFAULT 1,
	toTableName1 VARCHAR(50), toTableName2 VARCHAR(50));

CREATE TABLE BReqOption (
	OptionID INT AUTO_INCREMENT PRIMARY KEY,
	TypeCode VARCHAR(20) NOT NULL, OptionCode VARCHAR(50) NOT NULL,
	OptionCDesc VARCHAR(100), OptionEDesc VARCHAR(100), Note VARCHAR(500),
	LastEditDt DATETIME, LastEditBy VARCHAR(20),
	UNIQUE (TypeCode, OptionCode));

CREATE TABLE BReqOptionItem (
	RowID INT AUTO_INCREMENT PRIMARY KEY,
	OptionID INT NOT NULL, ItemCode VARCHAR(50) NOT NULL,
	ItemCDesc VARCHAR(200), ItemEDesc VARCHAR(200), Note VARCHAR(500), OrderBy INT,
	Unit VARCHAR(20), Reqcategory VARCHAR(50),
	LastEditBy VARCHAR(20), LastEditDt DATETIME,
	UNIQUE (OptionID, ItemCode));

CREATE TABLE DeviceType (
	DeviceTypeID INT NOT NULL PRIMARY KEY,
	DeviceTypeCName VARCHAR(100), DeviceTypeEName VARCHAR(100), DeviceCode VARCHAR(20),
	CreateUser VARCHAR(50), CreateDate DATETIME,
	Enabled TINYINT(1) NOT NULL DEFAULT 0,
	-- 'true'/'false': CSysUtility filters on IsGaugeM='true' as SQL Server's bit allows.
	IsGaugeM VARCHAR(5) NOT NULL DEFAULT 'false', IsListM VARCHAR(5) NOT NULL DEFAULT 'false',
	IsControlM VARCHAR(5) NOT NULL DEFAULT 'false');

CREATE TABLE Notice (
	RowGuid VARCHAR(50) NOT NULL PRIMARY KEY,
	Title VARCHAR(200), Content TEXT, AttachmentPath VARCHAR(500), ValidDays INT,
	StatusID TINYINT(1) NOT NULL DEFAULT 0, CreaEmp VARCHAR(20), CreaDate DATETIME);

CREATE TABLE Attachment (
	RecordID INT AUTO_INCREMENT PRIMARY KEY,
	ReqNO VARCHAR(50), OriginalFileName VARCHAR(255), UniqueFileName VARCHAR(255) NOT NULL UNIQUE,
	Type VARCHAR(20), Valid TINYINT(1) NOT NULL DEFAULT 0, CreaBy VARCHAR(20), CreaDt DATETIME,
	KEY (ReqNO));

CREATE TABLE BSpecialManagement (
	RowID INT AUTO_INCREMENT PRIMARY KEY,
	DeptCode VARCHAR(20) NOT NULL, SpecialEmpNO VARCHAR(20), SpecialEmpName VARCHAR(100),
	LevelName VARCHAR(100), LevelCode VARCHAR(50), CreateBy VARCHAR(20), CreateDt DATETIME,
	KEY (DeptCode, LevelCode));

CREATE TABLE SMSControlList (
	SeqNO INT AUTO_INCREMENT PRIMARY KEY,
	SMSTxt VARCHAR(1000), ValidCode VARCHAR(50), PhoneNum VARCHAR(50), CreateDate DATETIME,
	KEY (ValidCode));

-- Look-up tables CSysUtility reads (nothing here writes them).
CREATE TABLE DataAssert (AssertID VARCHAR(50) NOT NULL PRIMARY KEY, AssertName VARCHAR(200), AssertTypeID VARCHAR(20));
CREATE TABLE ReqNotesDetail (RowID INT AUTO_INCREMENT PRIMARY KEY, EmpNo VARCHAR(20), DoType VARCHAR(20), StatusID INT, CreaDate DATETIME);
CREATE TABLE AlarmUser_vw (UserID VARCHAR(20) NOT NULL PRIMARY KEY, CFirstName VARCHAR(100), EFirstName VARCHAR(100));
CREATE TABLE BReqOptionType (Code VARCHAR(20) NOT NULL PRIMARY KEY, Name VARCHAR(100));
CREATE TABLE BReqOption2_vw (TypeCode VARCHAR(20), ParentCode VARCHAR(50), ItemCode VARCHAR(50), ItemCDesc VARCHAR(200));

-- Items with their option and request type (ReqDesc/OptionDesc are the readers' names).
CREATE VIEW BReqOptionItem_vw AS
	SELECT i.OptionID, i.ItemCode, i.ItemCDesc, i.ItemEDesc, i.Note, i.OrderBy, i.Unit, i.Reqcategory,
		i.LastEditBy, i.LastEditDt, i.RowID, o.TypeCode, o.OptionCode, o.OptionCDesc, o.OptionEDesc,
		t.ReqCDesc AS ReqDesc, o.OptionCDesc AS OptionDesc
	FROM BReqOptionItem i JOIN BReqOption o ON o.OptionID = i.OptionID
	LEFT JOIN BRequestType t ON t.ReqCode = o.TypeCode;

DELIMITER //

CREATE OR REPLACE PROCEDURE BAreaSelDel_sp(p_Lang VARCHAR(10), p_Action VARCHAR(30), p_Arg1 VARCHAR(4000), p_Arg2 VARCHAR(4000))
BEGIN
	DECLARE v_N1 INT DEFAULT IF(p_Arg1 REGEXP '^-?[0-9]+$', p_Arg1, NULL);
	DECLARE v_N2 INT DEFAULT IF(p_Arg2 REGEXP '^-?[0-9]+$', p_Arg2, NULL);
	DECLARE v_Off INT DEFAULT (GREATEST(COALESCE(v_N1, 1), 1) - 1) * v_N2;
	IF p_Action = 'COUNT' THEN SELECT COUNT(*) FROM BArea;
	ELSEIF p_Action = 'EXISTS' THEN SELECT EXISTS(SELECT 1 FROM BArea WHERE AreaCode = p_Arg1);
	ELSEIF p_Action = 'PAGE' THEN SELECT * FROM BArea ORDER BY AreaCode LIMIT v_Off, v_N2;
	ELSEIF p_Action IN ('ONE', 'ONE_BY_ID', 'ALL') THEN
		SELECT * FROM BArea WHERE p_Action = 'ALL' OR (p_Action = 'ONE' AND AreaCode = p_Arg1)
			OR (p_Action = 'ONE_BY_ID' AND RowID = v_N1) ORDER BY AreaCode;
	ELSEIF p_Action = 'DELETE' THEN
		DELETE FROM BFactory WHERE AreaCode = p_Arg1;
		DELETE FROM BArea WHERE AreaCode = p_Arg1;
		SELECT ROW_COUNT() > 0;
	ELSE SIGNAL SQLSTATE '45000' SET MESSAGE_TEXT = 'BAreaSelDel_sp: unknown action';
	END IF;
END //

CREATE OR REPLACE PROCEDURE BAreaNewEdt_sp(p_Lang VARCHAR(10), p_Action VARCHAR(10), p_AreaCode VARCHAR(20),
	p_AreaCName VARCHAR(100), p_AreaEName VARCHAR(100), p_Note VARCHAR(500), p_LastEditBy VARCHAR(20),
	p_LastEditDt DATETIME, p_RowID INT)
BEGIN
	IF p_Action = 'NEW' THEN
		INSERT INTO BArea (AreaCode, AreaCName, AreaEName, Note, LastEditBy, LastEditDt)
		VALUES (p_AreaCode, p_AreaCName, p_AreaEName, p_Note, p_LastEditBy, COALESCE(p_LastEditDt, NOW()));
	ELSE
		UPDATE BArea SET AreaCName = p_AreaCName, AreaEName = p_AreaEName, Note = p_Note,
			LastEditBy = p_LastEditBy, LastEditDt = COALESCE(p_LastEditDt, NOW())
		WHERE AreaCode = p_AreaCode;
	END IF;
END //

CREATE OR REPLACE PROCEDURE BFactorySelDel_sp(p_Lang VARCHAR(10), p_Action VARCHAR(30), p_Arg1 VARCHAR(4000), p_Arg2 VARCHAR(4000))
BEGIN
	DECLARE v_N1 INT DEFAULT IF(p_Arg1 REGEXP '^-?[0-9]+$', p_Arg1, NULL);
	IF p_Action = 'COUNT' THEN SELECT COUNT(*) FROM BFactory;
	ELSEIF p_Action = 'EXISTS' THEN SELECT EXISTS(SELECT 1 FROM BFactory WHERE AreaCode = p_Arg1 AND FactoryCode = p_Arg2);
	ELSEIF p_Action IN ('ONE', 'ONE_BY_ID', 'ALL', 'DETAIL') THEN
		SELECT * FROM BFactory WHERE p_Action = 'ALL' OR (p_Action = 'DETAIL' AND AreaCode = p_Arg1)
			OR (p_Action = 'ONE' AND AreaCode = p_Arg1 AND FactoryCode = p_Arg2)
			OR (p_Action = 'ONE_BY_ID' AND RowID = v_N1) ORDER BY AreaCode, FactoryCode;
	ELSEIF p_Action = 'DELETE' THEN
		DELETE FROM BFactory WHERE AreaCode = p_Arg1 AND FactoryCode = p_Arg2;
		SELECT ROW_COUNT() > 0;
	ELSEIF p_Action = 'DELETE_DETAIL' THEN
		DELETE FROM BFactory WHERE AreaCode = p_Arg1;
		SELECT 1;
	ELSE SIGNAL SQLSTATE '45000' SET MESSAGE_TEXT = 'BFactorySelDel_sp: unknown action';
	END IF;
END //

CREATE OR REPLACE PROCEDURE BFactoryNewEdt_sp(p_Lang VARCHAR(10), p_Action VARCHAR(10), p_AreaCode VARCHAR(20),
	p_FactoryCode VARCHAR(20), p_FactoryCName VARCHAR(100), p_FactoryEName VARCHAR(100), p_Note VARCHAR(500),
	p_LastEditBy VARCHAR(20), p_LastEditDt DATETIME, p_RowID INT)
BEGIN
	IF p_Action = 'NEW' THEN
		INSERT INTO BFactory (AreaCode, FactoryCode, FactoryCName, FactoryEName, Note, LastEditBy, LastEditDt)
		VALUES (p_AreaCode, p_FactoryCode, p_FactoryCName, p_FactoryEName, p_Note, p_LastEditBy, COALESCE(p_LastEditDt, NOW()));
	ELSE
		UPDATE BFactory SET FactoryCName = p_FactoryCName, FactoryEName = p_FactoryEName, Note = p_Note,
			LastEditBy = p_LastEditBy, LastEditDt = COALESCE(p_LastEditDt, NOW())
		WHERE AreaCode = p_AreaCode AND FactoryCode = p_FactoryCode;
	END IF;
END //

-- Documents are inserted and updated by CBDocumentEntity's own SQL.
CREATE OR REPLACE PROCEDURE BDocumentSelDel_sp(p_Lang VARCHAR(10), p_Action VARCHAR(30), p_Arg1 VARCHAR(4000), p_Arg2 VARCHAR(4000))
BEGIN
	DECLARE v_N1 INT DEFAULT IF(p_Arg1 REGEXP '^-?[0-9]+$', p_Arg1, NULL);
	DECLARE v_N2 INT DEFAULT IF(p_Arg2 REGEXP '^-?[0-9]+$', p_Arg2, NULL);
	DECLARE v_Off INT DEFAULT (GREATEST(COALESCE(v_N1, 1), 1) - 1) * v_N2;
	IF p_Action = 'COUNT' THEN SELECT COUNT(*) FROM BDocument;
	ELSEIF p_Action = 'EXISTS' THEN SELECT EXISTS(SELECT 1 FROM BDocument WHERE RowID = p_Arg1);
	ELSEIF p_Action = 'ONE_NO_CONTENT' THEN
		SELECT RowID, ReqNO, FileName, FileType, FileLength, CAST(NULL AS BINARY) AS FileContent,
			ExpandName, CreateBy, CreateDt FROM BDocument WHERE RowID = p_Arg1;
	ELSEIF p_Action = 'PAGE' THEN SELECT * FROM BDocument ORDER BY CreateDt, RowID LIMIT v_Off, v_N2;
	ELSEIF p_Action IN ('ONE_WITH_CONTENT', 'DETAIL', 'ALL') THEN
		SELECT * FROM BDocument WHERE p_Action = 'ALL' OR (p_Action = 'DETAIL' AND ReqNO = p_Arg1)
			OR (p_Action = 'ONE_WITH_CONTENT' AND RowID = p_Arg1) ORDER BY CreateDt, RowID;
	ELSEIF p_Action = 'DELETE' THEN DELETE FROM BDocument WHERE RowID = p_Arg1; SELECT ROW_COUNT() > 0;
	ELSEIF p_Action = 'DELETE_DETAIL' THEN DELETE FROM BDocument WHERE ReqNO = p_Arg1; SELECT 1;
	ELSE SIGNAL SQLSTATE '45000' SET MESSAGE_TEXT = 'BDocumentSelDel_sp: unknown action';
	END IF;
END //

-- Readers add SysTypeName (item of the 'PUBLIC' option 'SYSTYPE') and PMName (Bemployee_VW).
-- WHERE takes the caller's where-fragment (with or without the WHERE keyword) over the
-- reader's columns, as the given API does.
CREATE OR REPLACE PROCEDURE BProjectNameSelDel_sp(p_Lang VARCHAR(10), p_Action VARCHAR(30), p_Arg1 TEXT, p_Arg2 VARCHAR(4000))
BEGIN
	DECLARE v_N1 INT DEFAULT IF(p_Arg1 REGEXP '^-?[0-9]+$', p_Arg1, NULL);
	IF p_Action = 'COUNT' THEN SELECT COUNT(*) FROM BProjectName;
	ELSEIF p_Action = 'EXISTS' THEN SELECT EXISTS(SELECT 1 FROM BProjectName WHERE Code = p_Arg1);
	ELSEIF p_Action IN ('ONE', 'ONE_BY_ID', 'ALL', 'DETAIL') THEN
		SELECT p.*,
			(SELECT v.ItemCDesc FROM BReqOptionItem_vw v WHERE v.TypeCode = 'PUBLIC' AND v.OptionCode = 'SYSTYPE' AND v.ItemCode = p.SysType LIMIT 1) AS SysTypeName,
			(SELECT e.EmpName FROM Bemployee_VW e WHERE e.EmpNO = p.PM LIMIT 1) AS PMName
		FROM BProjectName p WHERE p_Action = 'ALL' OR (p_Action = 'ONE' AND Code = p_Arg1)
			OR (p_Action = 'ONE_BY_ID' AND ID = v_N1) OR (p_Action = 'DETAIL' AND SysType = p_Arg1)
		ORDER BY SysType, Code;
	ELSEIF p_Action = 'WHERE' THEN
		SET @BProjectName_sql = CONCAT('SELECT * FROM (SELECT p.*, ',
			'(SELECT v.ItemCDesc FROM BReqOptionItem_vw v WHERE v.TypeCode = ''PUBLIC'' AND v.OptionCode = ''SYSTYPE'' AND v.ItemCode = p.SysType LIMIT 1) AS SysTypeName, ',
			'(SELECT e.EmpName FROM Bemployee_VW e WHERE e.EmpNO = p.PM LIMIT 1) AS PMName FROM BProjectName p) t',
			CASE WHEN TRIM(COALESCE(p_Arg1, '')) = '' THEN ''
				WHEN TRIM(p_Arg1) REGEXP '^where[[:space:]]' THEN CONCAT(' ', p_Arg1)
				ELSE CONCAT(' WHERE ', p_Arg1) END, ' ORDER BY SysType, Code');
		PREPARE BProjectName_stmt FROM @BProjectName_sql;
		EXECUTE BProjectName_stmt;
		DEALLOCATE PREPARE BProjectName_stmt;
	ELSEIF p_Action = 'DELETE' THEN DELETE FROM BProjectName WHERE Code = p_Arg1; SELECT ROW_COUNT() > 0;
	ELSEIF p_Action = 'DELETE_DETAIL' THEN DELETE FROM BProjectName WHERE SysType = p_Arg1; SELECT 1;
	ELSE SIGNAL SQLSTATE '45000' SET MESSAGE_TEXT = 'BProjectNameSelDel_sp: unknown action';
	END IF;
END //

CREATE OR REPLACE PROCEDURE BProjectNameNewEdt_sp(p_Lang VARCHAR(10), p_Action VARCHAR(10), p_ID INT,
	p_SysType VARCHAR(20), p_Code VARCHAR(20), p_CName VARCHAR(100), p_EName VARCHAR(100), p_PM VARCHAR(20),
	p_Note VARCHAR(500), p_CreaDate DATETIME, p_LastEditDt DATETIME, p_LastEditBy VARCHAR(20),
	p_KeyUserNO VARCHAR(20), p_KeyUserNotes VARCHAR(500), p_KeyUserTel VARCHAR(50))
BEGIN
	IF p_Action = 'NEW' THEN
		INSERT INTO BProjectName (SysType, Code, CName, EName, PM, Note, CreaDate, LastEditDt, LastEditBy,
			KeyUserNO, KeyUserNotes, KeyUserTel)
		VALUES (p_SysType, p_Code, p_CName, p_EName, p_PM, p_Note, COALESCE(p_CreaDate, NOW()),
			COALESCE(p_LastEditDt, NOW()), p_LastEditBy, p_KeyUserNO, p_KeyUserNotes, p_KeyUserTel);
	ELSE
		UPDATE BProjectName SET SysType = p_SysType, CName = p_CName, EName = p_EName, PM = p_PM, Note = p_Note,
			CreaDate = COALESCE(p_CreaDate, CreaDate), LastEditDt = COALESCE(p_LastEditDt, NOW()),
			LastEditBy = p_LastEditBy, KeyUserNO = p_KeyUserNO, KeyUserNotes = p_KeyUserNotes, KeyUserTel = p_KeyUserTel
		WHERE Code = p_Code;
	END IF;
END //

-- Deleting a request type removes its options and their items.
CREATE OR REPLACE PROCEDURE BRequestTypeSelDel_sp(p_Lang VARCHAR(10), p_Action VARCHAR(30), p_Arg1 VARCHAR(4000), p_Arg2 VARCHAR(4000))
BEGIN
	DECLARE v_N1 INT DEFAULT IF(p_Arg1 REGEXP '^-?[0-9]+$', p_Arg1, NULL);
	DECLARE v_N2 INT DEFAULT IF(p_Arg2 REGEXP '^-?[0-9]+$', p_Arg2, NULL);
	DECLARE v_Off INT DEFAULT (GREATEST(COALESCE(v_N1, 1), 1) - 1) * v_N2;
	IF p_Action = 'COUNT' THEN SELECT COUNT(*) FROM BRequestType;
	ELSEIF p_Action = 'EXISTS' THEN SELECT EXISTS(SELECT 1 FROM BRequestType WHERE ReqCode = p_Arg1);
	ELSEIF p_Action = 'PAGE' THEN SELECT * FROM BRequestType ORDER BY ReqCode LIMIT v_Off, v_N2;
	ELSEIF p_Action IN ('ONE', 'ONE_BY_ID', 'ALL') THEN
		SELECT * FROM BRequestType WHERE p_Action = 'ALL' OR (p_Action = 'ONE' AND ReqCode = p_Arg1)
			OR (p_Action = 'ONE_BY_ID' AND RowID = v_N1) ORDER BY ReqCode;
	ELSEIF p_Action = 'DELETE' THEN
		DELETE i FROM BReqOptionItem i JOIN BReqOption o ON o.OptionID = i.OptionID WHERE o.TypeCode = p_Arg1;
		DELETE FROM BReqOption WHERE TypeCode = p_Arg1;
		DELETE FROM BRequestType WHERE ReqCode = p_Arg1;
		SELECT ROW_COUNT() > 0;
	ELSE SIGNAL SQLSTATE '45000' SET MESSAGE_TEXT = 'BRequestTypeSelDel_sp: unknown action';
	END IF;
END //

CREATE OR REPLACE PROCEDURE BRequestTypeNewEdt_sp(p_Lang VARCHAR(10), p_Action VARCHAR(10), p_ReqCode VARCHAR(20),
	p_ReqCDesc VARCHAR(40), p_ReqEDesc VARCHAR(80), p_ReqUrl VARCHAR(80), p_Note VARCHAR(50),
	p_LastEditBy VARCHAR(20), p_LastEditDt DATETIME, p_RowID INT, p_Enabled INT)
BEGIN
	IF p_Action = 'NEW' THEN
		INSERT INTO BRequestType (ReqCode, ReqCDesc, ReqEDesc, ReqUrl, Note, LastEditBy, LastEditDt, Enabled)
		VALUES (p_ReqCode, p_ReqCDesc, p_ReqEDesc, p_ReqUrl, p_Note, p_LastEditBy, COALESCE(p_LastEditDt, NOW()), COALESCE(p_Enabled, 1));
	ELSE
		UPDATE BRequestType SET ReqCDesc = p_ReqCDesc, ReqEDesc = p_ReqEDesc, ReqUrl = p_ReqUrl, Note = p_Note,
			LastEditBy = p_LastEditBy, LastEditDt = COALESCE(p_LastEditDt, NOW()), Enabled = COALESCE(p_Enabled, Enabled)
		WHERE ReqCode = p_ReqCode;
	END IF;
END //

-- Deleting an option removes its items. GET_ID gives 0 when there is no such option.
CREATE OR REPLACE PROCEDURE BReqOptionSelDel_sp(p_Lang VARCHAR(10), p_Action VARCHAR(30), p_Arg1 VARCHAR(4000), p_Arg2 VARCHAR(4000))
BEGIN
	DECLARE v_N1 INT DEFAULT IF(p_Arg1 REGEXP '^-?[0-9]+$', p_Arg1, NULL);
	DECLARE v_N2 INT DEFAULT IF(p_Arg2 REGEXP '^-?[0-9]+$', p_Arg2, NULL);
	DECLARE v_Off INT DEFAULT (GREATEST(COALESCE(v_N1, 1), 1) - 1) * v_N2;
	IF p_Action = 'COUNT' THEN SELECT COUNT(*) FROM BReqOption;
	ELSEIF p_Action = 'EXISTS' THEN SELECT EXISTS(SELECT 1 FROM BReqOption WHERE TypeCode = p_Arg1 AND OptionCode = p_Arg2);
	ELSEIF p_Action = 'GET_ID' THEN
		SELECT COALESCE((SELECT OptionID FROM BReqOption WHERE TypeCode = p_Arg1 AND OptionCode = p_Arg2), 0);
	ELSEIF p_Action = 'PAGE' THEN
		SELECT o.*, t.ReqCDesc AS ReqDesc FROM BReqOption o LEFT JOIN BRequestType t ON t.ReqCode = o.TypeCode
		ORDER BY o.TypeCode, o.OptionCode LIMIT v_Off, v_N2;
	ELSEIF p_Action IN ('ONE', 'ONE_BY_ID', 'ALL', 'DETAIL') THEN
		SELECT o.*, t.ReqCDesc AS ReqDesc FROM BReqOption o LEFT JOIN BRequestType t ON t.ReqCode = o.TypeCode
		WHERE p_Action = 'ALL' OR (p_Action = 'DETAIL' AND o.TypeCode = p_Arg1)
			OR (p_Action = 'ONE' AND o.TypeCode = p_Arg1 AND o.OptionCode = p_Arg2)
			OR (p_Action = 'ONE_BY_ID' AND o.OptionID = v_N1) ORDER BY o.TypeCode, o.OptionCode;
	ELSEIF p_Action = 'DELETE' THEN
		DELETE i FROM BReqOptionItem i JOIN BReqOption o ON o.OptionID = i.OptionID
		WHERE o.TypeCode = p_Arg1 AND o.OptionCode = p_Arg2;
		DELETE FROM BReqOption WHERE TypeCode = p_Arg1 AND OptionCode = p_Arg2;
		SELECT ROW_COUNT() > 0;
	ELSEIF p_Action = 'DELETE_DETAIL' THEN
		DELETE i FROM BReqOptionItem i JOIN BReqOption o ON o.OptionID = i.OptionID WHERE o.TypeCode = p_Arg1;
		DELETE FROM BReqOption WHERE TypeCode = p_Arg1;
		SELECT 1;
	ELSE SIGNAL SQLSTATE '45000' SET MESSAGE_TEXT = 'BReqOptionSelDel_sp: unknown action';
	END IF;
END //

-- The option saved last on this connection is remembered for its new items, which arrive
-- with OptionID 0 when the option itself is new.
CREATE OR REPLACE PROCEDURE BReqOptionNewEdt_sp(p_Lang VARCHAR(10), p_Action VARCHAR(10), p_OptionID INT,
	p_TypeCode VARCHAR(20), p_OptionCode VARCHAR(50), p_OptionCDesc VARCHAR(100), p_OptionEDesc VARCHAR(100),
	p_Note VARCHAR(500), p_LastEditDt DATETIME, p_LastEditBy VARCHAR(20))
BEGIN
	IF p_Action = 'NEW' THEN
		INSERT INTO BReqOption (TypeCode, OptionCode, OptionCDesc, OptionEDesc, Note, LastEditDt, LastEditBy)
		VALUES (p_TypeCode, p_OptionCode, p_OptionCDesc, p_OptionEDesc, p_Note, COALESCE(p_LastEditDt, NOW()), p_LastEditBy);
	ELSE
		UPDATE BReqOption SET OptionCDesc = p_OptionCDesc, OptionEDesc = p_OptionEDesc, Note = p_Note,
			LastEditDt = COALESCE(p_LastEditDt, NOW()), LastEditBy = p_LastEditBy
		WHERE TypeCode = p_TypeCode AND OptionCode = p_OptionCode;
	END IF;
	SET @BReqOption_LastID = (SELECT OptionID FROM BReqOption WHERE TypeCode = p_TypeCode AND OptionCode = p_OptionCode);
END //

CREATE OR REPLACE PROCEDURE BReqOptionItemSelDel_sp(p_Lang VARCHAR(10), p_Action VARCHAR(30), p_Arg1 VARCHAR(4000), p_Arg2 VARCHAR(4000))
BEGIN
	DECLARE v_N1 INT DEFAULT IF(p_Arg1 REGEXP '^-?[0-9]+$', p_Arg1, NULL);
	IF p_Action = 'COUNT' THEN SELECT COUNT(*) FROM BReqOptionItem;
	ELSEIF p_Action = 'EXISTS' THEN SELECT EXISTS(SELECT 1 FROM BReqOptionItem WHERE OptionID = v_N1 AND ItemCode = p_Arg2);
	ELSEIF p_Action = 'EXISTS2' THEN SELECT EXISTS(SELECT 1 FROM BReqOptionItem WHERE RowID = v_N1);
	ELSEIF p_Action IN ('ONE', 'ONE_BY_ID', 'DETAIL_BY_ID', 'DETAIL_BY_TYPECODE', 'DETAIL') THEN
		SELECT * FROM BReqOptionItem_vw
		WHERE (p_Action = 'ONE' AND OptionID = v_N1 AND ItemCode = p_Arg2)
			OR (p_Action = 'ONE_BY_ID' AND RowID = v_N1) OR (p_Action = 'DETAIL_BY_ID' AND OptionID = v_N1)
			OR (p_Action = 'DETAIL_BY_TYPECODE' AND TypeCode = p_Arg1)
			OR (p_Action = 'DETAIL' AND TypeCode = p_Arg1 AND OptionCode = p_Arg2)
		ORDER BY TypeCode, OptionCode, OrderBy, ItemCode;
	ELSEIF p_Action = 'DELETE' THEN
		DELETE FROM BReqOptionItem WHERE OptionID = v_N1 AND ItemCode = p_Arg2;
		SELECT ROW_COUNT() > 0;
	ELSEIF p_Action = 'DELETE_DETAIL' THEN DELETE FROM BReqOptionItem WHERE OptionID = v_N1; SELECT 1;
	ELSE SIGNAL SQLSTATE '45000' SET MESSAGE_TEXT = 'BReqOptionItemSelDel_sp: unknown action';
	END IF;
END //

-- OrderBy arrives as text ('' when unset); other than a whole number it is stored as NULL.
CREATE OR REPLACE PROCEDURE BReqOptionItemNewEdt_sp(p_Lang VARCHAR(10), p_Action VARCHAR(10), p_OptionID INT,
	p_ItemCode VARCHAR(50), p_ItemCDesc VARCHAR(200), p_ItemEDesc VARCHAR(200), p_Note VARCHAR(500),
	p_OrderBy VARCHAR(20), p_LastEditBy VARCHAR(20), p_LastEditDt DATETIME, p_RowID INT)
BEGIN
	DECLARE v_OptionID INT DEFAULT IF(COALESCE(p_OptionID, 0) = 0, @BReqOption_LastID, p_OptionID);
	DECLARE v_OrderBy INT DEFAULT IF(TRIM(p_OrderBy) REGEXP '^-?[0-9]+$', TRIM(p_OrderBy), NULL);
	IF p_Action = 'NEW' THEN
		INSERT INTO BReqOptionItem (OptionID, ItemCode, ItemCDesc, ItemEDesc, Note, OrderBy, LastEditBy, LastEditDt)
		VALUES (v_OptionID, p_ItemCode, p_ItemCDesc, p_ItemEDesc, p_Note, v_OrderBy, p_LastEditBy, COALESCE(p_LastEditDt, NOW()));
	ELSE
		UPDATE BReqOptionItem SET ItemCDesc = p_ItemCDesc, ItemEDesc = p_ItemEDesc, Note = p_Note, OrderBy = v_OrderBy,
			LastEditBy = p_LastEditBy, LastEditDt = COALESCE(p_LastEditDt, NOW())
		WHERE OptionID = v_OptionID AND ItemCode = p_ItemCode;
	END IF;
END //

CREATE OR REPLACE PROCEDURE DeviceTypeSelDel_sp(p_Lang VARCHAR(10), p_Action VARCHAR(30), p_Arg1 VARCHAR(4000), p_Arg2 VARCHAR(4000))
BEGIN
	DECLARE v_N1 INT DEFAULT IF(p_Arg1 REGEXP '^-?[0-9]+$', p_Arg1, NULL);
	DECLARE v_N2 INT DEFAULT IF(p_Arg2 REGEXP '^-?[0-9]+$', p_Arg2, NULL);
	DECLARE v_Off INT DEFAULT (GREATEST(COALESCE(v_N1, 1), 1) - 1) * v_N2;
	IF p_Action = 'COUNT' THEN SELECT COUNT(*) FROM DeviceType;
	ELSEIF p_Action = 'EXISTS' THEN SELECT EXISTS(SELECT 1 FROM DeviceType WHERE DeviceTypeID = v_N1);
	ELSEIF p_Action = 'PAGE' THEN SELECT * FROM DeviceType ORDER BY DeviceTypeID LIMIT v_Off, v_N2;
	ELSEIF p_Action IN ('ONE', 'ALL', 'ALL2') THEN
		SELECT * FROM DeviceType WHERE p_Action <> 'ONE' OR DeviceTypeID = v_N1 ORDER BY DeviceTypeID;
	ELSEIF p_Action = 'DELETE' THEN DELETE FROM DeviceType WHERE DeviceTypeID = v_N1; SELECT ROW_COUNT() > 0;
	ELSE SIGNAL SQLSTATE '45000' SET MESSAGE_TEXT = 'DeviceTypeSelDel_sp: unknown action';
	END IF;
END //

-- The key is given by the caller; on EDIT a non-zero NewCode replaces it.
CREATE OR REPLACE PROCEDURE DeviceTypeNewEdt_sp(p_Lang VARCHAR(10), p_Action VARCHAR(10), p_DeviceTypeID INT,
	p_DeviceTypeCName VARCHAR(100), p_DeviceTypeEName VARCHAR(100), p_DeviceCode VARCHAR(20), p_CreateUser VARCHAR(50),
	p_CreateDate DATETIME, p_Enabled INT, p_IsGaugeM INT, p_IsListM INT, p_IsControlM INT, p_NewCode INT)
BEGIN
	IF p_Action = 'NEW' THEN
		INSERT INTO DeviceType (DeviceTypeID, DeviceTypeCName, DeviceTypeEName, DeviceCode, CreateUser, CreateDate,
			Enabled, IsGaugeM, IsListM, IsControlM)
		VALUES (p_DeviceTypeID, p_DeviceTypeCName, p_DeviceTypeEName, p_DeviceCode, p_CreateUser, COALESCE(p_CreateDate, NOW()),
			COALESCE(p_Enabled, 0), IF(p_IsGaugeM = 1, 'true', 'false'), IF(p_IsListM = 1, 'true', 'false'),
			IF(p_IsControlM = 1, 'true', 'false'));
	ELSE
		UPDATE DeviceType SET DeviceTypeID = COALESCE(NULLIF(p_NewCode, 0), p_DeviceTypeID),
			DeviceTypeCName = p_DeviceTypeCName, DeviceTypeEName = p_DeviceTypeEName, DeviceCode = p_DeviceCode,
			CreateUser = p_CreateUser, CreateDate = COALESCE(p_CreateDate, CreateDate), Enabled = COALESCE(p_Enabled, 0),
			IsGaugeM = IF(p_IsGaugeM = 1, 'true', 'false'), IsListM = IF(p_IsListM = 1, 'true', 'false'),
			IsControlM = IF(p_IsControlM = 1, 'true', 'false')
		WHERE DeviceTypeID = p_DeviceTypeID;
	END IF;
END //

CREATE OR REPLACE PROCEDURE NoticeSelDel_sp(p_Lang VARCHAR(10), p_Action VARCHAR(30), p_Arg1 VARCHAR(4000), p_Arg2 VARCHAR(4000))
BEGIN
	DECLARE v_N1 INT DEFAULT IF(p_Arg1 REGEXP '^-?[0-9]+$', p_Arg1, NULL);
	DECLARE v_N2 INT DEFAULT IF(p_Arg2 REGEXP '^-?[0-9]+$', p_Arg2, NULL);
	DECLARE v_Off INT DEFAULT (GREATEST(COALESCE(v_N1, 1), 1) - 1) * v_N2;
	IF p_Action = 'COUNT' THEN SELECT COUNT(*) FROM Notice;
	ELSEIF p_Action = 'EXISTS' THEN SELECT EXISTS(SELECT 1 FROM Notice WHERE RowGuid = p_Arg1);
	ELSEIF p_Action = 'PAGE' THEN SELECT * FROM Notice ORDER BY CreaDate DESC, RowGuid LIMIT v_Off, v_N2;
	ELSEIF p_Action IN ('ONE', 'ALL') THEN
		SELECT * FROM Notice WHERE p_Action = 'ALL' OR RowGuid = p_Arg1 ORDER BY CreaDate DESC, RowGuid;
	ELSEIF p_Action = 'DELETE' THEN DELETE FROM Notice WHERE RowGuid = p_Arg1; SELECT ROW_COUNT() > 0;
	ELSE SIGNAL SQLSTATE '45000' SET MESSAGE_TEXT = 'NoticeSelDel_sp: unknown action';
	END IF;
END //

-- A new notice with no RowGuid gets one; on EDIT a non-empty NewCode replaces the key.
CREATE OR REPLACE PROCEDURE NoticeNewEdt_sp(p_Lang VARCHAR(10), p_Action VARCHAR(10), p_RowGuid VARCHAR(50),
	p_Title VARCHAR(200), p_Content TEXT, p_AttachmentPath VARCHAR(500), p_ValidDays INT, p_StatusID INT,
	p_CreaEmp VARCHAR(20), p_CreaDate DATETIME, p_NewCode VARCHAR(50))
BEGIN
	IF p_Action = 'NEW' THEN
		INSERT INTO Notice (RowGuid, Title, Content, AttachmentPath, ValidDays, StatusID, CreaEmp, CreaDate)
		VALUES (COALESCE(NULLIF(p_RowGuid, ''), UUID()), p_Title, p_Content, p_AttachmentPath, p_ValidDays,
			COALESCE(p_StatusID, 0), p_CreaEmp, COALESCE(p_CreaDate, NOW()));
	ELSE
		UPDATE Notice SET RowGuid = COALESCE(NULLIF(p_NewCode, ''), p_RowGuid), Title = p_Title, Content = p_Content,
			AttachmentPath = p_AttachmentPath, ValidDays = p_ValidDays, StatusID = COALESCE(p_StatusID, 0),
			CreaEmp = p_CreaEmp, CreaDate = COALESCE(p_CreaDate, CreaDate)
		WHERE RowGuid = p_RowGuid;
	END IF;
END //

CREATE OR REPLACE PROCEDURE AttachmentSelDel_sp(p_Lang VARCHAR(10), p_Action VARCHAR(30), p_Arg1 VARCHAR(4000), p_Arg2 VARCHAR(4000))
BEGIN
	DECLARE v_N1 INT DEFAULT IF(p_Arg1 REGEXP '^-?[0-9]+$', p_Arg1, NULL);
	DECLARE v_N2 INT DEFAULT IF(p_Arg2 REGEXP '^-?[0-9]+$', p_Arg2, NULL);
	DECLARE v_Off INT DEFAULT (GREATEST(COALESCE(v_N1, 1), 1) - 1) * v_N2;
	IF p_Action = 'COUNT' THEN SELECT COUNT(*) FROM Attachment;
	ELSEIF p_Action = 'EXISTS' THEN SELECT EXISTS(SELECT 1 FROM Attachment WHERE UniqueFileName = p_Arg1);
	ELSEIF p_Action = 'PAGE' THEN SELECT * FROM Attachment ORDER BY RecordID LIMIT v_Off, v_N2;
	ELSEIF p_Action IN ('ONE', 'DETAIL', 'DETAIL_TYPE', 'ALL') THEN
		SELECT * FROM Attachment WHERE p_Action = 'ALL' OR (p_Action = 'ONE' AND UniqueFileName = p_Arg1)
			OR (p_Action = 'DETAIL' AND ReqNO = p_Arg1) OR (p_Action = 'DETAIL_TYPE' AND ReqNO = p_Arg1 AND Type = p_Arg2)
			ORDER BY RecordID;
	ELSEIF p_Action = 'DELETE' THEN DELETE FROM Attachment WHERE UniqueFileName = p_Arg1; SELECT ROW_COUNT() > 0;
	ELSE SIGNAL SQLSTATE '45000' SET MESSAGE_TEXT = 'AttachmentSelDel_sp: unknown action';
	END IF;
END //

CREATE OR REPLACE PROCEDURE AttachmentNewEdt_sp(p_Lang VARCHAR(10), p_Action VARCHAR(10), p_ReqNO VARCHAR(50),
	p_OriginalFileName VARCHAR(255), p_UniqueFileName VARCHAR(255), p_Type VARCHAR(20), p_Valid INT,
	p_CreaBy VARCHAR(20), p_CreaDt DATETIME, p_RecordID INT)
BEGIN
	IF p_Action = 'NEW' THEN
		INSERT INTO Attachment (ReqNO, OriginalFileName, UniqueFileName, Type, Valid, CreaBy, CreaDt)
		VALUES (p_ReqNO, p_OriginalFileName, p_UniqueFileName, p_Type, COALESCE(p_Valid, 0), p_CreaBy, COALESCE(p_CreaDt, NOW()));
	ELSE
		UPDATE Attachment SET ReqNO = p_ReqNO, OriginalFileName = p_OriginalFileName, Type = p_Type,
			Valid = COALESCE(p_Valid, 0), CreaBy = p_CreaBy, CreaDt = COALESCE(p_CreaDt, CreaDt)
		WHERE UniqueFileName = p_UniqueFileName;
	END IF;
END //

-- ONE: (DeptCode, LevelCode), or a RowID when only one argument came. ONE2: every row of
-- that department and level. DELETE2: by RowID.
CREATE OR REPLACE PROCEDURE usp_BSpecialManagementSelDel(p_Lang VARCHAR(10), p_Action VARCHAR(30), p_Arg1 VARCHAR(4000), p_Arg2 VARCHAR(4000))
BEGIN
	DECLARE v_N1 INT DEFAULT IF(p_Arg1 REGEXP '^-?[0-9]+$', p_Arg1, NULL);
	DECLARE v_N2 INT DEFAULT IF(p_Arg2 REGEXP '^-?[0-9]+$', p_Arg2, NULL);
	DECLARE v_Off INT DEFAULT (GREATEST(COALESCE(v_N1, 1), 1) - 1) * v_N2;
	IF p_Action = 'COUNT' THEN SELECT COUNT(*) FROM BSpecialManagement;
	ELSEIF p_Action = 'EXISTS' THEN SELECT EXISTS(SELECT 1 FROM BSpecialManagement WHERE DeptCode = p_Arg1 AND LevelCode = p_Arg2);
	ELSEIF p_Action = 'PAGE' THEN SELECT * FROM BSpecialManagement ORDER BY RowID LIMIT v_Off, v_N2;
	ELSEIF p_Action = 'ONE' AND p_Arg2 IS NULL THEN SELECT * FROM BSpecialManagement WHERE RowID = v_N1;
	ELSEIF p_Action = 'ONE' THEN
		SELECT * FROM BSpecialManagement WHERE DeptCode = p_Arg1 AND LevelCode = p_Arg2 ORDER BY RowID LIMIT 1;
	ELSEIF p_Action IN ('ONE2', 'ALL') THEN
		SELECT * FROM BSpecialManagement WHERE p_Action = 'ALL' OR (DeptCode = p_Arg1 AND LevelCode = p_Arg2)
			ORDER BY RowID;
	ELSEIF p_Action = 'DELETE' THEN
		DELETE FROM BSpecialManagement WHERE DeptCode = p_Arg1 AND LevelCode = p_Arg2; SELECT ROW_COUNT() > 0;
	ELSEIF p_Action = 'DELETE2' THEN DELETE FROM BSpecialManagement WHERE RowID = v_N1; SELECT ROW_COUNT() > 0;
	ELSE SIGNAL SQLSTATE '45000' SET MESSAGE_TEXT = 'usp_BSpecialManagementSelDel: unknown action';
	END IF;
END //

-- EDIT finds the row by RowID; a non-empty NewCode replaces DeptCode.
CREATE OR REPLACE PROCEDURE usp_BSpecialManagementNewEdt(p_Lang VARCHAR(10), p_Action VARCHAR(10), p_RowID INT,
	p_DeptCode VARCHAR(20), p_SpecialEmpNO VARCHAR(20), p_SpecialEmpName VARCHAR(100), p_LevelName VARCHAR(100),
	p_LevelCode VARCHAR(50), p_CreateBy VARCHAR(20), p_CreateDt DATETIME, p_NewCode VARCHAR(20))
BEGIN
	IF p_Action = 'NEW' THEN
		INSERT INTO BSpecialManagement (DeptCode, SpecialEmpNO, SpecialEmpName, LevelName, LevelCode, CreateBy, CreateDt)
		VALUES (p_DeptCode, p_SpecialEmpNO, p_SpecialEmpName, p_LevelName, p_LevelCode, p_CreateBy, COALESCE(p_CreateDt, NOW()));
	ELSE
		UPDATE BSpecialManagement SET DeptCode = COALESCE(NULLIF(p_NewCode, ''), p_DeptCode), SpecialEmpNO = p_SpecialEmpNO,
			SpecialEmpName = p_SpecialEmpName, LevelName = p_LevelName, LevelCode = p_LevelCode, CreateBy = p_CreateBy,
			CreateDt = COALESCE(p_CreateDt, CreateDt)
		WHERE RowID = p_RowID;
	END IF;
END //

CREATE OR REPLACE PROCEDURE SMSControlListSelDel_sp(p_Lang VARCHAR(10), p_Action VARCHAR(30), p_Arg1 VARCHAR(4000), p_Arg2 VARCHAR(4000))
BEGIN
	DECLARE v_N1 INT DEFAULT IF(p_Arg1 REGEXP '^-?[0-9]+$', p_Arg1, NULL);
	DECLARE v_N2 INT DEFAULT IF(p_Arg2 REGEXP '^-?[0-9]+$', p_Arg2, NULL);
	DECLARE v_Off INT DEFAULT (GREATEST(COALESCE(v_N1, 1), 1) - 1) * v_N2;
	IF p_Action = 'COUNT' THEN SELECT COUNT(*) FROM SMSControlList;
	ELSEIF p_Action = 'EXISTS' THEN SELECT EXISTS(SELECT 1 FROM SMSControlList WHERE SeqNO = v_N1);
	ELSEIF p_Action = 'PAGE' THEN SELECT * FROM SMSControlList ORDER BY SeqNO LIMIT v_Off, v_N2;
	ELSEIF p_Action IN ('ONE', 'ONE2', 'ALL') THEN
		SELECT * FROM SMSControlList WHERE p_Action = 'ALL' OR (p_Action = 'ONE' AND SeqNO = v_N1)
			OR (p_Action = 'ONE2' AND ValidCode = p_Arg1) ORDER BY SeqNO;
	ELSEIF p_Action = 'DELETE' THEN DELETE FROM SMSControlList WHERE SeqNO = v_N1; SELECT ROW_COUNT() > 0;
	ELSE SIGNAL SQLSTATE '45000' SET MESSAGE_TEXT = 'SMSControlListSelDel_sp: unknown action';
	END IF;
END //

-- SeqNO is assigned on NEW; on EDIT a non-zero NewCode replaces it.
CREATE OR REPLACE PROCEDURE SMSControlListNewEdt_sp(p_Lang VARCHAR(10), p_Action VARCHAR(10), p_SeqNO INT,
	p_SMSTxt VARCHAR(1000), p_ValidCode VARCHAR(50), p_PhoneNum VARCHAR(50), p_CreateDate DATETIME, p_NewCode INT)
BEGIN
	IF p_Action = 'NEW' THEN
		INSERT INTO SMSControlList (SMSTxt, ValidCode, PhoneNum, CreateDate)
		VALUES (p_SMSTxt, p_ValidCode, p_PhoneNum, COALESCE(p_CreateDate, NOW()));
	ELSE
		UPDATE SMSControlList SET SeqNO = COALESCE(NULLIF(p_NewCode, 0), p_SeqNO), SMSTxt = p_SMSTxt,
			ValidCode = p_ValidCode, PhoneNum = p_PhoneNum, CreateDate = COALESCE(p_CreateDate, CreateDate)
		WHERE SeqNO = p_SeqNO;
	END IF;
END //

DELIMITER ;

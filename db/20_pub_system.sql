-- Pub*/System* tables and procedures, the named counter and the organisation data
-- (Bemployee_VW, Department), in MariaDB's dialect. Loaded after 10_master_data.sql.
-- Calls arrive as CALL Name(args, NULL...): every SelDel procedure takes its data
-- arguments as text and converts inside; PAGE is (pageIndex from 1, pageSize).
-- Booleans are TINYINT 0/1; reader actions return every column the entity reads.

-- ============================================================ tables
DROP TABLE IF EXISTS PubSeqNo, PubAttachment, PubBU, PubBUDepartment, PubConfigValue,
	PubExceptionLog, PubMenu, PubMenuAction, PubPermission, PubRole, PubRoleUser,
	PubUserType, SystemDifference, SystemMenu, Bemployee_VW, Department;

CREATE TABLE PubSeqNo (SeqName VARCHAR(50) PRIMARY KEY, SeqNo INT NOT NULL);

CREATE TABLE PubAttachment (
	RowID INT AUTO_INCREMENT PRIMARY KEY, RefNo VARCHAR(50), ServerPath VARCHAR(500),
	OriginalFileName VARCHAR(255), UniqueFileName VARCHAR(255), FileLength DECIMAL(18,0),
	FileType VARCHAR(100), CreateBy VARCHAR(50), CreateTime DATETIME,
	KEY (RefNo), KEY (UniqueFileName));

CREATE TABLE PubBU (
	BUID VARCHAR(20) PRIMARY KEY, BUCode VARCHAR(20), BUName VARCHAR(100),
	BUDptNo VARCHAR(20), IsOK TINYINT NOT NULL DEFAULT 1);

CREATE TABLE PubBUDepartment (
	BUID VARCHAR(20) NOT NULL, DEPTNO VARCHAR(20) NOT NULL, CreaDate DATETIME,
	CreaEmp VARCHAR(20), PRIMARY KEY (BUID, DEPTNO), KEY (DEPTNO));

CREATE TABLE PubConfigValue (
	RowGuid CHAR(36) PRIMARY KEY, ConfigCode VARCHAR(50) NOT NULL, SeqNo INT,
	Type VARCHAR(20), ConfigValue VARCHAR(1000), ConfigText VARCHAR(1000),
	ConfigDesc VARCHAR(500), KEY (ConfigCode));

CREATE TABLE PubExceptionLog (
	SeqNO INT AUTO_INCREMENT PRIMARY KEY, Class VARCHAR(200), Exception LONGTEXT,
	Type VARCHAR(50), CreateUser VARCHAR(50), CreateTime DATETIME);

CREATE TABLE PubMenu (
	FunctionCode VARCHAR(50) PRIMARY KEY, AppCode VARCHAR(50), Caption VARCHAR(100),
	CaptionTW VARCHAR(100), Superior VARCHAR(50), HasSubitem TINYINT, NodeLevel INT,
	OrderNo INT, Visible TINYINT, Enabled TINYINT, TargetUrl VARCHAR(500), NewWindow TINYINT,
	RequirePermission TINYINT, Note VARCHAR(500), LUpBy VARCHAR(50), LUpDt DATETIME,
	RowGuid CHAR(36));

CREATE TABLE PubMenuAction (
	FunctionCode VARCHAR(50) NOT NULL, ActionCode VARCHAR(50) NOT NULL, OrderNo INT,
	ActionCName VARCHAR(100), ActionEName VARCHAR(100), Note VARCHAR(500),
	LUpBy VARCHAR(50), LUpDt DATETIME, RowGuid CHAR(36), PRIMARY KEY (FunctionCode, ActionCode));

-- UserID holds a user code (PermissionType USER) or a RoleID (PermissionType ROLE).
CREATE TABLE PubPermission (
	RowID CHAR(36) PRIMARY KEY, PermissionType VARCHAR(10), UserID VARCHAR(50),
	FunctionCode VARCHAR(50), ActionCode VARCHAR(50), Authorized TINYINT,
	LUpBy VARCHAR(50), LUpDt DATETIME, KEY (UserID, FunctionCode));

CREATE TABLE PubRole (
	RoleID CHAR(36) PRIMARY KEY, Name VARCHAR(100), Note VARCHAR(500),
	AllowDelete TINYINT, LUpBy VARCHAR(50), LUpDt DATETIME, KEY (Name));

CREATE TABLE PubRoleUser (
	RoleID CHAR(36) NOT NULL, UserID VARCHAR(50) NOT NULL, LUpBy VARCHAR(50),
	LUpDt DATETIME, RowGuid CHAR(36), PRIMARY KEY (RoleID, UserID), KEY (UserID));

-- UserType is text ('1', '2'); the inline SQL compares it with numbers.
CREATE TABLE PubUserType (
	RowID BIGINT AUTO_INCREMENT PRIMARY KEY, UserID VARCHAR(50), UserType VARCHAR(10),
	SysID VARCHAR(50), KEY (UserID));

-- SeqNo is given by the caller (CSystemDifferenceEntity requires it on NEW).
CREATE TABLE SystemDifference (
	SeqNo INT PRIMARY KEY, Type VARCHAR(50), Text VARCHAR(1000), KeyWords VARCHAR(200),
	SystemName VARCHAR(100));

CREATE TABLE SystemMenu (
	SeqNO INT AUTO_INCREMENT PRIMARY KEY, FatherMenu VARCHAR(50), CaptionCHS VARCHAR(100),
	CaptionEN VARCHAR(100), CaptionCode VARCHAR(50), NodeLevel INT, OrderNo INT,
	Visible TINYINT, NewWindow TINYINT, HaveChildMenu TINYINT, TargetUrl VARCHAR(500),
	ImageUrl VARCHAR(500), DetailUrl VARCHAR(500));

-- Organisation data: employees (a plain table under the view's name) and departments.
-- UserID is the numeric id Org.CEmployee.GetUserID returns for an EmpNO.
CREATE TABLE Bemployee_VW (
	EmpNO VARCHAR(20) PRIMARY KEY, EmpName VARCHAR(50), EmpEName VARCHAR(50),
	DeptID VARCHAR(20), status VARCHAR(10) NOT NULL DEFAULT 'true',
	UserID INT NOT NULL AUTO_INCREMENT UNIQUE, KEY (DeptID));

CREATE TABLE Department (
	DeptCode VARCHAR(20) PRIMARY KEY, CnName VARCHAR(100), EnName VARCHAR(100));

DELIMITER //

-- ============================================================ named counter
DROP PROCEDURE IF EXISTS GetSeqNo_sp //
CREATE PROCEDURE GetSeqNo_sp(pSeqName VARCHAR(50))
BEGIN
	-- LAST_INSERT_ID(expr) keeps the new number for this session only.
	INSERT INTO PubSeqNo (SeqName, SeqNo) VALUES (pSeqName, LAST_INSERT_ID(1))
		ON DUPLICATE KEY UPDATE SeqNo = LAST_INSERT_ID(SeqNo + 1);
	SELECT LAST_INSERT_ID() AS SeqNo;
END //

-- ============================================================ PubAttachment
DROP PROCEDURE IF EXISTS PubAttachmentSelDel_sp //
CREATE PROCEDURE PubAttachmentSelDel_sp(pLanguage VARCHAR(10), pAction VARCHAR(30),
	p3 VARCHAR(255), p4 VARCHAR(255))
BEGIN
	DECLARE vOff, vSize INT DEFAULT 0;
	IF pAction = 'EXISTS_ID' THEN SELECT EXISTS(SELECT 1 FROM PubAttachment WHERE RowID = p3);
	ELSEIF pAction = 'EXISTS' THEN SELECT EXISTS(SELECT 1 FROM PubAttachment WHERE UniqueFileName = p3);
	ELSEIF pAction = 'EXISTS_REFNO' THEN SELECT EXISTS(SELECT 1 FROM PubAttachment WHERE RefNo = p3);
	ELSEIF pAction = 'ONE_ID' THEN SELECT * FROM PubAttachment WHERE RowID = p3;
	ELSEIF pAction = 'ONE' THEN SELECT * FROM PubAttachment WHERE UniqueFileName = p3;
	ELSEIF pAction = 'LOAD_BY_REFNO' THEN SELECT * FROM PubAttachment WHERE RefNo = p3 ORDER BY RowID;
	ELSEIF pAction = 'ALL' THEN SELECT * FROM PubAttachment ORDER BY RowID;
	ELSEIF pAction = 'PAGE' THEN
		SET vSize = p4, vOff = GREATEST(p3 - 1, 0) * p4;
		SELECT * FROM PubAttachment ORDER BY RowID LIMIT vOff, vSize;
	ELSEIF pAction = 'DELETE' THEN
		DELETE FROM PubAttachment WHERE RowID = p3;
		SELECT ROW_COUNT() > 0;
	END IF;
END //

DROP PROCEDURE IF EXISTS PubAttachmentNewEdt_sp //
CREATE PROCEDURE PubAttachmentNewEdt_sp(pLanguage VARCHAR(10), pAction VARCHAR(10),
	pRefNo VARCHAR(50), pServerPath VARCHAR(500), pOriginalFileName VARCHAR(255),
	pUniqueFileName VARCHAR(255), pFileLength DECIMAL(18,0), pFileType VARCHAR(100),
	pCreateBy VARCHAR(50), pCreateTime DATETIME, pRowID INT)
BEGIN
	IF pAction = 'NEW' THEN
		INSERT INTO PubAttachment (RefNo, ServerPath, OriginalFileName, UniqueFileName,
			FileLength, FileType, CreateBy, CreateTime)
		VALUES (pRefNo, pServerPath, pOriginalFileName, pUniqueFileName, pFileLength,
			pFileType, pCreateBy, IFNULL(pCreateTime, NOW()));
	ELSE
		UPDATE PubAttachment SET RefNo = pRefNo, ServerPath = pServerPath,
			OriginalFileName = pOriginalFileName, UniqueFileName = pUniqueFileName,
			FileLength = pFileLength, FileType = pFileType, CreateBy = pCreateBy,
			CreateTime = IFNULL(pCreateTime, CreateTime)
		WHERE RowID = pRowID;
	END IF;
END //

-- ============================================================ PubBU, PubBUDepartment
DROP PROCEDURE IF EXISTS PubBUSelDel_sp //
CREATE PROCEDURE PubBUSelDel_sp(pLanguage VARCHAR(10), pAction VARCHAR(30),
	p3 VARCHAR(50), p4 VARCHAR(50))
BEGIN
	DECLARE vOff, vSize INT DEFAULT 0;
	IF pAction = 'EXISTS_1' THEN SELECT EXISTS(SELECT 1 FROM PubBU WHERE BUID = p3);
	ELSEIF pAction = 'ONE_1' THEN SELECT * FROM PubBU WHERE BUID = p3;
	ELSEIF pAction = 'ALL' THEN SELECT * FROM PubBU ORDER BY BUID;
	ELSEIF pAction = 'PAGE' THEN
		SET vSize = p4, vOff = GREATEST(p3 - 1, 0) * p4;
		SELECT * FROM PubBU ORDER BY BUID LIMIT vOff, vSize;
	ELSEIF pAction = 'DELETE' THEN
		-- p4 is the caller's LUpBy (CPubBU.Delete) or NULL (CPubBU.Save).
		DELETE FROM PubBU WHERE BUID = p3;
		SELECT ROW_COUNT() > 0;
	END IF;
END //

DROP PROCEDURE IF EXISTS PubBUNewEdt_sp //
CREATE PROCEDURE PubBUNewEdt_sp(pLanguage VARCHAR(10), pAction VARCHAR(10),
	pBUID VARCHAR(20), pBUCode VARCHAR(20), pBUName VARCHAR(100), pBUDptNo VARCHAR(20),
	pIsOK TINYINT, pNewCode VARCHAR(20))
BEGIN
	IF pAction = 'NEW' THEN
		INSERT INTO PubBU (BUID, BUCode, BUName, BUDptNo, IsOK)
		VALUES (IFNULL(NULLIF(pBUID, ''), pNewCode), pBUCode, pBUName, pBUDptNo, IFNULL(pIsOK, 0));
	ELSE
		-- NewCode carries a new key; it equals BUID after a load.
		UPDATE PubBU SET BUID = IFNULL(NULLIF(pNewCode, ''), pBUID), BUCode = pBUCode,
			BUName = pBUName, BUDptNo = pBUDptNo, IsOK = IFNULL(pIsOK, 0)
		WHERE BUID = pBUID;
	END IF;
END //

-- The BUs of an employee: Bemployee_VW.DeptID through PubBUDepartment.
-- Stands for the function in `select * from GetEmployeeBU('x')`.
DROP PROCEDURE IF EXISTS GetEmployeeBU //
CREATE PROCEDURE GetEmployeeBU(pEmpID VARCHAR(20))
BEGIN
	SELECT DISTINCT d.BUID FROM Bemployee_VW e JOIN PubBUDepartment d ON d.DEPTNO = e.DeptID
	WHERE e.EmpNO = pEmpID ORDER BY d.BUID;
END //

-- The BUs a user may see: all of them for a user of type 1 or 2 in PubUserType (the
-- same test as CPubBU.HasBUPermission), otherwise the user's own BUs.
DROP PROCEDURE IF EXISTS GetUserPrivBU_sp //
CREATE PROCEDURE GetUserPrivBU_sp(pLoginUser VARCHAR(50))
BEGIN
	IF EXISTS(SELECT 1 FROM PubUserType WHERE UserID = pLoginUser AND UserType IN ('1', '2')) THEN
		SELECT * FROM PubBU ORDER BY BUID;
	ELSE
		SELECT * FROM PubBU WHERE BUID IN (SELECT d.BUID FROM Bemployee_VW e
			JOIN PubBUDepartment d ON d.DEPTNO = e.DeptID WHERE e.EmpNO = pLoginUser)
		ORDER BY BUID;
	END IF;
END //

DROP PROCEDURE IF EXISTS PubBUDepartmentSelDel_sp //
CREATE PROCEDURE PubBUDepartmentSelDel_sp(pLanguage VARCHAR(10), pAction VARCHAR(30),
	p3 VARCHAR(50), p4 VARCHAR(50))
BEGIN
	IF pAction = 'EXISTS' THEN
		SELECT EXISTS(SELECT 1 FROM PubBUDepartment WHERE BUID = p3 AND DEPTNO = p4);
	ELSEIF pAction = 'ONE' THEN SELECT * FROM PubBUDepartment WHERE BUID = p3 AND DEPTNO = p4;
	ELSEIF pAction = 'DELETE' THEN
		-- p4 is the DEPTNO of one department, or NULL for all the BU's departments.
		DELETE FROM PubBUDepartment WHERE BUID = p3 AND (p4 IS NULL OR DEPTNO = p4);
		SELECT ROW_COUNT() > 0;
	END IF;
END //

DROP PROCEDURE IF EXISTS PubBUDepartmentNewEdt_sp //
CREATE PROCEDURE PubBUDepartmentNewEdt_sp(pLanguage VARCHAR(10), pAction VARCHAR(10),
	pBUID VARCHAR(20), pDEPTNO VARCHAR(20), pCreaDate DATETIME, pCreaEmp VARCHAR(20))
BEGIN
	IF pAction = 'NEW' THEN
		INSERT INTO PubBUDepartment (BUID, DEPTNO, CreaDate, CreaEmp)
		VALUES (pBUID, pDEPTNO, IFNULL(pCreaDate, NOW()), pCreaEmp);
	ELSE
		UPDATE PubBUDepartment SET CreaDate = IFNULL(pCreaDate, CreaDate), CreaEmp = pCreaEmp
		WHERE BUID = pBUID AND DEPTNO = pDEPTNO;
	END IF;
END //

-- ============================================================ PubConfigValue
DROP PROCEDURE IF EXISTS PubConfigValueSelDel_sp //
CREATE PROCEDURE PubConfigValueSelDel_sp(pLanguage VARCHAR(10), pAction VARCHAR(30),
	p3 VARCHAR(50), p4 VARCHAR(50))
BEGIN
	DECLARE vOff, vSize INT DEFAULT 0;
	IF pAction = 'EXISTS_CONFIG' THEN SELECT EXISTS(SELECT 1 FROM PubConfigValue WHERE ConfigCode = p3);
	ELSEIF pAction = 'EXISTS_SINGLE' THEN
		SELECT EXISTS(SELECT 1 FROM PubConfigValue WHERE ConfigCode = p3 AND Type = 'SINGLE');
	ELSEIF pAction = 'EXISTS_MULTIPLE' THEN
		SELECT EXISTS(SELECT 1 FROM PubConfigValue WHERE ConfigCode = p3 AND Type = 'MULTIPLE');
	ELSEIF pAction = 'ONE' THEN SELECT * FROM PubConfigValue WHERE RowGuid = p3;
	ELSEIF pAction = 'LOADBYCODE' THEN
		SELECT * FROM PubConfigValue WHERE ConfigCode = p3 ORDER BY SeqNo, RowGuid LIMIT 1;
	ELSEIF pAction = 'GET_SINGLE' THEN
		SELECT * FROM PubConfigValue WHERE ConfigCode = p3 AND Type = 'SINGLE' ORDER BY SeqNo LIMIT 1;
	ELSEIF pAction = 'GET_SINGLE_VALUE' THEN
		SELECT ConfigValue FROM PubConfigValue WHERE ConfigCode = p3 AND Type = 'SINGLE'
		ORDER BY SeqNo LIMIT 1;
	ELSEIF pAction = 'GET_MULTIPLE' THEN
		SELECT * FROM PubConfigValue WHERE ConfigCode = p3 AND Type = 'MULTIPLE' ORDER BY SeqNo, RowGuid;
	ELSEIF pAction = 'ALL' THEN SELECT * FROM PubConfigValue ORDER BY ConfigCode, SeqNo, RowGuid;
	ELSEIF pAction = 'PAGE' THEN
		SET vSize = p4, vOff = GREATEST(p3 - 1, 0) * p4;
		SELECT * FROM PubConfigValue ORDER BY ConfigCode, SeqNo, RowGuid LIMIT vOff, vSize;
	ELSEIF pAction = 'DELETE_CONFIG' THEN
		DELETE FROM PubConfigValue WHERE ConfigCode = p3;
		SELECT ROW_COUNT() > 0;
	ELSEIF pAction = 'DELETE' THEN
		DELETE FROM PubConfigValue WHERE RowGuid = p3;
		SELECT ROW_COUNT() > 0;
	END IF;
END //

DROP PROCEDURE IF EXISTS PubConfigValueNewEdt_sp //
CREATE PROCEDURE PubConfigValueNewEdt_sp(pLanguage VARCHAR(10), pAction VARCHAR(10),
	pConfigCode VARCHAR(50), pSeqNo INT, pType VARCHAR(20), pConfigValue VARCHAR(1000),
	pConfigText VARCHAR(1000), pConfigDesc VARCHAR(500), pRowGuid VARCHAR(36),
	pNewConfigCode VARCHAR(50))
BEGIN
	IF pAction = 'NEW' THEN
		INSERT INTO PubConfigValue (RowGuid, ConfigCode, SeqNo, Type, ConfigValue, ConfigText, ConfigDesc)
		VALUES (IFNULL(NULLIF(pRowGuid, ''), CAST(UUID() AS CHAR)), pConfigCode, IFNULL(pSeqNo, 0), pType,
			pConfigValue, pConfigText, pConfigDesc);
	ELSE
		UPDATE PubConfigValue SET ConfigCode = IFNULL(NULLIF(pNewConfigCode, ''), pConfigCode),
			SeqNo = IFNULL(pSeqNo, 0), Type = pType, ConfigValue = pConfigValue,
			ConfigText = pConfigText, ConfigDesc = pConfigDesc
		WHERE RowGuid = pRowGuid;
	END IF;
END //

-- ============================================================ PubExceptionLog
DROP PROCEDURE IF EXISTS PubExceptionLogSelDel_sp //
CREATE PROCEDURE PubExceptionLogSelDel_sp(pLanguage VARCHAR(10), pAction VARCHAR(30),
	p3 VARCHAR(20), p4 VARCHAR(20))
BEGIN
	DECLARE vOff, vSize INT DEFAULT 0;
	IF pAction = 'COUNT' THEN SELECT COUNT(*) FROM PubExceptionLog;
	ELSEIF pAction = 'EXISTS' THEN SELECT EXISTS(SELECT 1 FROM PubExceptionLog WHERE SeqNO = p3);
	ELSEIF pAction = 'ONE' THEN SELECT * FROM PubExceptionLog WHERE SeqNO = p3;
	ELSEIF pAction = 'ALL' THEN SELECT * FROM PubExceptionLog ORDER BY SeqNO;
	ELSEIF pAction = 'PAGE' THEN
		SET vSize = p4, vOff = GREATEST(p3 - 1, 0) * p4;
		SELECT * FROM PubExceptionLog ORDER BY SeqNO LIMIT vOff, vSize;
	ELSEIF pAction = 'DELETE' THEN
		DELETE FROM PubExceptionLog WHERE SeqNO = p3;
		SELECT ROW_COUNT() > 0;
	END IF;
END //

DROP PROCEDURE IF EXISTS PubExceptionLogNewEdt_sp //
CREATE PROCEDURE PubExceptionLogNewEdt_sp(pLanguage VARCHAR(10), pAction VARCHAR(10),
	pSeqNO INT, pClass VARCHAR(200), pException LONGTEXT, pType VARCHAR(50),
	pCreateUser VARCHAR(50), pCreateTime DATETIME, pNewCode INT)
BEGIN
	IF pAction = 'NEW' THEN
		INSERT INTO PubExceptionLog (Class, Exception, Type, CreateUser, CreateTime)
		VALUES (pClass, pException, pType, pCreateUser, IFNULL(pCreateTime, NOW()));
	ELSE
		UPDATE PubExceptionLog SET SeqNO = IFNULL(NULLIF(pNewCode, 0), pSeqNO), Class = pClass,
			Exception = pException, Type = pType, CreateUser = pCreateUser,
			CreateTime = IFNULL(pCreateTime, CreateTime)
		WHERE SeqNO = pSeqNO;
	END IF;
END //

-- ============================================================ PubMenu, PubMenuAction
DROP PROCEDURE IF EXISTS PubMenuSelDel_sp //
CREATE PROCEDURE PubMenuSelDel_sp(pLanguage VARCHAR(10), pAction VARCHAR(30),
	p3 VARCHAR(4000), p4 VARCHAR(50))
BEGIN
	DECLARE vOff, vSize INT DEFAULT 0;
	IF pAction = 'COUNT' THEN SELECT COUNT(*) FROM PubMenu;
	ELSEIF pAction = 'EXISTS' THEN SELECT EXISTS(SELECT 1 FROM PubMenu WHERE FunctionCode = p3);
	ELSEIF pAction = 'ONE' THEN SELECT * FROM PubMenu WHERE FunctionCode = p3;
	ELSEIF pAction = 'ALL' THEN SELECT * FROM PubMenu ORDER BY NodeLevel, OrderNo, FunctionCode;
	ELSEIF pAction = 'ALL_ENABLE' THEN
		SELECT * FROM PubMenu WHERE Enabled = 1 ORDER BY NodeLevel, OrderNo, FunctionCode;
	ELSEIF pAction = 'ALL_HAS_PERM' THEN
		-- Enabled menus that need no permission, or where the user (p3) or one of the
		-- user's roles is granted an action.
		SELECT * FROM PubMenu m WHERE m.Enabled = 1 AND (m.RequirePermission = 0 OR EXISTS(
			SELECT 1 FROM PubPermission p WHERE p.FunctionCode = m.FunctionCode AND p.Authorized = 1
			AND ((p.PermissionType = 'USER' AND p.UserID = p3) OR (p.PermissionType = 'ROLE'
				AND p.UserID IN (SELECT RoleID FROM PubRoleUser WHERE UserID = p3)))))
		ORDER BY m.NodeLevel, m.OrderNo, m.FunctionCode;
	ELSEIF pAction = 'WHERE' THEN
		-- p3 is the caller's where-fragment (CPubMenu.LoadByItem).
		SET @PubMenuWhereSql = CONCAT('SELECT * FROM PubMenu WHERE ', IFNULL(NULLIF(p3, ''), '1=1'),
			' ORDER BY NodeLevel, OrderNo, FunctionCode');
		PREPARE stmt FROM @PubMenuWhereSql;
		EXECUTE stmt;
		DEALLOCATE PREPARE stmt;
	ELSEIF pAction = 'PAGE' THEN
		SET vSize = p4, vOff = GREATEST(p3 - 1, 0) * p4;
		SELECT * FROM PubMenu ORDER BY NodeLevel, OrderNo, FunctionCode LIMIT vOff, vSize;
	ELSEIF pAction = 'DELETE' THEN
		DELETE FROM PubMenu WHERE FunctionCode = p3;
		SELECT ROW_COUNT() > 0;
	END IF;
END //

DROP PROCEDURE IF EXISTS PubMenuNewEdt_sp //
CREATE PROCEDURE PubMenuNewEdt_sp(pLanguage VARCHAR(10), pAction VARCHAR(10),
	pAppCode VARCHAR(50), pCaption VARCHAR(100), pCaptionTW VARCHAR(100),
	pFunctionCode VARCHAR(50), pSuperior VARCHAR(50), pHasSubitem TINYINT, pNodeLevel INT,
	pOrderNo INT, pVisible TINYINT, pEnabled TINYINT, pTargetUrl VARCHAR(500),
	pNewWindow TINYINT, pRequirePermission TINYINT, pNote VARCHAR(500), pLUpBy VARCHAR(50),
	pLUpDt DATETIME, pRowGuid VARCHAR(36))
BEGIN
	IF pAction = 'NEW' THEN
		INSERT INTO PubMenu (FunctionCode, AppCode, Caption, CaptionTW, Superior, HasSubitem,
			NodeLevel, OrderNo, Visible, Enabled, TargetUrl, NewWindow, RequirePermission, Note,
			LUpBy, LUpDt, RowGuid)
		VALUES (pFunctionCode, pAppCode, pCaption, pCaptionTW, pSuperior, pHasSubitem,
			pNodeLevel, pOrderNo, pVisible, pEnabled, pTargetUrl, pNewWindow, pRequirePermission,
			pNote, pLUpBy, IFNULL(pLUpDt, NOW()), IFNULL(NULLIF(pRowGuid, ''), CAST(UUID() AS CHAR)));
	ELSE
		UPDATE PubMenu SET AppCode = pAppCode, Caption = pCaption, CaptionTW = pCaptionTW,
			Superior = pSuperior, HasSubitem = pHasSubitem, NodeLevel = pNodeLevel,
			OrderNo = pOrderNo, Visible = pVisible, Enabled = pEnabled, TargetUrl = pTargetUrl,
			NewWindow = pNewWindow, RequirePermission = pRequirePermission, Note = pNote,
			LUpBy = pLUpBy, LUpDt = IFNULL(pLUpDt, NOW())
		WHERE FunctionCode = pFunctionCode;
	END IF;
END //

DROP PROCEDURE IF EXISTS PubMenuActionSelDel_sp //
CREATE PROCEDURE PubMenuActionSelDel_sp(pLanguage VARCHAR(10), pAction VARCHAR(30),
	p3 VARCHAR(50), p4 VARCHAR(50))
BEGIN
	IF pAction = 'COUNT' THEN SELECT COUNT(*) FROM PubMenuAction;
	ELSEIF pAction = 'EXISTS' THEN
		SELECT EXISTS(SELECT 1 FROM PubMenuAction WHERE FunctionCode = p3 AND ActionCode = p4);
	ELSEIF pAction = 'ONE' THEN SELECT * FROM PubMenuAction WHERE FunctionCode = p3 AND ActionCode = p4;
	ELSEIF pAction = 'DETAIL' THEN
		SELECT * FROM PubMenuAction WHERE FunctionCode = p3 ORDER BY OrderNo, ActionCode;
	ELSEIF pAction IN ('DELETEITEMS', 'DELETE_DETAIL') THEN
		DELETE FROM PubMenuAction WHERE FunctionCode = p3;
		SELECT ROW_COUNT() > 0;
	ELSEIF pAction = 'DELETE' THEN
		DELETE FROM PubMenuAction WHERE FunctionCode = p3 AND ActionCode = p4;
		SELECT ROW_COUNT() > 0;
	END IF;
END //

DROP PROCEDURE IF EXISTS PubMenuActionNewEdt_sp //
CREATE PROCEDURE PubMenuActionNewEdt_sp(pLanguage VARCHAR(10), pAction VARCHAR(10),
	pFunctionCode VARCHAR(50), pActionCode VARCHAR(50), pOrderNo INT, pActionCName VARCHAR(100),
	pActionEName VARCHAR(100), pNote VARCHAR(500), pLUpBy VARCHAR(50), pLUpDt DATETIME,
	pRowGuid VARCHAR(36))
BEGIN
	IF pAction = 'NEW' THEN
		INSERT INTO PubMenuAction (FunctionCode, ActionCode, OrderNo, ActionCName, ActionEName,
			Note, LUpBy, LUpDt, RowGuid)
		VALUES (pFunctionCode, pActionCode, pOrderNo, pActionCName, pActionEName, pNote, pLUpBy,
			IFNULL(pLUpDt, NOW()), IFNULL(NULLIF(pRowGuid, ''), CAST(UUID() AS CHAR)));
	ELSE
		UPDATE PubMenuAction SET OrderNo = pOrderNo, ActionCName = pActionCName,
			ActionEName = pActionEName, Note = pNote, LUpBy = pLUpBy, LUpDt = IFNULL(pLUpDt, NOW())
		WHERE FunctionCode = pFunctionCode AND ActionCode = pActionCode;
	END IF;
END //

-- The actions of a function, each with whether PubPermission grants it to the user or
-- role (pTranType USER or ROLE, pUserID the user code or RoleID).
DROP PROCEDURE IF EXISTS PubMenuActionGetPerm_sp //
CREATE PROCEDURE PubMenuActionGetPerm_sp(pTranType VARCHAR(10), pUserID VARCHAR(50),
	pFunctionCode VARCHAR(50))
BEGIN
	SELECT a.*, EXISTS(SELECT 1 FROM PubPermission p WHERE p.PermissionType = pTranType
		AND p.UserID = pUserID AND p.FunctionCode = a.FunctionCode
		AND p.ActionCode = a.ActionCode AND p.Authorized = 1) AS Authorized
	FROM PubMenuAction a WHERE a.FunctionCode = pFunctionCode ORDER BY a.OrderNo, a.ActionCode;
END //

-- ============================================================ PubPermission
DROP PROCEDURE IF EXISTS PubPermissionSelDel_sp //
CREATE PROCEDURE PubPermissionSelDel_sp(pLanguage VARCHAR(10), pAction VARCHAR(30),
	p3 VARCHAR(50), p4 VARCHAR(50), p5 VARCHAR(50), p6 VARCHAR(50))
BEGIN
	DECLARE vOff, vSize INT DEFAULT 0;
	IF pAction = 'COUNT' THEN SELECT COUNT(*) FROM PubPermission;
	ELSEIF pAction = 'EXISTS_BY_GUID' THEN SELECT EXISTS(SELECT 1 FROM PubPermission WHERE RowID = p3);
	ELSEIF pAction = 'EXISTS' THEN
		SELECT EXISTS(SELECT 1 FROM PubPermission WHERE PermissionType = p3 AND UserID = p4
			AND FunctionCode = p5 AND ActionCode = p6);
	ELSEIF pAction = 'ONE_BY_GUID' THEN SELECT * FROM PubPermission WHERE RowID = p3;
	ELSEIF pAction = 'ONE' THEN
		SELECT * FROM PubPermission WHERE PermissionType = p3 AND UserID = p4
			AND FunctionCode = p5 AND ActionCode = p6 LIMIT 1;
	ELSEIF pAction = 'GET_PERMISSION' THEN
		SELECT * FROM PubPermission WHERE PermissionType = p3 AND UserID = p4
			AND (IFNULL(p5, '') = '' OR FunctionCode = p5) ORDER BY FunctionCode, ActionCode;
	ELSEIF pAction = 'ALL' THEN SELECT * FROM PubPermission ORDER BY RowID;
	ELSEIF pAction = 'PAGE' THEN
		SET vSize = p4, vOff = GREATEST(p3 - 1, 0) * p4;
		SELECT * FROM PubPermission ORDER BY RowID LIMIT vOff, vSize;
	ELSEIF pAction = 'DELETE_BY_GUID' OR (pAction = 'DELETE' AND p4 IS NULL) THEN
		-- CPubPermissionEntity.Save sends DELETE with the RowID alone.
		DELETE FROM PubPermission WHERE RowID = p3;
		SELECT ROW_COUNT() > 0;
	ELSEIF pAction = 'DELETE' THEN
		DELETE FROM PubPermission WHERE PermissionType = p3 AND UserID = p4
			AND FunctionCode = p5 AND ActionCode = p6;
		SELECT ROW_COUNT() > 0;
	END IF;
END //

DROP PROCEDURE IF EXISTS PubPermissionNewEdt_sp //
CREATE PROCEDURE PubPermissionNewEdt_sp(pLanguage VARCHAR(10), pAction VARCHAR(10),
	pPermissionType VARCHAR(10), pUserID VARCHAR(50), pFunctionCode VARCHAR(50),
	pActionCode VARCHAR(50), pAuthorized TINYINT, pLUpBy VARCHAR(50), pLUpDt DATETIME,
	pRowID VARCHAR(36))
BEGIN
	IF pAction = 'NEW' THEN
		INSERT INTO PubPermission (RowID, PermissionType, UserID, FunctionCode, ActionCode,
			Authorized, LUpBy, LUpDt)
		VALUES (IFNULL(NULLIF(pRowID, ''), CAST(UUID() AS CHAR)), pPermissionType, pUserID, pFunctionCode,
			pActionCode, pAuthorized, pLUpBy, IFNULL(pLUpDt, NOW()));
	ELSE
		UPDATE PubPermission SET PermissionType = pPermissionType, UserID = pUserID,
			FunctionCode = pFunctionCode, ActionCode = pActionCode, Authorized = pAuthorized,
			LUpBy = pLUpBy, LUpDt = IFNULL(pLUpDt, NOW())
		WHERE RowID = pRowID;
	END IF;
END //

-- One row, 0 or 1: is the action granted? HAS_ALL_PERMISSION gets the numeric UserID of
-- Bemployee_VW and counts the user's own and the user's roles' grants;
-- HAS_ROLE_PERMISSION gets the user code and counts the roles' grants only.
DROP PROCEDURE IF EXISTS GetPermAction_fn //
CREATE PROCEDURE GetPermAction_fn(pMode VARCHAR(30), pUserID VARCHAR(50),
	pFunctionCode VARCHAR(50), pActionCode VARCHAR(50))
BEGIN
	DECLARE vUser VARCHAR(50) DEFAULT pUserID;
	IF pMode = 'HAS_ALL_PERMISSION' THEN
		SET vUser = (SELECT EmpNO FROM Bemployee_VW WHERE UserID = pUserID LIMIT 1);
	END IF;
	SELECT EXISTS(SELECT 1 FROM PubPermission p WHERE p.FunctionCode = pFunctionCode
		AND p.ActionCode = pActionCode AND p.Authorized = 1
		AND ((pMode = 'HAS_ALL_PERMISSION' AND p.PermissionType = 'USER' AND p.UserID = vUser)
			OR (p.PermissionType = 'ROLE'
				AND p.UserID IN (SELECT RoleID FROM PubRoleUser WHERE UserID = vUser)))) AS HasPermission;
END //

-- ============================================================ PubRole, PubRoleUser
DROP PROCEDURE IF EXISTS PubRoleSelDel_sp //
CREATE PROCEDURE PubRoleSelDel_sp(pLanguage VARCHAR(10), pAction VARCHAR(30),
	p3 VARCHAR(100), p4 VARCHAR(50))
BEGIN
	DECLARE vOff, vSize INT DEFAULT 0;
	IF pAction = 'COUNT' THEN SELECT COUNT(*) FROM PubRole;
	ELSEIF pAction = 'EXISTS_NAME' THEN SELECT EXISTS(SELECT 1 FROM PubRole WHERE Name = p3);
	ELSEIF pAction = 'EXISTS_ROLEID' THEN SELECT EXISTS(SELECT 1 FROM PubRole WHERE RoleID = p3);
	ELSEIF pAction = 'ONE_NAME' THEN SELECT * FROM PubRole WHERE Name = p3 LIMIT 1;
	ELSEIF pAction = 'ONE_ROLEID' THEN SELECT * FROM PubRole WHERE RoleID = p3;
	ELSEIF pAction = 'LIKE' THEN SELECT * FROM PubRole WHERE Name LIKE CONCAT('%', p3, '%') ORDER BY Name;
	ELSEIF pAction = 'ALL' THEN SELECT * FROM PubRole ORDER BY Name;
	ELSEIF pAction = 'PAGE' THEN
		SET vSize = p4, vOff = GREATEST(p3 - 1, 0) * p4;
		SELECT * FROM PubRole ORDER BY Name, RoleID LIMIT vOff, vSize;
	ELSEIF pAction = 'DELETE' THEN
		-- CPubRole.Delete passes a RoleID, CPubRoleEntity.Save the role's Name.
		IF EXISTS(SELECT 1 FROM PubRole WHERE RoleID = p3) THEN
			DELETE FROM PubRole WHERE RoleID = p3;
		ELSE
			DELETE FROM PubRole WHERE Name = p3;
		END IF;
		SELECT ROW_COUNT() > 0;
	END IF;
END //

DROP PROCEDURE IF EXISTS PubRoleNewEdt_sp //
CREATE PROCEDURE PubRoleNewEdt_sp(pLanguage VARCHAR(10), pAction VARCHAR(10),
	pRoleID VARCHAR(36), pName VARCHAR(100), pNote VARCHAR(500), pAllowDelete TINYINT,
	pLUpBy VARCHAR(50), pLUpDt DATETIME)
BEGIN
	IF pAction = 'NEW' THEN
		INSERT INTO PubRole (RoleID, Name, Note, AllowDelete, LUpBy, LUpDt)
		VALUES (IFNULL(NULLIF(pRoleID, ''), CAST(UUID() AS CHAR)), pName, pNote, pAllowDelete, pLUpBy,
			IFNULL(pLUpDt, NOW()));
	ELSE
		UPDATE PubRole SET Name = pName, Note = pNote, AllowDelete = pAllowDelete,
			LUpBy = pLUpBy, LUpDt = IFNULL(pLUpDt, NOW())
		WHERE RoleID = pRoleID;
	END IF;
END //

DROP PROCEDURE IF EXISTS PubRoleUserSelDel_sp //
CREATE PROCEDURE PubRoleUserSelDel_sp(pLanguage VARCHAR(10), pAction VARCHAR(30),
	p3 VARCHAR(50), p4 VARCHAR(50))
BEGIN
	IF pAction = 'COUNT' THEN SELECT COUNT(*) FROM PubRoleUser;
	ELSEIF pAction = 'EXISTS_ROLEUSER' THEN
		SELECT EXISTS(SELECT 1 FROM PubRoleUser WHERE RoleID = p3 AND UserID = p4);
	ELSEIF pAction = 'EXISTS_GUID' THEN SELECT EXISTS(SELECT 1 FROM PubRoleUser WHERE RowGuid = p3);
	ELSEIF pAction = 'ONE_ROLEUSER' THEN SELECT * FROM PubRoleUser WHERE RoleID = p3 AND UserID = p4;
	ELSEIF pAction = 'ONE_GUID' THEN SELECT * FROM PubRoleUser WHERE RowGuid = p3;
	ELSEIF pAction = 'DETAIL' THEN SELECT * FROM PubRoleUser WHERE RoleID = p3 ORDER BY UserID;
	ELSEIF pAction = 'ROLE_USERS' THEN
		SELECT u.*, e.EmpName, e.EmpEName, e.DeptID FROM PubRoleUser u
		LEFT JOIN Bemployee_VW e ON e.EmpNO = u.UserID WHERE u.RoleID = p3 ORDER BY u.UserID;
	ELSEIF pAction = 'DELETE_DETAIL' THEN
		DELETE FROM PubRoleUser WHERE RoleID = p3;
		SELECT ROW_COUNT() > 0;
	ELSEIF pAction IN ('DELETE_ROLEUSER', 'DELETE') THEN
		DELETE FROM PubRoleUser WHERE RoleID = p3 AND UserID = p4;
		SELECT ROW_COUNT() > 0;
	ELSEIF pAction = 'DELETE_GUID' THEN
		DELETE FROM PubRoleUser WHERE RowGuid = p3;
		SELECT ROW_COUNT() > 0;
	END IF;
END //

DROP PROCEDURE IF EXISTS PubRoleUserNewEdt_sp //
CREATE PROCEDURE PubRoleUserNewEdt_sp(pLanguage VARCHAR(10), pAction VARCHAR(10),
	pRoleID VARCHAR(36), pUserID VARCHAR(50), pLUpBy VARCHAR(50), pLUpDt DATETIME,
	pRowGuid VARCHAR(36))
BEGIN
	IF pAction = 'NEW' THEN
		INSERT INTO PubRoleUser (RoleID, UserID, LUpBy, LUpDt, RowGuid)
		VALUES (pRoleID, pUserID, pLUpBy, IFNULL(pLUpDt, NOW()), IFNULL(NULLIF(pRowGuid, ''), CAST(UUID() AS CHAR)));
	ELSE
		UPDATE PubRoleUser SET RoleID = pRoleID, UserID = pUserID, LUpBy = pLUpBy,
			LUpDt = IFNULL(pLUpDt, NOW())
		WHERE RowGuid = pRowGuid;
	END IF;
END //

-- ============================================================ PubUserType
DROP PROCEDURE IF EXISTS PubUserTypeSelDel_sp //
CREATE PROCEDURE PubUserTypeSelDel_sp(pLanguage VARCHAR(10), pAction VARCHAR(30),
	p3 VARCHAR(50), p4 VARCHAR(50))
BEGIN
	DECLARE vOff, vSize INT DEFAULT 0;
	IF pAction = 'EXISTS' THEN SELECT EXISTS(SELECT 1 FROM PubUserType WHERE RowID = p3);
	ELSEIF pAction = 'ONE' THEN SELECT * FROM PubUserType WHERE RowID = p3;
	ELSEIF pAction = 'ALL' THEN SELECT * FROM PubUserType ORDER BY RowID;
	ELSEIF pAction = 'PAGE' THEN
		SET vSize = p4, vOff = GREATEST(p3 - 1, 0) * p4;
		SELECT * FROM PubUserType ORDER BY RowID LIMIT vOff, vSize;
	ELSEIF pAction = 'DELETE' THEN
		-- p4 is LUpBy (CPubUserType.Delete) or NULL.
		DELETE FROM PubUserType WHERE RowID = p3;
		SELECT ROW_COUNT() > 0;
	END IF;
END //

DROP PROCEDURE IF EXISTS PubUserTypeNewEdt_sp //
CREATE PROCEDURE PubUserTypeNewEdt_sp(pLanguage VARCHAR(10), pAction VARCHAR(10),
	pUserID VARCHAR(50), pUserType VARCHAR(10), pSysID VARCHAR(50), pRowID BIGINT,
	pNewCode BIGINT)
BEGIN
	IF pAction = 'NEW' THEN
		INSERT INTO PubUserType (UserID, UserType, SysID) VALUES (pUserID, pUserType, pSysID);
	ELSE
		UPDATE PubUserType SET RowID = IFNULL(NULLIF(pNewCode, 0), pRowID), UserID = pUserID,
			UserType = pUserType, SysID = pSysID
		WHERE RowID = pRowID;
	END IF;
END //

-- ============================================================ SystemDifference
DROP PROCEDURE IF EXISTS SystemDifferenceSelDel_sp //
CREATE PROCEDURE SystemDifferenceSelDel_sp(pLanguage VARCHAR(10), pAction VARCHAR(30),
	p3 VARCHAR(200), p4 VARCHAR(200), p5 VARCHAR(100))
BEGIN
	DECLARE vOff, vSize INT DEFAULT 0;
	IF pAction = 'COUNT' THEN SELECT COUNT(*) FROM SystemDifference;
	ELSEIF pAction = 'EXISTS' THEN SELECT EXISTS(SELECT 1 FROM SystemDifference WHERE SeqNo = p3);
	ELSEIF pAction = 'ONE' THEN SELECT * FROM SystemDifference WHERE SeqNo = p3;
	ELSEIF pAction = 'ALL' THEN SELECT * FROM SystemDifference ORDER BY SeqNo;
	ELSEIF pAction = 'PAGE' THEN
		SET vSize = p4, vOff = GREATEST(p3 - 1, 0) * p4;
		SELECT * FROM SystemDifference ORDER BY SeqNo LIMIT vOff, vSize;
	ELSEIF pAction = 'TYPEKEY' THEN
		-- By type and keywords; an empty system name matches every system.
		SELECT * FROM SystemDifference WHERE Type = p3 AND KeyWords = p4
			AND (IFNULL(p5, '') = '' OR SystemName = p5) ORDER BY SeqNo;
	ELSEIF pAction = 'DELETE' THEN
		DELETE FROM SystemDifference WHERE SeqNo = p3;
		SELECT ROW_COUNT() > 0;
	END IF;
END //

DROP PROCEDURE IF EXISTS SystemDifferenceNewEdt_sp //
CREATE PROCEDURE SystemDifferenceNewEdt_sp(pLanguage VARCHAR(10), pAction VARCHAR(10),
	pSeqNo INT, pType VARCHAR(50), pText VARCHAR(1000), pKeyWords VARCHAR(200),
	pSystemName VARCHAR(100), pNewCode INT)
BEGIN
	IF pAction = 'NEW' THEN
		INSERT INTO SystemDifference (SeqNo, Type, Text, KeyWords, SystemName)
		VALUES (pSeqNo, pType, pText, pKeyWords, pSystemName);
	ELSE
		UPDATE SystemDifference SET SeqNo = IFNULL(NULLIF(pNewCode, 0), pSeqNo), Type = pType,
			Text = pText, KeyWords = pKeyWords, SystemName = pSystemName
		WHERE SeqNo = pSeqNo;
	END IF;
END //

-- ============================================================ SystemMenu
DROP PROCEDURE IF EXISTS SystemMenuSelDel_sp //
CREATE PROCEDURE SystemMenuSelDel_sp(pLanguage VARCHAR(10), pAction VARCHAR(30),
	p3 VARCHAR(50), p4 VARCHAR(50))
BEGIN
	DECLARE vOff, vSize INT DEFAULT 0;
	IF pAction = 'COUNT' THEN SELECT COUNT(*) FROM SystemMenu;
	ELSEIF pAction = 'EXISTS' THEN SELECT EXISTS(SELECT 1 FROM SystemMenu WHERE SeqNO = p3);
	ELSEIF pAction = 'ONE' THEN SELECT * FROM SystemMenu WHERE SeqNO = p3;
	ELSEIF pAction = 'ALL' THEN SELECT * FROM SystemMenu ORDER BY NodeLevel, OrderNo, SeqNO;
	ELSEIF pAction = 'LEVEL' THEN SELECT * FROM SystemMenu WHERE NodeLevel = p3 ORDER BY OrderNo, SeqNO;
	ELSEIF pAction = 'FATHER' THEN SELECT * FROM SystemMenu WHERE FatherMenu = p3 ORDER BY OrderNo, SeqNO;
	ELSEIF pAction = 'PAGE' THEN
		SET vSize = p4, vOff = GREATEST(p3 - 1, 0) * p4;
		SELECT * FROM SystemMenu ORDER BY NodeLevel, OrderNo, SeqNO LIMIT vOff, vSize;
	ELSEIF pAction = 'DELETE' THEN
		DELETE FROM SystemMenu WHERE SeqNO = p3;
		SELECT ROW_COUNT() > 0;
	END IF;
END //

DROP PROCEDURE IF EXISTS SystemMenuNewEdt_sp //
CREATE PROCEDURE SystemMenuNewEdt_sp(pLanguage VARCHAR(10), pAction VARCHAR(10),
	pSeqNO INT, pFatherMenu VARCHAR(50), pCaptionCHS VARCHAR(100), pCaptionEN VARCHAR(100),
	pCaptionCode VARCHAR(50), pNodeLevel INT, pOrderNo INT, pVisible TINYINT,
	pNewWindow TINYINT, pHaveChildMenu TINYINT, pTargetUrl VARCHAR(500), pImageUrl VARCHAR(500),
	pNewCode INT, pDetailUrl VARCHAR(500))
BEGIN
	IF pAction = 'NEW' THEN
		INSERT INTO SystemMenu (FatherMenu, CaptionCHS, CaptionEN, CaptionCode, NodeLevel,
			OrderNo, Visible, NewWindow, HaveChildMenu, TargetUrl, ImageUrl, DetailUrl)
		VALUES (pFatherMenu, pCaptionCHS, pCaptionEN, pCaptionCode, pNodeLevel, pOrderNo,
			pVisible, pNewWindow, pHaveChildMenu, pTargetUrl, pImageUrl, pDetailUrl);
	ELSE
		UPDATE SystemMenu SET SeqNO = IFNULL(NULLIF(pNewCode, 0), pSeqNO),
			FatherMenu = pFatherMenu, CaptionCHS = pCaptionCHS, CaptionEN = pCaptionEN,
			CaptionCode = pCaptionCode, NodeLevel = pNodeLevel, OrderNo = pOrderNo,
			Visible = pVisible, NewWindow = pNewWindow, HaveChildMenu = pHaveChildMenu,
			TargetUrl = pTargetUrl, ImageUrl = pImageUrl, DetailUrl = pDetailUrl
		WHERE SeqNO = pSeqNO;
	END IF;
END //

DELIMITER ;

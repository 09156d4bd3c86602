-- Access template templates/Enum.mdb (Jet SQL): one enum class exported and imported by EnumCtrl.
CREATE TABLE EnumInfo (sEnumBigClsCode TEXT(50), sEnumBigClsName TEXT(255), sEnumClsCode TEXT(50), sEnumClsName TEXT(100), sCodeFormat TEXT(80), sDescription TEXT(255))
GO
CREATE TABLE Enum (sEnumCode TEXT(50), sEnumValue TEXT(160), sParentCode TEXT(50), nLevel INTEGER, sEnumDispValue TEXT(255), sEnumWholeValue MEMO)

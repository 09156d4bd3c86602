-- Access template templates/Target.mdb (Jet SQL): the targets exported and imported by TargetCtrl.
CREATE TABLE Target (sTargetCode TEXT(50), nBrotherID INTEGER, nLevel INTEGER, sParentCode TEXT(50), bIsTarget BIT, sTargetName TEXT(255),
  sTargetRemark TEXT(255), sAssistant TEXT(50), nDataType INTEGER, nDataLength INTEGER, bIsEnum BIT, sEnumBigClsCode TEXT(50), sEnumClsCode TEXT(50),
  bIsSuper BIT, sTargetClsCode TEXT(50), sRemark TEXT(255), bIsStop BIT, sTargetYear TEXT(10))

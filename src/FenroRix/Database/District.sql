-- Access template templates/District.mdb (Jet SQL): the district codes exported and imported by CodeEditCtrl.
CREATE TABLE District (sDistrictCode TEXT(50), nLevel INTEGER, sParentCode TEXT(50), sDistrictName TEXT(100), sAssistant TEXT(100), bIsSuper BIT)

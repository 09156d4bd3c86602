-- Access template templates/Trade.mdb (Jet SQL): the trade codes exported and imported by CodeEditCtrl.
CREATE TABLE Trade (sTradeCode TEXT(50), nLevel INTEGER, sParentCode TEXT(50), sTradeName TEXT(100), sAssistant TEXT(100), bIsSuper BIT)

-- ZJVNET charge middle catalog (ChargeMiddleDBConnectionStr): the charges that the payment channels report (the bank slips).
CREATE TABLE EBI_ChargeDetail (transactionid varchar(40) PRIMARY KEY, payphone varchar(20), payfee int, chargetime datetime);
GO
CREATE PROCEDURE Up_EBI_ConBillQueryByTransactionid @Transactionid varchar(40), @ErrMessage varchar(255) OUTPUT, @Result int OUTPUT
AS
BEGIN
  -- 0 when a charge of the transaction has been reported
  IF EXISTS (SELECT 1 FROM EBI_ChargeDetail WHERE transactionid = @Transactionid)
  BEGIN
    SET @ErrMessage = ''
    SET @Result = 0
  END
  ELSE
  BEGIN
    SET @ErrMessage = 'no charge for ' + @Transactionid
    SET @Result = 1
  END
END
GO

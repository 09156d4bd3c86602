-- ZJVNET settlement catalog (SettlementConnectionStr). The settlement system adds one detail table a day, bil_user_det_MMDD
-- (transaction_id varchar(36), user_id char(11), stamp_time datetime, finaldet_fee int, service_item_id varchar(20)).
CREATE TABLE bil_packet_renew (user_id varchar(11), packet_id varchar(10), service_id_set varchar(512), service_item_id_set varchar(1200),
  packet_tx_id varchar(36) PRIMARY KEY, service_tx_id_set varchar(1024), renew_time datetime);
GO
CREATE PROCEDURE up_bil_renew_packetservice @p_UserID varchar(11), @p_PacketID varchar(10), @p_ServiceIDSet varchar(512), @p_ServiceItemIDSet varchar(1200),
  @p_PacketTxID varchar(36), @p_ServiceTxIDSet varchar(1024), @p_o_Err varchar(255) OUTPUT
AS
BEGIN
  -- queues the packet's services for a new start-of-billing message; a packet transaction is renewed once
  IF EXISTS (SELECT 1 FROM bil_packet_renew WHERE packet_tx_id = @p_PacketTxID)
  BEGIN
    SET @p_o_Err = 'packet transaction already renewed'
    RETURN -1
  END
  INSERT INTO bil_packet_renew VALUES (@p_UserID, @p_PacketID, @p_ServiceIDSet, @p_ServiceItemIDSet, @p_PacketTxID, @p_ServiceTxIDSet, getdate())
  SET @p_o_Err = ''
  RETURN 0
END
GO
CREATE PROCEDURE up_bil_get_billing_cycle @p_DataTime varchar(19), @p_o_BillingCycle nvarchar(8) OUTPUT, @p_o_Err nvarchar(255) OUTPUT
AS
BEGIN
  SET @p_o_BillingCycle = substring(@p_DataTime, 1, 4) + substring(@p_DataTime, 6, 2)
  SET @p_o_Err = ''
END
GO

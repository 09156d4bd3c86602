-- ZJVNET billing catalog (VNETBillingConnStr; named zjvnetbilling.. from the main catalog): tariff suites, bills, month consumption.
CREATE TABLE par_acc_tariffsuit (acc_tariffsuit_id bigint PRIMARY KEY, Name varchar(50), Remark varchar(200), eff_billing_cycle varchar(6),
  exp_billing_cycle varchar(6), payment_type varchar(2), city_id char(3));
CREATE TABLE acc_bill (user_id char(11), billing_cycle varchar(6), fee decimal, state char(2));
CREATE TABLE tmp_naturemonth_user_con_10 (user_id char(11), finaltotaldet_fee decimal, budgettotal_fee decimal);
GO
CREATE PROCEDURE up_userport_getcurrbillingconsume @userID char(11)
AS
  -- the user's unpaid bills (state 00): cycle and fee
  SELECT billing_cycle, fee FROM acc_bill WHERE user_id = @userID AND state = '00' ORDER BY billing_cycle
GO

/*
 * Loads one active service packet (Status '01') from T_ServicePacket into this object's own
 * fields, and calls a settlement stored procedure to restore the services of an ordered packet.
 * The three Get methods differ only in their WHERE clause: by PID, by PacketID, or by PacketID and
 * city code. Each returns 0 when a row is found and -1 when none matches, and on -1 the fields
 * keep their previous values. Database errors propagate to the caller. The repair call uses a
 * separate settlement connection string and returns the procedure's return code, with its error
 * text in an out parameter.
 */
using System;
using System.Data;
using Microsoft.ApplicationBlocks.MCSChina.DataAccess;
using System.Data.SqlClient;
using System.Configuration;
using Microsoft.ZJVNET.CommonFunction.Common;
using Microsoft.ZJVNET.CommonFunction.ErrorHandling;
using Microsoft.ZJVNET.Inteface.CancelContinueSubscriptionInterface;
using System.Xml.Serialization;

namespace Microsoft.ZJVNET.BusinessLogic.Business
{
    public class Packet
    {
        /// <summary>
        /// Packet lookups use the main database, and repairservicebyInfo uses the settlement
        /// database.
        /// </summary>
        private string strDbCon = ConfigurationSettings.AppSettings["DBConnectionStr"];
        private string dbconnection = ConfigurationSettings.AppSettings["SettlementConnectionStr"];
        /// <summary>
        /// Values before any successful lookup: PID -1, empty strings, zero fees, and UpdateTime
        /// set to the moment the object was built.
        /// </summary>
        private int pID = -1;
        private string packetID = "";
        private string cityCode = "";
        private string packetName = "";
        private int fee = 0;
        private int referenceFee = 0;
        private int saleFee = 0;
        private string status = "";
        private DateTime updateTime = DateTime.Now;
        private string packetDes = "";

        public Packet()
        {

        }
        public int PID
        {
            get { return this.pID; }
            set { this.pID = value; }
        }

        public string PacketID
        {
            get { return this.packetID; }
            set { this.packetID = value; }
        }

        public string CityCode
        {
            get { return this.cityCode; }
            set { this.cityCode = value; }
        }

        public string PacketName
        {
            get { return this.packetName; }
            set { this.packetName = value; }
        }

        public int Fee
        {
            get { return this.fee; }
            set { this.fee = value; }
        }

        public int ReferenceFee
        {
            get { return this.referenceFee; }
            set { this.referenceFee = value; }
        }

        public int SaleFee
        {
            get { return this.saleFee; }
            set { this.saleFee = value; }
        }

        public string Status
        {
            get { return this.status; }
            set { this.status = value; }
        }

        public DateTime UpdateTime
        {
            get { return this.updateTime; }
            set { this.updateTime = value; }
        }

        public string PacketDes
        {
            get { return this.packetDes; }
            set { this.packetDes = value; }
        }

        /// <summary>
        /// 添加根据套餐编号获取套餐信息
        /// 
        /// </summary>
        /// <param name="pID">套餐编号</param>
        /// <returns>是否成功</returns>
        public int GetPacketByPID(int pID)
        {
            // TOP 1 has no ORDER BY. If several active rows matched, which one is returned would
            // not be defined, but a lookup by PID narrows the match to rows with that PID.
            string sql = " Select top 1 * from T_ServicePacket where Status = '01' and PID =@PID ";
            try
            {
                SqlParameter[] sp = new SqlParameter[]{
                     new SqlParameter("@PID",SqlDbType.Int,4)
                };
                sp[0].Value = pID;
                DataSet ds = SqlHelper.ExecuteDataset(strDbCon, CommandType.Text, sql, sp);
                // -1 means no active packet matched, so a packet whose Status is not '01' is
                // reported the same as one that does not exist.
                if (ds == null || ds.Tables[0] == null || ds.Tables[0].Rows.Count == 0)
                {
                    return -1;
                }
                DataRow dr = ds.Tables[0].Rows[0];
                // The numeric and date columns are converted without a NULL check, so a NULL in
                // any of them throws. PacketDes is the only column allowed to be NULL.
                this.pID = Convert.ToInt32(dr["PID"]);
                this.packetID = dr["PacketID"].ToString();
                this.cityCode = dr["CityCode"].ToString();
                this.packetName = dr["PacketName"].ToString();
                this.fee = Convert.ToInt32(dr["Fee"]);
                this.referenceFee = Convert.ToInt32(dr["ReferenceFee"]);
                this.saleFee = Convert.ToInt32(dr["SaleFee"]);
                this.status = dr["Status"].ToString();
                this.updateTime = Convert.ToDateTime(dr["UpdateTime"]);
                this.packetDes = Convert.IsDBNull(dr["PacketDes"]) ? "" : dr["PacketDes"].ToString();
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return 0;
        }

        /// <summary>
        /// 添加根据套餐编号获取套餐信息
        /// 
        /// </summary>
        /// <param name="packetID">套餐编号</param>
        /// <returns>是否成功</returns>
        public int GetPacketByPacketID(string packetID)
        {
            // If the same PacketID exists for several cities, TOP 1 without ORDER BY returns any
            // one of them. GetPacketByPacketIDAndCityCode narrows the match by adding the city.
            string sql = " Select top 1 * from T_ServicePacket where Status = '01' and PacketID =@PacketID ";
            try
            {
                SqlParameter[] sp = new SqlParameter[]{
                     new SqlParameter("@PacketID",SqlDbType.VarChar,10)
                };
                sp[0].Value = packetID;
                DataSet ds = SqlHelper.ExecuteDataset(strDbCon, CommandType.Text, sql, sp);
                if (ds == null || ds.Tables[0] == null || ds.Tables[0].Rows.Count == 0)
                {
                    return -1;
                }
                DataRow dr = ds.Tables[0].Rows[0];
                this.pID = Convert.ToInt32(dr["PID"]);
                this.packetID = dr["PacketID"].ToString();
                this.cityCode = dr["CityCode"].ToString();
                this.packetName = dr["PacketName"].ToString();
                this.fee = Convert.ToInt32(dr["Fee"]);
                this.referenceFee = Convert.ToInt32(dr["ReferenceFee"]);
                this.saleFee = Convert.ToInt32(dr["SaleFee"]);
                this.status = dr["Status"].ToString();
                this.updateTime = Convert.ToDateTime(dr["UpdateTime"]);
                this.packetDes = Convert.IsDBNull(dr["PacketDes"]) ? "" : dr["PacketDes"].ToString();
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return 0;
        }

        /// <summary>
        /// 添加根据套餐编号获取套餐信息
        /// 
        /// </summary>
        /// <param name="packetID">套餐编号</param>
        /// <returns>是否成功</returns>
        public int GetPacketByPacketIDAndCityCode(string packetID, string cityCode)
        {
            string sql = " Select top 1 * from T_ServicePacket where Status = '01' and PacketID =@PacketID and CityCode = @CityCode ";
            try
            {
                SqlParameter[] sp = new SqlParameter[]{
                     new SqlParameter("@PacketID",SqlDbType.VarChar,10),
                     new SqlParameter("@CityCode",SqlDbType.VarChar,3)
                };
                sp[0].Value = packetID;
                sp[1].Value = cityCode;
                DataSet ds = SqlHelper.ExecuteDataset(strDbCon, CommandType.Text, sql, sp);
                if (ds == null || ds.Tables[0] == null || ds.Tables[0].Rows.Count == 0)
                {
                    return -1;
                }
                DataRow dr = ds.Tables[0].Rows[0];
                this.pID = Convert.ToInt32(dr["PID"]);
                this.packetID = dr["PacketID"].ToString();
                this.cityCode = dr["CityCode"].ToString();
                this.packetName = dr["PacketName"].ToString();
                this.fee = Convert.ToInt32(dr["Fee"]);
                this.referenceFee = Convert.ToInt32(dr["ReferenceFee"]);
                this.saleFee = Convert.ToInt32(dr["SaleFee"]);
                this.status = dr["Status"].ToString();
                this.updateTime = Convert.ToDateTime(dr["UpdateTime"]);
                this.packetDes = Convert.IsDBNull(dr["PacketDes"]) ? "" : dr["PacketDes"].ToString();
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return 0;
        }

        /// <summary>
        /// 补偿订购套餐时其中一条服务失败或没发开始计费消息时使用
        /// </summary>
        public int repairservicebyInfo(string UserID, string PacketID, string ServiceIDSet, string ServiceItemIDSet, string PacketTxID, string ServiceTxIDSet, out string errordesc)
        {
            errordesc = "";
            SqlConnection connobj = new SqlConnection(this.dbconnection);
            SqlCommand cmd = new SqlCommand("up_bil_renew_packetservice");
            cmd.CommandType = CommandType.StoredProcedure;
            cmd.Connection = connobj;

            cmd.Parameters.Add("@p_UserID", SqlDbType.VarChar, 11);
            cmd.Parameters["@p_UserID"].Value = UserID;

            cmd.Parameters.Add("@p_PacketID", SqlDbType.VarChar, 10);
            cmd.Parameters["@p_PacketID"].Value = PacketID;

            cmd.Parameters.Add("@p_ServiceIDSet", SqlDbType.VarChar, 512);
            cmd.Parameters["@p_ServiceIDSet"].Value = ServiceIDSet;

            cmd.Parameters.Add("@p_ServiceItemIDSet", SqlDbType.VarChar, 1200);
            cmd.Parameters["@p_ServiceItemIDSet"].Value = ServiceItemIDSet;

            cmd.Parameters.Add("@p_PacketTxID", SqlDbType.VarChar, 36);
            cmd.Parameters["@p_PacketTxID"].Value = PacketTxID;

            cmd.Parameters.Add("@p_ServiceTxIDSet", SqlDbType.VarChar, 1024);
            cmd.Parameters["@p_ServiceTxIDSet"].Value = ServiceTxIDSet;

            cmd.Parameters.Add("@p_o_Err", SqlDbType.VarChar, 255);
            cmd.Parameters["@p_o_Err"].Direction = ParameterDirection.Output;

            cmd.Parameters.Add("@p_return_Err", SqlDbType.Int);
            // The ReturnValue direction captures the procedure's RETURN code, which this method
            // returns.
            cmd.Parameters["@p_return_Err"].Direction = ParameterDirection.ReturnValue;

            try
            {
                connobj.Open();
                cmd.ExecuteNonQuery();
            }
            catch (DVAPException mye)
            {
                throw new DVAPException(mye.ExceptionID, mye.ExceptionMessage);
            }
            finally
            {
                if (connobj.State == ConnectionState.Open) connobj.Close();
            }
            
            // The output and return values are read after the connection is closed;
            // ExecuteNonQuery has already filled them. A NULL @p_o_Err comes back as DBNull, whose
            // ToString gives an empty errordesc.
            int dbresult = Convert.ToInt32(cmd.Parameters["@p_return_Err"].Value.ToString());
            errordesc = cmd.Parameters["@p_o_Err"].Value.ToString();
            return dbresult;
        }
    }
}

/*
 * Builds a compact XML template for a quick-input form from configured field names. ReturnXml maps
 * the enum to a category string, and GetInfoItems reads that category's names from the config
 * table and turns each into a column of a one-row DataTable, which is serialized as XML.
 */
using System;
using System.Data;

namespace Evvenex.Business.CompUserClass
{
    public enum CompDyQuickInputType
    {
        BaseInfo = 0,
        JldInfo = 1,
        DnbInfo = 2
    }
    public class CompDyQueryInputItemCollection
    {
        /// <summary>
        /// The query ends just after an opening quote, so GetInfoItems appends the type and then
        /// the closing quote.
        /// </summary>
        private string sqlstring = "select infovalue from T_COMP_DYQUICKINPUTCONFIG where INFOTYPE='";
        public CompDyQueryInputItemCollection()
        { 
        }
        private string GetInfoItems(string InfoType)
        {
            DataSet dsCser = new DataSet();

            string sqlcomhavebase = sqlstring + InfoType + "'";
            dsCser = DataAccess.OracleClient.ResultDataSet(sqlcomhavebase);

            DataTable dtNewVistor = new DataTable();

            for (int i = 0; i < dsCser.Tables[0].Rows.Count; i++)
            {
                // The first field of each row becomes a column name, and a duplicate name makes
                // Columns.Add throw.
                dtNewVistor.Columns.Add(dsCser.Tables[0].Rows[i][0].ToString());
            }

            // One row of empty strings gives each column an element in the XML.
            System.Data.DataRow dr = dtNewVistor.NewRow();

            for (int j = 0; j < dtNewVistor.Columns.Count; j++)
            {
                dr[j] = "";
            }
            dtNewVistor.Rows.Add(dr);

            dsCser = new DataSet();
            dsCser.Tables.Add(dtNewVistor);
            string XmlString = dsCser.GetXml();
            // Strips all spaces and CRLF line breaks, so the indented output of GetXml becomes a
            // single line.
            XmlString = XmlString.Replace(" ", "");
            return XmlString.Replace("\r\n", "");
        }
        public string ReturnXml(CompDyQuickInputType ItemClassType)
        {
            string DataXmlString = string.Empty;
            // Any value other than these three leaves the result empty.
            switch (ItemClassType)
            {
                case CompDyQuickInputType.BaseInfo:
                    //企业基础信息
                    DataXmlString = GetInfoItems("BaseInfo");
                    break;
                case CompDyQuickInputType.JldInfo:
                    //管理层信息
                    DataXmlString = GetInfoItems("JldInfo");
                    break;
                case CompDyQuickInputType.DnbInfo:
                    //企业商业信息（邓白氏）
                    DataXmlString = GetInfoItems("DnbInfo");
                    break;
            }
            return DataXmlString;
        }
    }
}

/*
 * Declares the contract for a component that returns a primary key as a string, and the enum
 * naming key formats.
 */
namespace Evvenex.Business.KeyGen
{
    
    //主键产生组件.
    public interface IKeyGen
    {
        //返回主键.
        string GetKey();
    }

    //主键格式类型.
    public enum PkFormatType 
    {
        /// <summary>
        /// Values are implicit, so they count from zero in this order.
        /// </summary>
        NoDateTwoByte,      //　无日期型两位流水号.
        NoDateThreeByte,    //　无日期型三位流水号.
        NoDateFourByte,     //　无日期型四位流水号.
        HasDateFiveByte,    //　含有日期型四位流水号.
        HasPostalcodeDateFiveByte, //　含有Postalcode和日期型四位流水号.
        HasDepIDTwoByte,        //  含有DepID型二位流水号.
        KeyGenDateThreeEx,

    }
}

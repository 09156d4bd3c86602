using System;

namespace Valnotix.Business.JSONHelper
{
    /// <summary>
    /// Numbering follows declaration order, so String is 0, the default.
    /// </summary>
    public enum JsonPropertyType
    {
        String,//字符长  用单括起来
        Object,//匿名模式 一个JsonObject
        Array,//列表 可包涵不限个item
        Number,//数字
        Bool,
        Null,
    }

    public delegate void SetProperties(JsonObject property);
}

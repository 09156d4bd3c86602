/*
 * Static wrappers that hand objects to the shared JSON.Instance serializer under different
 * parameter sets and turn JSON strings back into typed objects.
 */
using System.Runtime.CompilerServices;
using Valnotix.Business.JSONHelper.FastJson;

namespace Valnotix.Business.JSONHelper
{
    public class JsonHelper
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public JsonHelper()
        {
        }

        /// <summary>
        /// Builds a fresh JSONParamters on every call with EnableAnonymousTypes set, so no
        /// parameter object is shared between calls.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string ToJson(object obj)
        {
            return JSON.Instance.ToJSON(obj, new JSONParamters
            {
                EnableAnonymousTypes = true
            });
        }

        /// <summary>
        /// Calls the one-argument overload, so the choice of parameters is left to the JSON class.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string ToJsonAll(object obj)
        {
            return JSON.Instance.ToJSON(obj);
        }

        /// <summary>
        /// Same as ToJson, but also sets StringUnicode to false.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string ToJsonNoUnicode(object obj)
        {
            return JSON.Instance.ToJSON(obj, new JSONParamters
            {
                EnableAnonymousTypes = true,
                StringUnicode = false
            });
        }

        /// <summary>
        /// No parameter object is passed here, so the settings chosen above play no part when
        /// reading.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static T ToObject<T>(string jsonStr)
        {
            return JSON.Instance.ToObject<T>(jsonStr);
        }
    }
}

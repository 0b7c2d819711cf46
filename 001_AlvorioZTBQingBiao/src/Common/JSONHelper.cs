/*
 * Wraps Json.NET's default serialization; a DataTable comes out as a JSON array with one object
 * per row.
 */
using Newtonsoft.Json;

namespace Alvorio.ZTB.QingBiao.Common
{
    /// <summary>
    /// JSON序列化
    /// </summary>
    public class JSONHelper
    {
        /// <summary>
        /// 对象(如DataTable)转成JSON字符串
        /// </summary>
        public static string JsonSerializer<T>(T obj)
        {
            return JsonConvert.SerializeObject(obj);
        }
    }
}

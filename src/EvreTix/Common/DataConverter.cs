/*
 * Converts any value to an int and returns 0 for anything it cannot parse.
 */
using System;

namespace EvreTix.Common
{
    public static class DataConverter
    {
        /// <summary>
        /// 转换为整数，空值或非数字为0
        /// </summary>
        public static int CLng(object input)
        {
            int result = 0;
            if (input != null && input != DBNull.Value)
            {
                // TryParse sets result to 0 on failure, so "1.5" or "3000000000" gives 0.
                int.TryParse(input.ToString(), out result);
            }
            return result;
        }
    }
}

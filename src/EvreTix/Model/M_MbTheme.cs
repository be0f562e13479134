/*
 * Holds one MbTheme row. B_MbTheme writes it back column by column.
 */
using System;

namespace EvreTix.Model
{
    public class M_MbTheme
    {
        public int Id { get; set; }
        public string ThemeCon { get; set; }
        public string Title { get; set; }
        public int ClassId { get; set; }
        public int IsUse { get; set; }
        public int Recommon { get; set; }
        public int Hot { get; set; }
        public int Attention { get; set; }
        public int TopicNum { get; set; }
        public int Creater { get; set; }
        /// <summary>
        /// The column value is converted with Convert.ChangeType, so text in the row must parse as
        /// a date.
        /// </summary>
        public DateTime CreateTime { get; set; }
        public string imgUrl { get; set; }
    }
}

/*
 * Holds the static state that the list dialog and the utilities share: the chosen legend's name,
 * type, precision and language, the field being classified, and two DataSets. dsLegend holds the
 * legend rows in dtLegend, plus dtLegendBAK, an empty table with the same columns. dsLegendData
 * holds the values to classify in dtLegendData. Nothing here is ever reset, so whatever one dialog
 * leaves behind is what the next dialog in the process starts from.
 */
using System.Data;

namespace LegendEditor
{
    /// <summary>
    /// stato condiviso dell'editor di legende, letto e scritto dalla lista e dalle utility
    /// </summary>
    public static class LegendEditorDlg
    {
        public enum LegType { Equal, Quantile, FixedStep, Single, Unique, Custom }

        public struct LegTypeInfo
        {
            public LegType cod;
            public string lable;
        }

        public static string m_Language;
        public static LegTypeInfo legType;
        public static int m_precision;
        public static string LegendName;
        public static string m_fieldName;

        public static DataSet dsLegend = NewLegendSet();
        /// <summary>
        /// dtLegendData starts with no columns; the SELECT that fills it, or a caller, supplies
        /// them.
        /// </summary>
        public static DataSet dsLegendData = new DataSet { Tables = { "dtLegendData" } };

        private static DataSet NewLegendSet()
        {
            DataSet ds = new DataSet();
            DataTable dt = ds.Tables.Add("dtLegend");
            dt.Columns.Add("prog", typeof(int));
            dt.Columns.Add("color", typeof(string));
            dt.Columns.Add("from", typeof(double));
            dt.Columns.Add("to", typeof(double));
            dt.Columns.Add("tag", typeof(string));
            dt.Columns.Add("number", typeof(int));
            // Clone copies the columns but no rows, so dtLegendBAK keeps the legend's schema and
            // starts empty.
            DataTable bak = dt.Clone();
            bak.TableName = "dtLegendBAK";
            ds.Tables.Add(bak);
            return ds;
        }
    }
}

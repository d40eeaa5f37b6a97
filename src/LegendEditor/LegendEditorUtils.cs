/*
 * Static helpers for a legend editor that sorts data values into ranges, each range with a color,
 * a sequence number (prog) and a count of matching values. Range rows live in a DataTable with
 * double from/to bounds, where infinities mark open ends. CheckRow fills those open ends before
 * the rows are written to an OLE DB table, and calcNumberCell counts the data rows that fall
 * inside each range. Colors move between "R,G,B" or "A,R,G,B" text, color names and Color values.
 * Several helpers read shared state from LegendEditorDlg (dsLegend, dsLegendData, m_fieldName,
 * legType), and the command-running methods expect an open connection from the caller.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Data;
using System.Data.OleDb;
using System.Drawing;
using System.Resources;
using System.Threading;
using System.Windows.Forms;
using LegendEditor.Properties;
using Microsoft.VisualBasic;
using CADPak;

namespace LegendEditor
{
    internal class LegendEditorUtils
    {
        internal static string LEDlg_FileName { get; } = "IeS_HelpInLinea.chm";
        internal static string LEDlg_Interfaccia { get; } = "30010";
        internal static string LEDlg_Gestione_legende { get; } = "30060";

        /// <summary>
        /// Sets both the formatting culture and the resource lookup culture, and only on the
        /// calling thread; an unknown culture name makes the CultureInfo constructor throw.
        /// </summary>
        internal static void SetLanguage(string lang)
        {
            CultureInfo lng = new CultureInfo(lang);
            Thread.CurrentThread.CurrentCulture = lng;
            Thread.CurrentThread.CurrentUICulture = lng;
        }

        internal static DialogResult AskConfirm(string text, string caption)
        {
            return MessageBox.Show(text, caption, MessageBoxButtons.YesNo, MessageBoxIcon.Question);

        }

        /// <summary>
        /// Builds a DataTable.Select filter from the row's half-open range [from, to) and leaves
        /// out any side that is infinite; for example from=1.5 and to=3 on field V give "V &gt;=
        /// 1.5 AND V &lt; 3". Both bounds must already be doubles, because the casts throw on
        /// DBNull.
        /// </summary>
        internal static int calcNumberCell(DataRow row, ref DataTable table, string fieldName)
        {
            string filter = string.Empty;
            // The comma is replaced because under a culture with a comma decimal separator
            // ToString gives "1,5", which the Select expression syntax would not read as one
            // number.
            if (!double.IsNegativeInfinity((double)row["from"]))
                filter = string.Format(fieldName + " >= " + row["from"].ToString().Replace(',', '.'));

            if (!double.IsPositiveInfinity((double)row["to"]))
            {
                if (!string.IsNullOrEmpty(filter))
                    filter += " AND ";
                filter += string.Format(fieldName + " < " + row["to"].ToString().Replace(',', '.'));
            }
            // When both bounds are infinite the filter stays empty, and Select then returns every
            // row, so the whole table is counted.
            return table.Select(filter).Length;
        }

        /// <summary>
        /// Renumbers rows 1..n in their current order. Unique is switched off first, because
        /// assigning in place can briefly duplicate a value: with progs 2,1, setting the first row
        /// to 1 would clash with the second row before that row becomes 2.
        /// </summary>
        internal static void calcProg(ref DataTable legend)
        {
            legend.Columns["prog"].ReadOnly = false;
            legend.Columns["prog"].Unique = false;
            for (int i = 0; i < legend.Rows.Count; i++)
                legend.Rows[i]["prog"] = i + 1;
            legend.Columns["prog"].Unique = true ;
            legend.Columns["prog"].ReadOnly = true;
        }

        /// <summary>
        /// Rounds to a multiple of 10^p by scaling, rounding and scaling back; for example how=1,
        /// value=1234, p=2 gives 12.34, then ceiling 13, then 1300. With how=0 and p=-1, 1.25
        /// becomes 12.5, which Math.Round rounds to the even value 12, giving 1.2.
        /// </summary>
        internal static decimal RoundToPower(int how, decimal value, int p) // less than zero round to floor, greater than zero round to ceiling, equal to zero math round, p is the power of ten to round to
        {
            if (p > 0)
            {
                for (int i = 1; i <= p; i++)
                    value /= new decimal(10);
            }
            else if (p < 0)
            {
                for (int i = 1; i <= -p; i++)
                    value *= new decimal(10);
            }

            if (how < 0)
                value = Math.Floor(value);
            else if (how > 0)
                value = Math.Ceiling(value);
            else
                value = Math.Round(value);

            if (p > 0)
            {
                for (int i = 1; i <= p; i++)
                    value *= 10;
            }
            else if (p < 0)
            {
                for (int i = 1; i <= -p; i++)
                    value /= new decimal(10);
            }

            return value;
        }

        /// <summary>
        /// The seed is shifted by one and scaled by ten before the lookup, so seed 0 asks for "10".
        /// The first four characters of the result are dropped, which throws if the returned string
        /// is shorter than four.
        /// </summary>
        internal static string SetColorValue(int seed)
        {
            seed += 1;

            string aciColor = Dlg.AciToRGB((seed * 10).ToString());
            return aciColor.Substring(4, aciColor.Length - 4);
        }

        /// <summary>
        /// Throws if the cell value is null. When the cell text is empty, the resolved background
        /// is written back as "R,G,B" text, so the cell keeps a value that StringToColor can parse
        /// again.
        /// </summary>
        internal static void SetCellColor(DataGridViewCell cell)
        {
            string strKey = cell.Value.ToString();
            DataGridViewCellStyle style = new DataGridViewCellStyle();

            style.BackColor = StringToColor(ref strKey);
            if (string.IsNullOrEmpty(strKey))
                cell.Value = string.Format($"{style.BackColor.R},{style.BackColor.G},{style.BackColor.B}");

            cell.Style = style;
        }

        internal static Color StringToColor(ref string str)
        {
            Color col;
            int fragment;
            // Parts that are not integers become -1, so the range check on the next line rejects
            // the whole list; "255,0,0" stays [255,0,0], while "300,0,0" or "a,b,c" become null.
            int[] lstChannels = str.Split(',').Select(sFragment => int.TryParse(sFragment, out fragment) ? fragment : -1).ToArray();
            lstChannels = lstChannels.All(val => val >= 0 && val <= 255) ? lstChannels : null;
            // A null list has a null Length, which falls to the default case, as do lists with a
            // count other than three or four.
            switch (lstChannels?.Length) 
            {
                case 3:
                    col = Color.FromArgb(lstChannels[0], lstChannels[1], lstChannels[2]);
                    break;
                case 4:
                    // With four parts, the first one is taken as alpha.
                    col = Color.FromArgb(lstChannels[0], lstChannels[1], lstChannels[2], lstChannels[3]);
                    break;
                default:
                    col = Color.FromName(str);
                    // An unknown name yields a color whose ARGB is zero, and that case is replaced
                    // by white.
                    if (Color.FromArgb(0, 0, 0, 0).ToArgb().Equals(col.ToArgb()))
                        col = Color.White;
                    break;
            }
            return col;
        }

        /// <summary>
        /// Turns a stored legend type key into its localized label; "Custom" and any unknown key
        /// share the same label.
        /// </summary>
        internal static string GetTypeLable(ref ResourceManager rm, string type)
        {
            switch (type)
            {
                case "Equal":
                    return rm.GetString("legType_SameIntervals");

                case "Quantile":
                    return rm.GetString("legType_Quantiles");

                case "Single":
                    return rm.GetString("legType_SingleValue");

                case "Unique":
                    return rm.GetString("legType_DistinctValues");

                case "Custom":
                default:
                    return rm.GetString("legType_Custom");
            }
        }

        /// <summary>
        /// Interpolates each channel linearly: x=0 gives aa and x=1 gives bb. Between black and
        /// white, x=0.5 gives 127.5, which rounds to the even value 128. Alpha is dropped, so the
        /// result is opaque. An x outside 0..1 can push a channel past 0..255, and FromArgb then
        /// throws.
        /// </summary>
        internal static Color InterpolateRGB(Color aa, Color bb, double x)
        {
            int[] rgb = new int[3];
            rgb[0] = (int)Math.Round((1 - x) * aa.R + x * bb.R);
            rgb[1] = (int)Math.Round((1 - x) * aa.G + x * bb.G);
            rgb[2] = (int)Math.Round((1 - x) * aa.B + x * bb.B);

            return Color.FromArgb(rgb[0], rgb[1], rgb[2]);
        }

        /// <summary>
        /// Stamps each data row in table tn with the Prog of the legend row it falls in, joining on
        /// field fn against LegendRowLast2. Range types match the half-open [from, to), Unique
        /// matches from exactly, and Single sets every row to 0.
        /// </summary>
        internal static void UpdateProg(ref DataTable legend, string tn, string fn, ref OleDbConnection con)
        {
            string queryUpdProg = string.Empty;

            try
            {
                switch (LegendEditorDlg.legType.cod)
                {
                    case LegendEditorDlg.LegType.Equal:
                    case LegendEditorDlg.LegType.Quantile:
                    case LegendEditorDlg.LegType.FixedStep:
                    case LegendEditorDlg.LegType.Custom:
                        queryUpdProg = string.Format("UPDATE [{0}] AS LD " +
                                                     "INNER JOIN [{1}] AS LR " +
                                                     "ON (LD.[{2}] >= LR.from AND LD.[{3}] < LR.to) " +
                                                     "SET LD.Prog = LR.Prog", tn, "LegendRowLast2", fn, fn);
                        break;
                    case LegendEditorDlg.LegType.Single:
                        queryUpdProg = string.Format("UPDATE [{0}] SET Prog = 0", tn);
                        break;
                    case LegendEditorDlg.LegType.Unique:
                        queryUpdProg = string.Format("UPDATE [{0}] AS LD " +
                                                     "INNER JOIN [{1}] AS LR " +
                                                     "ON LD.[{2}] = LR.from " +
                                                     "SET LD.Prog = LR.Prog", tn, "LegendRowLast2", fn);
                        break;
                    default:
                        queryUpdProg = string.Empty;
                        break;
                }

                if (!string.IsNullOrEmpty(queryUpdProg))
                {
                    using (OleDbCommand updpProgCommand =
                           new OleDbCommand(queryUpdProg, con))
                    {
                        updpProgCommand.ExecuteNonQuery();
                    }
                }
            }
            catch (Exception e)
            {
                // The failing SQL text is shown before the exception is passed on to the caller.
                MessageBox.Show("UpdateProg - ExecuteNonQuery Error\nSqlString := " + queryUpdProg);
                throw e;
            }

            try
            {
                // This runs whatever the legend type was, so every row left without a match ends
                // up with Prog -1.
                queryUpdProg = string.Format($"UPDATE [{tn}] SET Prog = -1 WHERE Prog IS NULL");
                using (OleDbCommand nullProgCommand = new OleDbCommand(queryUpdProg, con))
                    nullProgCommand.ExecuteNonQuery();
            }
            catch (Exception e)
            {
                MessageBox.Show("UpdateProg - ExecuteNonQuery Error\nSqlString := " + queryUpdProg);
                throw e;
            }
        }

        /// <summary>
        /// Inserts each legend row under the given legend name. OLE DB binds "?" markers by
        /// position, so the parameters must be added in the same order as the column list.
        /// </summary>
        internal static bool WriteLegendRow(ref DataTable legend, OleDbConnection con, string tablename, string legendname)
        {
            try
            {
                using (OleDbCommand cmd = new OleDbCommand())
                {
                    cmd.Connection = con;

                    cmd.CommandType = CommandType.Text;
                    for (int i = 0; i < legend.Rows.Count; i++)
                    {
                        cmd.CommandText = string.Format("INSERT INTO " + tablename + " ([name], [prog], [color], [from], [to], [tag], [number])" +
                            "VALUES (?, ?, ?, ?, ?, ?, ?)");

                        DataRow row = legend.Rows[i];
                        // CheckRow changes the same DataRow object fetched above, so an open first
                        // "from" or last "to" is written as an infinity.
                        CheckRow(ref legend , ref i);

                        cmd.Parameters.Clear();
                        cmd.Parameters.Add(new OleDbParameter("@name", OleDbType.VarChar)).Value = legendname;
                        cmd.Parameters.Add(new OleDbParameter("@prog", OleDbType.Integer)).Value = row["prog"];
                        cmd.Parameters.Add(new OleDbParameter("@color", OleDbType.VarChar)).Value = row["color"];
                        // Only OleDbException is caught, so a conversion error, such as an empty
                        // bound in a middle row, propagates to the caller.
                        cmd.Parameters.Add(new OleDbParameter("@from", OleDbType.Double)).Value = Convert.ToDouble(row["from"], CultureInfo.InvariantCulture);
                        cmd.Parameters.Add(new OleDbParameter("@to", OleDbType.Double)).Value = Convert.ToDouble(row["to"], CultureInfo.InvariantCulture);
                        cmd.Parameters.Add(new OleDbParameter("@tag", OleDbType.VarChar)).Value = row["tag"];
                        cmd.Parameters.Add(new OleDbParameter("@number", OleDbType.Integer)).Value = row["number"];
                        cmd.ExecuteNonQuery();
                    }
                }
            }
            catch (OleDbException oledbE)
            {
                MessageBox.Show(oledbE.Message);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Loads the named legend's rows in prog order into dtLegend and, as a second copy, into
        /// dtLegendBAK. Both tables are cleared first so that Fill does not append to earlier
        /// contents. A null name is searched as empty text.
        /// </summary>
        internal static bool GetNamedLegend(OleDbConnection con, string name, ref string msg)
        {
            string queryLoadLegend = "SELECT [prog], [color], [from], [to], [tag], [number] " +
                                     "FROM LegendRow2 " +  
                                     "WHERE [name] = ? " +
                                     "ORDER BY [prog] ASC";
            try
            {
                OleDbDataAdapter dataAdap = new OleDbDataAdapter();
                dataAdap.TableMappings.Add("LegendRow2", "dtLegend");
                using (OleDbCommand cmdx = new OleDbCommand(queryLoadLegend, con))
                {
                    cmdx.CommandType = CommandType.Text;
                    cmdx.Parameters.AddWithValue("@name", name ?? string.Empty);
                    dataAdap.SelectCommand = cmdx;
                    LegendEditorDlg.dsLegend.Tables["dtLegend"].Clear();
                    LegendEditorDlg.dsLegend.Tables["dtLegendBAK"].Clear();
                    dataAdap.Fill(LegendEditorDlg.dsLegend, "dtLegend");
                    dataAdap.Fill(LegendEditorDlg.dsLegend, "dtLegendBAK");
                }
                DataTable lstDist = LegendEditorDlg.dsLegendData.Tables["dtLegendData"];
                // After loading, each row's number is recomputed from the current data table and
                // field, so the stored counts are not used.
                foreach(DataRow row in LegendEditorDlg.dsLegend.Tables["dtLegend"].Rows)
                    row["number"] = calcNumberCell(row, ref lstDist, LegendEditorDlg.m_fieldName);
                return true;
            }
            catch (OleDbException oledbE)
            {
                msg = oledbE.Message;
                return false;
            }
        }

        /// <summary>
        /// Lists legends whose legname starts with name, using LIKE with a trailing "%", or lists
        /// all legends when name is empty. On a database error the message is shown and an empty
        /// table is returned.
        /// </summary>
        internal static DataTable LoadLegendInfo(OleDbConnection con, string name)
        {
            DataTable lstInfo = new DataTable();
            string query = "select * from Legend2";
            if (!string.IsNullOrEmpty(name))
            {
                query += " where [legname] like ?";
            }
            query += " order by [legname]";
            try
            {
                OleDbDataAdapter adap = new OleDbDataAdapter(query, con);
                if (!string.IsNullOrEmpty(name))
                    adap.SelectCommand.Parameters.AddWithValue("@legname", name + "%");
                adap.Fill(lstInfo);
            }
            catch (OleDbException oledbE)
            {
                MessageBox.Show(oledbE.Message);
            }
            return lstInfo;
        }

        /// <summary>
        /// Deletes every row of the table and returns false only on an OleDbException.
        /// </summary>
        internal static bool ClearTable(ref OleDbConnection con, string tablename)
        {
            string queryDelTable = string.Format("delete* from " + tablename);

            try
            {
                if (!string.IsNullOrEmpty(queryDelTable))
                {
                    using (OleDbCommand delTableCmnd =
                           new OleDbCommand(queryDelTable, con))
                    {
                        delTableCmnd.ExecuteNonQuery();
                    }
                }
            }
            catch (OleDbException oledbE)
            {
                MessageBox.Show(oledbE.Message);
                return false;
            }
            return true;
        }

        /// <summary>
        /// An empty bound is allowed only at the open ends. An empty from on row 0 becomes negative
        /// infinity and an empty to on the last row becomes positive infinity; in a three-row table
        /// an empty to on row 1 returns false. The from check runs first, and i is never changed.
        /// </summary>
        internal static bool CheckRow(ref DataTable legend, ref int i)
        {
            if(string.IsNullOrEmpty(legend.Rows[i]["from"].ToString()))
            {
                if (i == 0)
                    legend.Rows[0]["from"] = Double.NegativeInfinity;
                else
                    return false;
            }
            if (string.IsNullOrEmpty(legend.Rows[i]["to"].ToString()))
            {
                if (i == (legend.Rows.Count - 1))
                    legend.Rows[i]["to"] = Double.PositiveInfinity;
                else
                    return false;
            }



            return true;

        }
        /// <summary>
        /// Stops at the first invalid row, but rows checked before it keep any infinities already
        /// filled in.
        /// </summary>
        internal static bool CheckRows(ref DataTable legend)
        {
            for (int i = 0; i < legend.Rows.Count; i++)
            {
                if (!CheckRow(ref legend, ref i))
                    return false;
            }

            return true;
        }
    }
}

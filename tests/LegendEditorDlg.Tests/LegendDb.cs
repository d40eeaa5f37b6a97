/*
 * Gives each test a new database: a temporary file, opened through OleDbConnection, in which every
 * CREATE statement from Legend.sql beside the test binaries has been run, so all tables start
 * empty. Dispose closes the connection and deletes the file. Exec runs a statement. Rows reads a
 * query as one '|'-joined string per row. Answer runs a UI action while it answers, in turn, each
 * box the action opens.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace LegendEditor.Tests
{
    /// <summary>
    /// A fresh database made from the schema for each test, and the dialog's boxes answered.
    /// </summary>
    public abstract class LegendDb : IDisposable
    {
        /// <summary>
        /// GetTempFileName creates the file empty; SQLite opens an empty file as an empty database.
        /// </summary>
        private readonly string file = Path.GetTempFileName();
        protected readonly OleDbConnection con;

        protected LegendDb()
        {
            con = new OleDbConnection("Provider=Microsoft.ACE.OLEDB.12.0;Data Source=" + file);
            con.Open();
            // Statements are split at every ';'. Only chunks containing "CREATE" (case-sensitive)
            // are run, which skips the empty tail after the last ';'.
            foreach (string ddl in File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Legend.sql")).Split(';'))
            {
                if (ddl.Contains("CREATE"))
                    Exec(ddl);
            }
        }

        public void Dispose()
        {
            con.Dispose();
            File.Delete(file);
        }

        protected void Exec(string sql)
        {
            using (OleDbCommand cmd = new OleDbCommand(sql, con))
                cmd.ExecuteNonQuery();
        }

        protected string[] Rows(string sql)
        {
            DataTable table = new DataTable();
            new OleDbDataAdapter(sql, con).Fill(table);
            // Each value goes through its own ToString in the current culture, so a double 1.5
            // reads "1,5" under it-IT.
            return table.Rows.Cast<DataRow>().Select(r => string.Join("|", r.ItemArray)).ToArray();
        }

        /// <summary>
        /// Runs action while a timer gives each box that it opens the next answer (Cancel when none is left),
        /// and returns the boxes' captions.
        /// </summary>
        protected static List<string> Answer(Action action, params DialogResult[] answers)
        {
            List<string> captions = new List<string>();
            // A WinForms timer ticks on the UI thread only while messages are pumped, which is
            // what each box's modal loop does while action waits in it.
            Timer timer = new Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                foreach (Form box in Application.OpenForms)
                {
                    // The list form itself and boxes that already have a result are skipped, and
                    // only one box is answered per tick.
                    if (box is LegendEditorList || box.DialogResult != DialogResult.None)
                        continue;
                    captions.Add(box.Text);
                    // With answers Yes, OK, the first box gets Yes, the second gets OK, and any
                    // third gets Cancel.
                    box.DialogResult = captions.Count <= answers.Length ? answers[captions.Count - 1] : DialogResult.Cancel;
                    return;
                }
            };
            timer.Start();
            try
            {
                action();
            }
            finally
            {
                // Disposing the timer stops it, so no late tick answers forms belonging to a later
                // test.
                timer.Dispose();
            }
            // Captions come back in the order the boxes appeared; the list is empty when the
            // action opened none.
            return captions;
        }
    }
}

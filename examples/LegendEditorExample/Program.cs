// Plays the CAD host: opens the project database, hands the saved-legends dialog the data to classify and the
// legend last applied to it, and shows the dialog again while it closes with OK, printing the legend each time.
using System;
using System.Data;
using System.Data.OleDb;
using System.Windows.Forms;

namespace LegendEditor
{
    internal static class Program
    {
        [STAThread]
        private static int Main(string[] args)
        {
            // At least the database, table and field are needed; with fewer, the usage line is
            // printed and exit code 2 is returned before anything is opened.
            if (args.Length < 3)
            {
                Console.Error.WriteLine("LegendEditorExample <database> <table> <field> [mode: 0 normal, 1 new legend, 2 rename]");
                return 2;
            }

            using (OleDbConnection con = new OleDbConnection("Provider=Microsoft.ACE.OLEDB.12.0;Data Source=" + args[0]))
            {
                con.Open();
                // The field name is stored before the data is read, so that the dialog can find
                // the one column that the next SELECT brings into dtLegendData.
                LegendEditorDlg.m_fieldName = args[2];
                new OleDbDataAdapter($"SELECT [{args[2]}] FROM [{args[1]}]", con)
                    .Fill(LegendEditorDlg.dsLegendData.Tables["dtLegendData"]);
                // dtLegend is filled in prog order with the last legend applied, before any dialog
                // opens, so the first dialog starts from that legend.
                new OleDbDataAdapter("SELECT [prog], [color], [from], [to], [tag], [number] FROM LegendRowLast2 ORDER BY [prog]", con)
                    .Fill(LegendEditorDlg.dsLegend.Tables["dtLegend"]);

                // The mode defaults to 0; a non-numeric fourth argument makes int.Parse throw.
                int mode = args.Length > 3 ? int.Parse(args[3]) : 0;
                // Each pass builds a fresh dialog. OK prints the legend and reopens it; any other
                // result ends the loop.
                while (ShowList(con, mode) == DialogResult.OK)
                {
                    Console.WriteLine($"{LegendEditorDlg.LegendName}: {LegendEditorDlg.legType.lable} ({LegendEditorDlg.legType.cod}), precision {LegendEditorDlg.m_precision}");
                    foreach (DataRow row in LegendEditorDlg.dsLegend.Tables["dtLegend"].Rows)
                        Console.WriteLine(string.Join("\t", row.ItemArray));
                }
            }
            return 0;
        }

        private static DialogResult ShowList(OleDbConnection con, int mode)
        {
            // A form shown with ShowDialog is not disposed when it closes, so the using frees it.
            using (LegendEditorList list = new LegendEditorList(con, mode))
                return list.ShowDialog();
        }
    }
}

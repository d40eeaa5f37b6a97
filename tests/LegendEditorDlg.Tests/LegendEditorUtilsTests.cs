/*
 * Calls the legend utilities directly against a fresh database: CheckRow on rows with open ends,
 * then writing, clearing and applying a legend to a data table. The assembly attribute stops xUnit
 * from running test classes in parallel in this assembly, since all of them share
 * LegendEditorDlg's static state.
 */
using System;
using System.Data;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace LegendEditor.Tests
{
    public class LegendEditorUtilsTests : LegendDb
    {
        [Fact]
        public void OpenEndsBecomeInfinitiesOnlyAtTheEnds()
        {
            // Clone copies the columns with no rows, so the shared dtLegend is left untouched.
            DataTable legend = LegendEditorDlg.dsLegend.Tables["dtLegend"].Clone();
            legend.Rows.Add(1, "255,0,0", DBNull.Value, 10.0, "a", 0);
            legend.Rows.Add(2, "0,255,0", DBNull.Value, 20.0, "b", 0);
            legend.Rows.Add(3, "0,0,255", 20.0, DBNull.Value, "c", 0);

            // Only an end may be open: a null from on the first row becomes -Infinity and a null
            // to on the last becomes +Infinity. The middle row's null from is expected to make
            // CheckRow return false.
            int first = 0, middle = 1, last = 2;
            Assert.True(LegendEditorUtils.CheckRow(ref legend, ref first));
            Assert.Equal(double.NegativeInfinity, legend.Rows[0]["from"]);
            Assert.False(LegendEditorUtils.CheckRow(ref legend, ref middle));
            Assert.True(LegendEditorUtils.CheckRow(ref legend, ref last));
            Assert.Equal(double.PositiveInfinity, legend.Rows[2]["to"]);
        }

        [Fact]
        public void ApplyWritesTheLastLegendAndGivesEachDataRowTheProgOfItsLegendRow()
        {
            // ClearTable and UpdateProg take the connection by ref, and a readonly field cannot be
            // passed by ref outside a constructor, hence the local copy.
            OleDbConnection c = con;
            DataTable legend = LegendEditorDlg.dsLegend.Tables["dtLegend"].Clone();
            legend.Rows.Add(1, "255,0,0", DBNull.Value, 10.0, "basso", 0);
            legend.Rows.Add(2, "0,0,255", 10.0, 20.0, "alto", 0);
            Assert.True(LegendEditorUtils.WriteLegendRow(ref legend, con, "LegendRowLast2", "prima"));
            Assert.True(LegendEditorUtils.ClearTable(ref c, "LegendRowLast2"));
            // Only the "ultima" rows are expected to remain, so ClearTable must have emptied
            // LegendRowLast2 between the two writes.
            Assert.True(LegendEditorUtils.WriteLegendRow(ref legend, con, "LegendRowLast2", "ultima"));
            Assert.Equal(new[] { "ultima", "ultima" }, Rows("SELECT name FROM LegendRowLast2"));

            Exec("CREATE TABLE Dati (val DOUBLE, Prog INT)");
            Exec("INSERT INTO Dati VALUES (5, NULL), (10, NULL), (15, NULL), (25, NULL)");
            Func<LegendEditorDlg.LegType, string> apply = type =>
            {
                LegendEditorDlg.legType.cod = type;
                Exec("UPDATE Dati SET Prog = NULL");
                LegendEditorUtils.UpdateProg(ref legend, "Dati", "val", ref c);
                return string.Join(",", Rows("SELECT Prog FROM Dati ORDER BY val"));
            };
            // Quantile puts 5 in band 1 (below 10), 10 and 15 in band 2 (10 to 20) and 25 in none,
            // giving -1. Unique matches only a value equal to a row's from, so only 10 gets 2.
            // Single gives every row 0.
            Assert.Equal("1,2,2,-1", apply(LegendEditorDlg.LegType.Quantile));
            Assert.Equal("-1,2,-1,-1", apply(LegendEditorDlg.LegType.Unique));
            Assert.Equal("0,0,0,0", apply(LegendEditorDlg.LegType.Single));
        }
    }
}

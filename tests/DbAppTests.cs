/*
 * Tests load publishers and titles into MyDataSet through Component1.Fill, and drive Form1's
 * buttons while reading its private controls by reflection. Two tests change the pubs schema
 * through Execute and undo it in finally blocks, so each later test sees the original tables.
 */
using System;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DbApp;
using DbDll;
using Npgsql;
using Xunit;

// Runs on the rows of DbDll/pubs.sql, served by stubs/pubs-server; one class, so one test at a time.
public class DbAppTests{
    [Fact]
    public void FillLoadsEveryPublisherAndTitle(){
        MyDataSet ds = new MyDataSet();
        new Component1().Fill(ds);
        // Sorting by pub_id makes the check independent of row order, and ItemArray compares every
        // column of each row.
        Assert.Equal(new[]{ new object[]{"0736", "桜川書房"}, new object[]{"0877", "青空出版"}, new object[]{"1389", "星野書店"} },
                     ds.Tables["publishers"].Select("", "pub_id").Select(r => r.ItemArray));
        // PC8888 has no price in the database, so its row must carry DBNull.Value rather than a
        // number.
        Assert.Equal(new[]{ new object[]{"0736", "BU1032", "はじめてのデータベース", 2980.00m},
                            new object[]{"0736", "BU1111", "表計算の基本", 1800.00m},
                            new object[]{"0736", "PC8888", "ネットワーク入門", DBNull.Value},
                            new object[]{"0877", "PS2091", "心理学への招待", 2400.50m} },
                     ds.titles.Select("", "title_id").Select(r => r.ItemArray));
    }

    [Fact]
    public void PriceThatCannotConvertRaisesErrorAndThrowsNothing(){
        // A text column lets a non-numeric price be stored, so the failure happens when Fill
        // converts it, not in the database.
        Execute("ALTER TABLE titles ALTER COLUMN price TYPE text", null);
        try{
            Execute("UPDATE titles SET price = @word WHERE title_id = 'PC8888'", "たかい");
            string message = null;
            Component1 comp = new Component1();
            comp.Error += delegate(string msg){ message = msg; };
            comp.Fill(new MyDataSet());
            // Fill must report the failure through its Error event; any exception escaping it
            // would fail the test.
            Assert.Equal("書籍データの読み込みに失敗しました。", message);
        }finally{
            // The price is cleared first because the cast to numeric on the next line would fail
            // on the stored word.
            Execute("UPDATE titles SET price = NULL WHERE title_id = 'PC8888'", null);
            Execute("ALTER TABLE titles ALTER COLUMN price TYPE numeric USING price::numeric", null);
        }
    }

    [Fact]
    public void DatabaseErrorRaisesErrorAndKeepsWhatLoaded(){
        // With titles renamed only the titles query fails, while publishers still loads.
        Execute("ALTER TABLE titles RENAME TO titles_away", null);
        try{
            string message = null;
            Component1 comp = new Component1();
            comp.Error += delegate(string msg){ message = msg; };
            MyDataSet ds = new MyDataSet();
            comp.Fill(ds);
            Assert.Contains("titles", message);
            // Rows filled before the failure stay in the set: all 3 publishers.
            Assert.Equal(3, ds.Tables["publishers"].Rows.Count);
        }finally{
            Execute("ALTER TABLE titles_away RENAME TO titles", null);
        }
    }

    [Fact]
    public void FormShowsFirstPublisherAndItsTitles(){
        using(Form1 form = new Form1()){
            // The assertions run right after Show, so the form's data must be in place by then.
            form.Show();
            Assert.Equal("桜川書房", ((TextBox)Field(form, "txtPubName")).Text);
            AssertPublisher(form, "0736", "BU1032", "BU1111", "PC8888");
        }
    }

    [Fact]
    public void ButtonsStepThroughPublishersAndTheGridFollows(){
        using(Form1 form = new Form1()){
            form.Show();
            Button next = (Button)Field(form, "btnNext"), prev = (Button)Field(form, "btnPrev");
            next.PerformClick();
            AssertPublisher(form, "0877", "PS2091");
            next.PerformClick();
            // Publisher 1389 has no titles, so its grid view is empty.
            AssertPublisher(form, "1389");
            next.PerformClick();
            // A click past the last publisher leaves the position unchanged, as does the click
            // before the first one.
            AssertPublisher(form, "1389");
            prev.PerformClick();
            prev.PerformClick();
            AssertPublisher(form, "0736", "BU1032", "BU1111", "PC8888");
            prev.PerformClick();
            AssertPublisher(form, "0736", "BU1032", "BU1111", "PC8888");
        }
    }

    static object Field(Form1 form, string name){
        // Reads a private instance field by name.
        return typeof(Form1).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
    }

    static void AssertPublisher(Form1 form, string pubId, params string[] titleIds){
        Assert.Equal(pubId, ((TextBox)Field(form, "txtPubId")).Text);
        DataView view = (DataView)((DataGrid)Field(form, "dgridTitles")).DataSource;
        // The ids are sorted before comparison, so callers must list them in ascending order.
        Assert.Equal(titleIds, view.Cast<DataRowView>().Select(r => (string)r["title_id"]).OrderBy(id => id));
    }

    static void Execute(string sql, string word){
        using(NpgsqlConnection connection = new NpgsqlConnection("Host=localhost;Database=pubs;Username=sa"))
        using(NpgsqlCommand command = new NpgsqlCommand(sql, connection)){
            // The word is bound to @word only when given.
            if(word != null) command.Parameters.AddWithValue("word", word);
            connection.Open();
            command.ExecuteNonQuery();
        }
    }
}

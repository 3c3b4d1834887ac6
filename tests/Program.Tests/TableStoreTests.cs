/*
 * Tests a file-backed table store by opening a WorkDatabase named "shop" in a temporary folder
 * unique to each test, defining an items table through TableSchema and reading and writing rows
 * through IActionTarget. Define builds six columns and a name/price pair index, Store fills and
 * commits one row and returns its id, and Ids sorts the ids of a search result and disposes the
 * result. Most tests close the database and open it again to check what was kept on disk, for
 * example in the shop.items file. Dispose deletes the folder with everything in it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Game.Work;
using Schema;
using Xunit;

namespace Program.Tests
{
    /// <summary>
    /// xUnit creates a new instance for each test, so each test gets its own folder and no test
    /// sees another's files.
    /// </summary>
    public class TableStoreTests : IDisposable
    {
        /// <summary>
        /// The "N" format gives 32 hex digits with no hyphens, so the folder name is unique and
        /// safe to use as a path.
        /// </summary>
        private readonly string folder = Path.Combine(Path.GetTempPath(), "tablestore-" + Guid.NewGuid().ToString("N"));

        public void Dispose()
        {
            if (Directory.Exists(this.folder))
            {
                Directory.Delete(this.folder, true);
            }
        }

        /// <summary>
        /// The caller owns the returned database and closes it before opening the folder again.
        /// </summary>
        private WorkDatabase Open()
        {
            var db = new WorkDatabase(this.folder, "shop");
            db.Open();
            return db;
        }

        /// <summary>
        /// The third AddColumn argument is true only for name; after a reopen, name is indexed and
        /// price is not.
        /// </summary>
        private static IActionTarget Define(WorkDatabase db)
        {
            TableSchema items = db.Store.GetTable("items");
            items.AddColumn("Id", ColumnType.Integer, false);
            items.AddColumn("name", ColumnType.Text, true);
            items.AddColumn("alias", ColumnType.Text, false);
            items.AddColumn("price", ColumnType.Double, false);
            items.AddColumn("made", ColumnType.Date, false);
            items.AddColumn("photo", ColumnType.Binary, false);
            items.AddPairIndex("name", "price");
            return db.GetTarget("items");
        }

        /// <summary>
        /// The made date uses the price as its day of month, so prices must truncate to 1 through
        /// 31 (1.5 gives day 1); other values make the DateTime constructor throw. The photo is set
        /// only when given, so rows without one read back null.
        /// </summary>
        private static int Store(IActionTarget table, string name, double price, byte[] photo = null)
        {
            table.SetColumnValue("name", name);
            table.SetColumnValue("alias", name);
            table.SetColumnValue("price", price);
            table.SetColumnValue("made", new DateTime(2020, 1, (int)price));
            if (photo != null)
            {
                table.SetColumnValue("photo", new MemoryStream(photo));
            }
            table.Commit();
            // Read after Commit: on a new table the first row gets id 0 and the second id 1.
            return table.CurrentId();
        }

        private static int[] Ids(ActionDelegate found)
        {
            // Disposes the search result once it has been read, and sorts the ids so that
            // assertions do not depend on the order of results.
            using (found)
            {
                return found.Cast<IStorage>().Select(row => row.GetInt("Id")).OrderBy(id => id).ToArray();
            }
        }

        [Fact]
        public void SchemaIsSavedAndReadBackWhenTheDatabaseOpensAgain()
        {
            WorkDatabase db = this.Open();
            Store(Define(db), "apple", 1);
            // Closing writes the schema, and the reopen below reads it back.
            db.Close();

            db = this.Open();
            TableSchema items = db.Store.GetTable("items");
            Assert.True(items.IsIndexed("name"));
            Assert.False(items.IsIndexed("price"));
            Assert.True(items.HasPairIndex("name", "price"));
            Assert.Equal(ColumnType.Double, items.GetColumn("price").GetColumnType());
            IActionTarget table = db.GetTarget("items");
            // The same table name returns the same target instance.
            Assert.Same(table, db.GetTarget("items"));
            Assert.Equal(1, table.Count);
            Assert.Equal(1.0, table.FindFirst("name", "apple").GetDouble("price"));
            // After a reopen with one stored row (id 0), the next id is 1.
            Assert.Equal(1, items.NextId());
            db.Close();
        }

        [Fact]
        public void RowsAreStoredReadBackEditedAndCleared()
        {
            WorkDatabase db = this.Open();
            IActionTarget table = Define(db);
            Assert.Equal(0, Store(table, "apple", 1, new byte[] { 1, 2, 3 }));
            Assert.Equal(1, Store(table, "pear", 2));
            Assert.Equal(2, table.Count);

            IStorage apple = (IStorage)table.GetAll()[0];
            Assert.Equal("apple", apple.GetString("name"));
            Assert.Equal(0, apple.GetInt("Id"));
            Assert.Equal(new DateTime(2020, 1, 1), apple.GetDate("made"));
            // The photo is read twice to show that each GetStream call returns the full content
            // again.
            Assert.Equal(new byte[] { 1, 2, 3 }, ((MemoryStream)CopyOf(apple.GetStream("photo"))).ToArray());
            Assert.Equal(new byte[] { 1, 2, 3 }, ((MemoryStream)CopyOf(apple.GetStream("photo"))).ToArray());
            Assert.Null(((IStorage)table.GetAll()[1]).GetValue("photo"));

            // SetValue changes only the in-memory row until Revert or Save: Revert brings back the
            // saved 1.0, and after Save the int 7 reads back as the double 7.0.
            apple.SetValue("price", 5.0);
            Assert.Equal(5.0, apple.GetDouble("price"));
            apple.Revert();
            Assert.Equal(1.0, apple.GetDouble("price"));
            apple.SetValue("price", 7);
            apple.Save();
            Assert.Equal(7.0, apple.GetDouble("price"));
            // The pair search finds the saved price, so Save also updates the name/price index.
            Assert.Equal(new[] { 0 }, Ids(table.SearchByColumns("name", "apple", "price", 7.0)));
            db.Close();

            db = this.Open();
            table = db.GetTarget("items");
            apple = table.FindFirst("name", "apple");
            Assert.Equal(7.0, apple.GetDouble("price"));
            Assert.Equal(new byte[] { 1, 2, 3 }, ((MemoryStream)CopyOf(apple.GetStream("photo"))).ToArray());
            Assert.Equal(2, table.Count);
            table.Clear();
            Assert.Equal(0, table.Count);
            Assert.Null(table.FindFirst("name", "apple"));
            db.Close();

            // Reopening shows that Clear also removed the rows from disk.
            Assert.Equal(0, this.Open().GetTarget("items").Count);
        }

        private static Stream CopyOf(Stream stream)
        {
            // Copies into memory and disposes the source. The copy's position is left at its end,
            // which ToArray ignores.
            var copy = new MemoryStream();
            using (stream)
            {
                stream.CopyTo(copy);
            }
            return copy;
        }

        [Fact]
        public void RowsAreFoundByColumnPairRangeAndFirstMatch()
        {
            WorkDatabase db = this.Open();
            IActionTarget table = Define(db);
            Store(table, "apple", 1);
            Store(table, "apple", 2);
            Store(table, "apple", 3);
            Store(table, "pear", 2);

            // Rows 0 to 2 are apples and row 3 is the pear. The unindexed alias column returns the
            // same matches as the indexed name column, Prefix matches "ap" and Contains matches
            // "ea" only in "pear".
            int[] apples = Ids(table.SearchColumn("name", "apple", ComparisonOperator.Equal, MatchMode.Exact));
            Assert.Equal(new[] { 0, 1, 2 }, apples);
            Assert.Equal(apples, Ids(table.SearchColumn("alias", "apple", ComparisonOperator.Equal, MatchMode.Exact)));
            Assert.Equal(apples, Ids(table.SearchColumn("name", "ap", ComparisonOperator.Equal, MatchMode.Prefix)));
            Assert.Equal(new[] { 3 }, Ids(table.SearchColumn("name", "apple", ComparisonOperator.NotEqual, MatchMode.Exact)));
            Assert.Equal(new[] { 3 }, Ids(table.SearchColumn("alias", "ea", ComparisonOperator.Equal, MatchMode.Contains)));

            // The order of the two columns does not matter, and a pair with no match gives an
            // empty result instead of an error.
            Assert.Equal(new[] { 1 }, Ids(table.SearchByColumns("name", "apple", "price", 2)));
            Assert.Equal(new[] { 1 }, Ids(table.SearchByColumns("price", 2, "name", "apple")));
            Assert.Empty(Ids(table.SearchByColumns("name", "plum", "price", 2)));
            Assert.Empty(Ids(table.SearchByColumns("price", 9, "name", "apple")));

            // The range includes both ends: prices 1 and 2 match ids 0 and 1, and 1.5 to 3 matches
            // ids 1 and 2.
            Assert.Equal(new[] { 0, 1 }, Ids(table.SearchRange("name", "apple", "price", 1, 2)));
            Assert.Equal(new[] { 0, 1 }, Ids(table.SearchRange("alias", "apple", "price", 1, 2)));
            Assert.Equal(new[] { 1, 2 }, Ids(table.SearchRange("name", "apple", "price", 1.5, 3)));
            // Equal matches rows whose price is either 2 or 3, and NotEqual matches the rest.
            Assert.Equal(new[] { 1, 2, 3 }, Ids(table.SearchWithOperator("price", 2, 3, ComparisonOperator.Equal)));
            Assert.Equal(new[] { 0 }, Ids(table.SearchWithOperator("price", 2, 3, ComparisonOperator.NotEqual)));

            Assert.Equal(2.0, table.FindFirst("name", "pear").GetDouble("price"));
            Assert.Null(table.FindFirst("alias", "plum"));
            // No row stored a photo, so Equal matches all four rows and NotEqual matches none.
            Assert.Empty(Ids(table.SearchByOperator("photo", ComparisonOperator.NotEqual)));
            Assert.Equal(4, Ids(table.SearchByOperator("photo", ComparisonOperator.Equal)).Length);
            db.Close();
        }

        [Fact]
        public void SchemaChangesTakeEffectAndAreKeptAcrossReopening()
        {
            WorkDatabase db = this.Open();
            IActionTarget table = Define(db);
            TableSchema items = db.Store.GetTable("items");
            Store(table, "apple", 1);
            Store(table, "pear", 2);
            IStorage pear = table.FindFirst("name", "pear");

            items.DropIndex("name");
            Assert.False(items.IsIndexed("name"));
            // Searches still work on a column whose index was dropped.
            Assert.Equal(new[] { 1 }, Ids(table.SearchColumn("name", "pear", ComparisonOperator.Equal, MatchMode.Exact)));
            items.RemovePairIndex("name", "price");
            Assert.False(items.HasPairIndex("name", "price"));
            // The dropped pair index can no longer be looked up under its key "price#name".
            Assert.Throws<IndexMissingException>(() => ((TableStore)table).FindIndex("price#name", out _));
            Assert.Equal(new[] { 1 }, Ids(table.SearchByColumns("name", "pear", "price", 2)));
            // After the column is removed, existing rows read null for it, searches on it return
            // nothing, and new rows do not get it.
            items.RemoveColumn("alias");
            Assert.Null(pear.GetValue("alias"));
            Assert.Empty(Ids(table.SearchColumn("alias", "pear", ComparisonOperator.Equal, MatchMode.Exact)));
            Store(table, "plum", 3);
            Assert.Null(table.FindFirst("name", "plum").GetValue("alias"));
            Assert.Equal(3, items.NextId());
            items.ResetNextId();
            Assert.Equal(0, items.NextId());
            db.Close();
            // After Close, the saved table file no longer mentions the removed column.
            Assert.DoesNotContain("alias", File.ReadAllText(Path.Combine(this.folder, "shop.items")));

            db = this.Open();
            items = db.Store.GetTable("items");
            Assert.False(items.IsIndexed("name"));
            Assert.False(items.HasPairIndex("name", "price"));
            // After the reset and a reopen, the next id reads 1, not 0 or 3.
            Assert.Equal(1, items.NextId());
            table = db.GetTarget("items");
            Assert.Null(table.FindFirst("name", "apple").GetValue("alias"));
            db.Close();
        }

        [Fact]
        public void SchemaErrorsAreReported()
        {
            WorkDatabase db = this.Open();
            IActionTarget table = Define(db);
            TableSchema items = db.Store.GetTable("items");
            // Each schema or row call that names an unknown column throws ColumnMissingException,
            // and duplicates throw their own exception types.
            Assert.Throws<DuplicateColumnException>(() => items.AddColumn("name", ColumnType.Text, false));
            Assert.Throws<ColumnMissingException>(() => items.GetColumn("colour"));
            Assert.Throws<ColumnMissingException>(() => items.RemoveColumn("colour"));
            Assert.Throws<ColumnMissingException>(() => items.AddPairIndex("name", "colour"));
            Assert.Throws<ColumnMissingException>(() => table.SetColumnValue("colour", 1));
            Assert.Throws<ColumnMissingException>(() => table.SearchColumn("colour", 1, ComparisonOperator.Equal, MatchMode.Exact));
            Assert.Throws<ColumnMissingException>(() => table.SearchByColumns("colour", 1, "name", "pear"));
            Assert.Throws<IndexMissingException>(() => items.DropIndex("price"));
            // name cannot be removed, and the name/price pair cannot be added again, because both
            // columns are already in a pair index.
            Assert.Throws<ColumnInUseException>(() => items.RemoveColumn("name"));
            Assert.Throws<ColumnInUseException>(() => items.AddPairIndex("name", "price"));
            // Removing a pair index needs the columns in the order they were added, unlike
            // SearchByColumns.
            Assert.Throws<PairIndexMissingException>(() => items.RemovePairIndex("price", "name"));
            db.Close();

            db = this.Open();
            // After a column is added on reopen, the first GetTarget throws IntegrityException and
            // the next call returns a target with no rows.
            db.Store.GetTable("items").AddColumn("thumb", ColumnType.Binary, true);
            Assert.Throws<IntegrityException>(() => db.GetTarget("items"));
            Assert.Equal(0, db.GetTarget("items").Count);
            db.Close();
        }

        [Fact]
        public void AFailedSearchLeavesTheTableFreeForOtherCallers()
        {
            WorkDatabase db = this.Open();
            IActionTarget table = Define(db);
            Store(table, "apple", 1);
            Assert.Throws<ColumnMissingException>(() => table.SearchRange("colour", 1, "price", 1, 2));
            Assert.Throws<ColumnMissingException>(() => table.SearchWithOperator("colour", 1, 2, ComparisonOperator.Equal));
            Assert.Throws<ColumnMissingException>(() => table.SearchByOperator("colour", ComparisonOperator.Equal));
            Assert.Throws<ColumnMissingException>(() => table.SearchByColumns("colour", 1, "colour", 1));
            // Runs a search on another thread, which would hang if a failed search had left the
            // table held. Wait returns false after 5 s, so the assertion fails instead of blocking
            // the test run.
            Assert.True(Task.Run(() => Ids(table.SearchColumn("name", "apple", ComparisonOperator.Equal, MatchMode.Exact))).Wait(5000));
            db.Close();
        }
    }
}

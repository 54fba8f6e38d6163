/*
 * Tests how the object mapper handles relations on a throwaway SQLite file. The constructor
 * creates a folder table, a leaf table and a link table, then stores one folder, two leaves that
 * point at it and one link row from the folder to the first leaf. The first test shows that a
 * plain query leaves the folder's list empty while Level(2) fills it, and that a link row resolves
 * to its target leaf. The second test expects a depth-1 recursive delete, which would leave the
 * leaves behind, to throw, and a depth-2 delete to empty both tables.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using PrilaVia.Data;
using PrilaVia.Data.Exceptions;
using PrilaVia.Data.Linq;
using Xunit;

namespace TellaLin.Tests.Data
{
    /// <summary>
    /// Stored in DT_FOLDER, and its Leaves list is filled from DT_LEAF rows whose FolderId matches
    /// this folder's Id.
    /// </summary>
    [Table("DT_FOLDER")]
    public class DtFolder : ValueObject
    {
        [PropertyName("NAME")]
        public string Name { get; set; }

        /// <summary>
        /// The list starts empty, so a folder loaded without a deeper level still has a usable,
        /// empty Leaves list.
        /// </summary>
        [OneToMany(typeof(DtLeaf), "FolderId")]
        public List<DtLeaf> Leaves { get; set; } = new List<DtLeaf>();
    }

    [Table("DT_LEAF")]
    public class DtLeaf : ValueObject
    {
        /// <summary>
        /// Its FOLDER_ID column refers to the folder's Id, and the DDL below repeats this as a NOT
        /// NULL reference.
        /// </summary>
        [PropertyName("FOLDER_ID"), ForeignKey(typeof(DtFolder), "Id")]
        public Guid FolderId { get; set; }
    }

    /// <summary>Lists, link rows and recursive deletes on SQLite, as the business layer's storages use them.</summary>
    public class RelationLoadingTests : IDisposable
    {
        private readonly ObjectMapper mapper;
        /// <summary>
        /// The folder's Id is read before it is saved, so the leaves built in the constructor can
        /// point at it.
        /// </summary>
        private readonly DtFolder folder = new DtFolder { Name = "f" };
        private readonly DtLeaf leaf;

        public RelationLoadingTests()
        {
            var persister = new SqlitePersister();
            persister.Connect(Path.Combine(Path.GetTempPath(), "tl-rel-" + Guid.NewGuid() + ".db"));
            mapper = new ObjectMapper(new UniversalFactory(), persister);
            // DT_LINK has just two text columns, ParentObject and Property; the link row inserted
            // below fills them with the folder id and the leaf id.
            foreach (var sql in new[] { "CREATE TABLE DT_FOLDER (Id TEXT PRIMARY KEY, NAME TEXT)",
                                        "CREATE TABLE DT_LEAF (Id TEXT PRIMARY KEY, FOLDER_ID TEXT NOT NULL REFERENCES DT_FOLDER(Id))",
                                        "CREATE TABLE DT_LINK (ParentObject TEXT, Property TEXT)" })
                mapper.Persister.Execute(sql);
            // The folder must be saved before the leaves, because their FOLDER_ID references it.
            leaf = new DtLeaf { FolderId = (Guid)folder.Id };
            mapper.FlatSave(folder);
            mapper.FlatSave(leaf);
            mapper.FlatSave(new DtLeaf { FolderId = (Guid)folder.Id });
            // Only the first leaf is linked, so the link-row query must return exactly that leaf.
            mapper.Persister.ExecuteWithParameter("INSERT INTO DT_LINK VALUES (@p01, @p02)", folder.Id.ToString(), leaf.Id.ToString());
        }

        [Fact]
        public void LevelFillsListsOfQueriedObjectsAndLinkRowsCarryTheirTarget()
        {
            // Without Level, the related rows are not loaded and Leaves stays the empty initial
            // list.
            Assert.Empty(mapper.Query<DtFolder>().Single().Leaves);
            // Level(2) reaches the related rows, so both leaves saved in the constructor are
            // loaded, giving a count of 2.
            Assert.Equal(2, mapper.Query<DtFolder>().Where(f => f.Name == "f").Level(2).Single().Leaves.Count);
            // The LinkBridge query reads DT_LINK by name and resolves the row's Property column to
            // the linked leaf.
            Assert.Equal(leaf.Id, mapper.Query<LinkBridge<DtFolder, DtLeaf>>("DT_LINK").Single().Client.Id);
        }

        [Fact]
        public void DeleteRecursiveDeletesChildrenOnlyWithinItsDepth()
        {
            // At depth 1 only the folder would be deleted while two leaves still reference it, so
            // the call must throw.
            Assert.ThrowsAny<SqlCoreException>(() => mapper.DeleteRecursive(folder, 1));
            // Depth 2 reaches the leaves as well, so afterwards both tables are counted as empty.
            mapper.DeleteRecursive(folder, 2);
            Assert.Equal(0, mapper.Count(typeof(DtLeaf), null) + mapper.Count(typeof(DtFolder), null));
        }

        public void Dispose() => mapper.Dispose();
    }
}

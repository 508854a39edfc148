/*
 * Tests that the NHibernate Repository and CachingRepository read and write dishes against a real
 * PostgreSQL server started by the PostgresServer class fixture. The constructor recreates the
 * schema, and xUnit builds a new instance per test, so each test starts on empty tables while
 * sharing one server. Each test opens and closes short sessions through Open and changes rows
 * behind the cache with Store and Sql. Cached data outlives any session, so the tests can check
 * what is served from the cache and what goes to the database.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Examples;
using jalneLio.Common.Domain.DAL;
using jalneLio.Common.Hibernate.DAL;
using NHibernate;
using NHibernate.Tool.hbm2ddl;
using Xunit;

namespace Tests.DataLayer
{
    public class CachingRepositoryTests : IClassFixture<PostgresServer>
    {
        private readonly PostgresServer server;

        public CachingRepositoryTests(PostgresServer server)
        {
            this.server = server;
            // Create(false, true) runs the drop and create scripts without echoing them, wiping
            // rows left by earlier tests.
            new SchemaExport(server.Configuration).Create(false, true);
        }

        [Fact]
        public void GetByIdMissesOnceThenServesTheCachedCopy()
        {
            var dishes = new CachingRepository<Dish>(new Repository<Dish, Guid>());
            Guid id;
            using (var session = Open())
            {
                // The first GetAll loads the cache from an empty table.
                Assert.Empty(dishes.GetAll(session));
                var tea = dishes.AddAsync(session, new Dish { Name = "Tea" }).Result;
                // Stored through a plain repository, so the cache does not learn of it.
                id = Store("Soup").Id;
                // The list still holds only the dish added through the cache, not the one written
                // beside it.
                Assert.Same(tea, dishes.GetAll(session).Single());
                // Exists does find the dish the cache never loaded.
                Assert.True(dishes.Exists(session, id));
                Assert.False(dishes.Exists(session, Guid.NewGuid()));
            }
            using (var session = Open())
                Assert.Equal("Soup", dishes.GetById(session, id).Name);
            // Deletes every row in the database but leaves the cache untouched.
            Sql("delete from dish");
            using (var session = Open())
            {
                // Both reads are answered from the cache, so the deleted rows still come back.
                Assert.Equal("Soup", dishes.GetById(session, id).Name);
                Assert.Equal(2, dishes.GetAll(session).Count);
            }
        }

        [Fact]
        public void LogicallyDeletedDishesAreLeftOutUnlessAskedFor()
        {
            var kept = Store("Kept");
            var deleted = Store("Gone", true);
            // Includes an unknown id, which is dropped from the results rather than failing.
            var ids = new[] { kept.Id, deleted.Id, Guid.NewGuid() };
            var repository = new Repository<Dish, Guid>();
            using (var session = Open())
                foreach (var reader in new IRepository<Dish>[] { repository, new CachingRepository<Dish>(repository) })
                {
                    Assert.Equal(new[] { "Kept" }, reader.GetByIds(session, ids).Select(d => d.Name));
                    // Passing true includes the logically deleted dish; GetAll includes it too.
                    Assert.Equal(2, reader.GetByIds(session, ids, true).Count);
                    Assert.Null(reader.TryGetById(session, deleted.Id, false));
                    Assert.Equal("Gone", reader.TryGetById(session, deleted.Id, true).Name);
                    Assert.Equal(2, reader.GetAll(session).Count);
                }
        }

        [Fact]
        public void UpdateAndRemoveWriteThroughToTheDatabase()
        {
            var soup = Store("Soup");
            var tea = Store("Tea");
            var dishes = new CachingRepository<Dish>(new Repository<Dish, Guid>());
            using (var session = Open())
            {
                var cached = dishes.GetById(session, soup.Id);
                cached.Price = 5m;
                dishes.Update(session, cached);
                // Changes made through the cache must reach the database, checked below through a
                // new session.
                dishes.Remove(session, tea.Id);
            }
            using (var session = Open())
            {
                Assert.Equal(5m, session.Get<Dish>(soup.Id).Price);
                Assert.Null(session.Get<Dish>(tea.Id));
                Assert.False(dishes.Exists(session, tea.Id));
            }
        }

        [Fact]
        public void ResetReloadsTheTable()
        {
            var soup = Store("Soup");
            var dishes = new CachingRepository<Dish>(new Repository<Dish, Guid>());
            using (var session = Open())
                Assert.Equal("Soup", dishes.GetById(session, soup.Id).Name);
            // Renames the row in the database only; the cached copy keeps the old name until
            // Reset.
            Sql("update dish set name = 'Broth'");
            using (var session = Open())
            {
                Assert.Equal("Soup", dishes.GetById(session, soup.Id).Name);
                dishes.Reset();
                Assert.Equal("Broth", dishes.GetById(session, soup.Id).Name);
            }
        }

        [Fact]
        public void EntityChangedIsRaisedOnAddAndUpdate()
        {
            var dishes = new CachingRepositoryWithNotification<Dish>(new Repository<Dish, Guid>());
            var changed = new List<Dish>();
            dishes.EntityChanged += (sender, e) => changed.Add(e.Entity);
            using (var session = Open())
            {
                var soup = dishes.Add(session, new Dish { Name = "Soup" });
                dishes.Update(session, soup);
                dishes.Remove(session, soup);
                // Add and Update each raise the event, but Remove does not, so the list holds the
                // dish twice.
                Assert.Equal(new[] { soup, soup }, changed);
            }
        }

        [Fact]
        public void StoredAndLoadedDishesAreUpdatedNewOnesInserted()
        {
            var repository = new Repository<Dish, Guid>();
            var stored = Store("Soup");
            Dish loaded;
            using (var session = Open())
                loaded = repository.GetById(session, stored.Id);
            // An entity read from the database is marked as saved.
            Assert.True(loaded.IsSaved);
            loaded.Name = "Broth";
            stored.Price = 7m;
            using (var session = Open())
                repository.Update(session, loaded);
            using (var session = Open())
            {
                // The stored dish, with its old name and new price, is written last and overwrites
                // the rename to "Broth". A dish never saved is inserted by Update.
                repository.Update(session, stored);
                repository.Update(session, new Dish { Name = "Tea" });
                Assert.Equal(new[] { "Soup 7", "Tea 0" }, repository.GetAll(session).Select(d => d.Name + " " + d.Price.ToString("0")).OrderBy(s => s));
            }
        }

        [Fact]
        public void DataLayerExampleStoresAndPrintsDishes()
        {
            var output = new StringWriter();
            var console = Console.Out;
            // Console output is captured to check the example's printout; the finally restores the
            // console even if Run throws.
            Console.SetOut(output);
            try
            {
                Assert.Equal(0, DataLayerExample.Run(new[] { "datalayer", server.ConnectionString }));
            }
            finally
            {
                Console.SetOut(console);
            }
            Assert.Contains("by id: Borscht 270", output.ToString());
            using (var session = Open())
                Assert.Equal(2, new Repository<Dish, Guid>().GetCount(session));
        }

        private ISession Open() => server.Sessions.OpenSession();

        private Dish Store(string name, bool deleted = false)
        {
            using (var session = Open())
                return new Repository<Dish, Guid>().Add(session, new Dish { Name = name, IsDeleted = deleted });
        }

        private void Sql(string sql)
        {
            using (var session = Open())
                session.CreateSQLQuery(sql).ExecuteUpdate();
        }
    }
}

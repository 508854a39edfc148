/*
 * Stores and reads dishes in PostgreSQL through NHibernate. Configure maps Dish to the table
 * "dish" and sets the Npgsql driver and the interceptor. Run takes the connection string, applies
 * the schema to the database, opens one session and passes it to each repository call: two dishes
 * are added, one is changed and updated, then it is read back by id and every dish is listed. The
 * repository's change event prints each change it reports.
 */
using System;
using jalneLio.Common.Domain.BO.DB;
using jalneLio.Common.Hibernate.DAL;
using NHibernate.Cfg;
using NHibernate.Dialect;
using NHibernate.Driver;
using NHibernate.Mapping.ByCode;
using NHibernate.Tool.hbm2ddl;

namespace Examples
{
    /// <summary>
    /// datalayer [connection-string]: stores a few dishes in PostgreSQL through the caching repository (005)
    /// and prints them. Without the argument the connection string "Pos" of Examples.exe.config is used.
    /// </summary>
    public static class DataLayerExample
    {
        public static int Run(string[] args)
        {
            // args[0] is the command name, so the optional connection string is args[1]; without
            // it the config file must have a connection string named "Pos".
            var connectionString = args.Length > 1 ? args[1] : System.Configuration.ConfigurationManager.ConnectionStrings["Pos"].ConnectionString;
            var configuration = Configure(connectionString);
            // The first argument keeps the DDL script off the console, and the second applies it
            // to the database; SchemaUpdate adds missing tables and columns without dropping
            // existing ones.
            new SchemaUpdate(configuration).Execute(false, true);
            using (var sessionFactory = configuration.BuildSessionFactory())
            using (var session = sessionFactory.OpenSession())
            {
                // The caching repository wraps a plain Guid-keyed repository and takes the session
                // on each call rather than holding one.
                var dishes = new CachingRepositoryWithNotification<Dish>(new Repository<Dish, Guid>());
                dishes.EntityChanged += (sender, e) => Console.WriteLine("changed: " + e.Entity);
                var soup = dishes.Add(session, new Dish { Name = "Borscht", Price = 250m });
                dishes.Add(session, new Dish { Name = "Pelmeni", Price = 320m });
                // The price is changed on the object that Add returned, and Update then passes
                // that same object back to the repository.
                soup.Price = 270m;
                dishes.Update(session, soup);
                Console.WriteLine("by id: " + dishes.GetById(session, soup.Id));
                foreach (var dish in dishes.GetAll(session))
                    Console.WriteLine(dish);
            }
            return 0;
        }

        /// <summary>
        /// NHibernate on PostgreSQL (Npgsql) with the Dish mapping and the layer's interceptor.
        /// </summary>
        public static Configuration Configure(string connectionString)
        {
            var mapper = new ModelMapper();
            mapper.Class<Dish>(map =>
            {
                map.Table("dish");
                // Lazy loading is off, so Dish is loaded as itself rather than as a proxy.
                map.Lazy(false);
                // With the Assigned generator NHibernate creates no ids, so each Dish must carry
                // its Id before it is saved.
                map.Id(d => d.Id, id => id.Generator(Generators.Assigned));
                map.Property(d => d.Name);
                map.Property(d => d.Price);
                map.Property(d => d.IsDeleted);
            });
            var configuration = new Configuration();
            configuration.DataBaseIntegration(db =>
            {
                db.Dialect<PostgreSQL83Dialect>();
                db.Driver<NpgsqlDriver>();
                db.ConnectionString = connectionString;
            });
            configuration.AddMapping(mapper.CompileMappingForAllExplicitlyAddedEntities());
            configuration.SetInterceptor(new EntitiesInterceptor());
            return configuration;
        }

        /// <summary>
        /// It adds nothing to BaseEntitiesInterceptor, so the layer's base behaviour is what
        /// Configure installs.
        /// </summary>
        private class EntitiesInterceptor : BaseEntitiesInterceptor
        {
        }
    }

    public class Dish : BaseEntity, ILogicallyDeletable
    {
        public virtual string Name { get; set; }
        public virtual decimal Price { get; set; }
        public virtual bool IsDeleted { get; set; }

        /// <summary>
        /// For example "Borscht 270 &lt;id&gt;", with " deleted" appended when IsDeleted is set.
        /// </summary>
        public override string ToString() => $"{Name} {Price} {Id}{(IsDeleted ? " deleted" : "")}";
    }
}

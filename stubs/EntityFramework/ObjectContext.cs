// Stand-in for Entity Framework 4, which Mono cannot run: what the designer files and pages call, over SQLite.
// A missing database file is made from the .sql file beside it.
using System.Collections.Generic;
using System.Configuration;
using System.Data.EntityClient;
using System.Data.Objects.DataClasses;
using System.IO;
using System.Linq;
using System.Reflection;
using Mono.Data.Sqlite;

namespace System.Data
{
    /// <summary>
    /// Only Modified is defined in this stub; Entity Framework's EntityState also has Detached,
    /// Unchanged, Added and Deleted.
    /// </summary>
    public enum EntityState
    {
        Modified = 16
    }
}

namespace System.Data.EntityClient
{
    public class EntityConnection : IDisposable
    {
        private readonly SqliteConnection connection;

        // "name=X" stands for the connection string X of the configuration file.
        public EntityConnection(string connectionString)
        {
            if (connectionString.StartsWith("name="))
                connectionString = ConfigurationManager.ConnectionStrings[connectionString.Substring(5)].ConnectionString;
            connection = new SqliteConnection(connectionString.Replace("|DataDirectory|", AppDomain.CurrentDomain.GetData("DataDirectory") + "/"));
        }

        internal SqliteCommand Command(string sql)
        {
            if (connection.State != ConnectionState.Open)
            {
                string file = new SqliteConnectionStringBuilder(connection.ConnectionString).DataSource;
                bool missing = !File.Exists(file);
                connection.Open();
                if (missing)
                    new SqliteCommand(File.ReadAllText(Path.ChangeExtension(file, ".sql")), connection).ExecuteNonQuery();
            }
            return new SqliteCommand(sql, connection);
        }

        public void Dispose() => connection.Dispose();
    }
}

namespace System.Data.Objects
{
    public class ObjectContextOptions
    {
        /// <summary>
        /// Stored but read by nothing in this stub, while in Entity Framework it decides whether
        /// navigation properties load on first access.
        /// </summary>
        public bool LazyLoadingEnabled { get; set; }
    }

    public class ObjectContext : IDisposable
    {
        private readonly EntityConnection connection;

        public ObjectContext(string connectionString, string defaultContainerName)
            : this(new EntityConnection(connectionString), defaultContainerName)
        {
        }

        /// <summary>
        /// The container name is ignored here, unlike Entity Framework, which sets it as the
        /// context's DefaultContainerName.
        /// </summary>
        public ObjectContext(EntityConnection connection, string defaultContainerName)
        {
            this.connection = connection;
        }

        public ObjectContextOptions ContextOptions { get; } = new ObjectContextOptions();

        public ObjectStateManager ObjectStateManager { get; } = new ObjectStateManager();

        public ObjectSet<T> CreateObjectSet<T>(string entitySetName) where T : EntityObject, new() => new ObjectSet<T>(this, entitySetName);

        public void AddObject(string entitySetName, object entity) => ObjectStateManager.Changes.Add(Tuple.Create(entitySetName, (EntityObject)entity));

        // Attached unchanged: SaveChanges writes it once its state is Modified.
        public void AttachTo(string entitySetName, object entity) => ObjectStateManager.Attached[entity] = entitySetName;

        // Writes each added or modified entity in place of the row with its key.
        public int SaveChanges()
        {
            int count = 0;
            foreach (var change in ObjectStateManager.Changes)
            {
                var properties = ScalarProperties(change.Item2.GetType());
                var names = properties.Select(p => p.Name);
                var command = connection.Command(string.Format("INSERT OR REPLACE INTO {0} ({1}) VALUES (@{2})",
                    change.Item1, string.Join(", ", names), string.Join(", @", names)));
                foreach (var property in properties)
                    command.Parameters.AddWithValue("@" + property.Name, property.GetValue(change.Item2, null));
                count += command.ExecuteNonQuery();
            }
            ObjectStateManager.Changes.Clear();
            return count;
        }

        internal IEnumerable<T> Read<T>(string entitySetName) where T : new()
        {
            using (var reader = connection.Command("SELECT * FROM " + entitySetName).ExecuteReader())
                while (reader.Read())
                {
                    var row = new T();
                    foreach (var property in ScalarProperties(typeof(T)))
                    {
                        object value = reader[property.Name];
                        property.SetValue(row, value is DBNull ? null : Convert.ChangeType(value, property.PropertyType), null);
                    }
                    yield return row;
                }
        }

        private static IEnumerable<PropertyInfo> ScalarProperties(Type type) =>
            type.GetProperties().Where(p => p.IsDefined(typeof(EdmScalarPropertyAttribute), true));

        public void Dispose() => connection.Dispose();
    }

    public class ObjectStateManager
    {
        internal readonly Dictionary<object, string> Attached = new Dictionary<object, string>();
        internal readonly List<Tuple<string, EntityObject>> Changes = new List<Tuple<string, EntityObject>>();

        /// <summary>
        /// The entityState argument is ignored: any state queues the entity for the next
        /// SaveChanges, whereas Entity Framework acts on the state given, deleting for Deleted, for
        /// example.
        /// </summary>
        public void ChangeObjectState(object entity, EntityState entityState) => Changes.Add(Tuple.Create(Attached[entity], (EntityObject)entity));
    }

    // Each enumeration, also of a query built on the set, reads the rows of the table that the set names.
    public class ObjectSet<T> : EnumerableQuery<T> where T : EntityObject, new()
    {
        internal ObjectSet(ObjectContext context, string entitySetName)
            : base(context.Read<T>(entitySetName))
        {
        }
    }
}

namespace System.Data.Objects.DataClasses
{
    public sealed class EdmEntityTypeAttribute : Attribute
    {
        public string NamespaceName, Name;
    }

    public sealed class EdmScalarPropertyAttribute : Attribute
    {
        public bool EntityKeyProperty, IsNullable;
    }

    public abstract class StructuralObject
    {
        public static T SetValidValue<T>(T value) where T : struct => value;

        public static string SetValidValue(string value, bool isNullable)
        {
            if (value == null && !isNullable)
                throw new ConstraintException("This property cannot be set to a null value.");
            return value;
        }

        // An entity is written whole, so no change is tracked property by property.
        protected void ReportPropertyChanging(string property)
        {
        }

        protected void ReportPropertyChanged(string property)
        {
        }
    }

    public abstract class EntityObject : StructuralObject
    {
    }
}

namespace ValmeNia.Demos
{
    using System.Data.EntityClient;
    using System.Data.Objects;
    using System.Data.Objects.DataClasses;
    
    
    public class bakeryEntities : ObjectContext
    {

        #region Constructors
    
        /// <summary>
        /// Initializes a new bakeryEntities object using the connection string found in the 'bakeryEntities' section of the application configuration file.
        /// </summary>
        public bakeryEntities() : 
                base("name=bakeryEntities", "bakeryEntities")
        {
            this.ContextOptions.LazyLoadingEnabled = true;
        }
    
        /// <summary>
        /// Initialize a new bakeryEntities object.
        /// </summary>
        public bakeryEntities(string connectionString) : 
                base(connectionString, "bakeryEntities")
        {
            this.ContextOptions.LazyLoadingEnabled = true;
        }
    
        /// <summary>
        /// Initialize a new bakeryEntities object.
        /// </summary>
        public bakeryEntities(EntityConnection connection) : 
                base(connection, "bakeryEntities")
        {
            this.ContextOptions.LazyLoadingEnabled = true;
        }

        #endregion

        public ObjectSet<Product> Products
        {
            get
            {
                if ((_Products == null))
                {
                    _Products = base.CreateObjectSet<Product>("Products");
                }
                return _Products;
            }
        }
        private ObjectSet<Product> _Products;
        #region AddTo Methods
    
        /// <summary>
        /// Adds a new object to the Products EntitySet.
        /// </summary>
        public void AddToProducts(Product product)
        {
            base.AddObject("Products", product);
        }

        #endregion
    }
}

// Stand-in for the Unity IAP plug-in: products and their definitions.
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public enum ProductType
    {
        Consumable,
        NonConsumable
    }

    public class ProductDefinition
    {
        internal ProductDefinition(string id)
        {
            this.id = id;
        }

        public string id { get; }
        /// <summary>
        /// Always the id here; Unity IAP can return a per-store id.
        /// </summary>
        public string storeSpecificId { get { return id; } }
    }

    public class Product
    {
        internal Product(ProductDefinition definition)
        {
            this.definition = definition;
        }

        public ProductDefinition definition { get; }
        /// <summary>
        /// Always true here, unlike Unity IAP, where the store decides.
        /// </summary>
        public bool availableToPurchase { get { return true; } }
    }

    public class ProductCollection
    {
        private readonly Dictionary<string, Product> byId = new Dictionary<string, Product>();

        internal ProductCollection(IEnumerable<ProductDefinition> definitions)
        {
            foreach (var definition in definitions)
                byId[definition.id] = new Product(definition);
        }

        /// <summary>The product with this id, or null.</summary>
        public Product WithID(string id)
        {
            Product product;
            return byId.TryGetValue(id, out product) ? product : null;
        }
    }
}

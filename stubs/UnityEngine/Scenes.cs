// Stand-in for UnityEngine.SceneManagement, UnityEngine.Rendering and Unity IAP's codeless store button
// (UnityEngine.Purchasing). The store answers every purchase unpaid; only test code may set it to paid.
namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>Loads at the end of the frame from what the host registered.</summary>
        public static void LoadScene(string sceneName) => Engine.pendingScene = sceneName;
    }
}

namespace UnityEngine.Rendering
{
    /// <summary>Unity's sorting group; it is here so that the scripts' using of this namespace resolves.</summary>
    public class SortingGroup : Behaviour { }
}

namespace UnityEngine.Purchasing
{
    using UnityEngine.Events;

    public class ProductDefinition
    {
        public string id { get; }
        public ProductDefinition(string id) { this.id = id; }
    }

    public class Product
    {
        public ProductDefinition definition { get; }
        public Product(string id) { definition = new ProductDefinition(id); }
    }

    public static class StoreStandIn
    {
        /// <summary>False in every run; only a test sets it.</summary>
        public static bool Paid;
    }

    public class IAPButton : MonoBehaviour
    {
        public class OnPurchaseCompletedEvent : UnityEvent<Product> { }
        public string productId;
        public OnPurchaseCompletedEvent onPurchaseComplete = new OnPurchaseCompletedEvent();

        public void PurchaseProduct()
        {
            if (!StoreStandIn.Paid)
            {
                Debug.Log("store: purchase of " + productId + " not paid");
                return;
            }
            onPurchaseComplete.Invoke(new Product(productId));
        }
    }
}

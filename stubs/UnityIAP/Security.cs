// Stand-in for the Unity IAP plug-in's receipt validation namespace: empty, it only has to exist
// because Purchaser.cs has a using for it.
namespace UnityEngine.Purchasing.Security
{
}

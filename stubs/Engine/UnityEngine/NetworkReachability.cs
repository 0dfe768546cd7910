// Stands in for Unity's UnityEngine.NetworkReachability: the network state enum.
namespace UnityEngine
{
    public enum NetworkReachability
    {
        NotReachable = 0, ReachableViaCarrierDataNetwork = 1, ReachableViaLocalAreaNetwork = 2,
    }
}

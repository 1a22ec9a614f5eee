// Stands in for UnityEngine.ISerializationCallbackReceiver, UnityEngine.Events and UnityEngine.Assertions.
namespace UnityEngine
{
    public interface ISerializationCallbackReceiver
    {
        void OnBeforeSerialize();
        void OnAfterDeserialize();
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
}

namespace UnityEngine.Assertions
{
    // Only the namespace is named by the scripts.
    public static class Assert { }
}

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
}

namespace UnityEngine.Assertions
{
    // Only the namespace is named by the scripts.
    public static class Assert { }
}

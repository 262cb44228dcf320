// Stand-in for the Unity engine (UnityEngine): the object hierarchy's declarations.
// The members are filled in the other files of this folder.
namespace UnityEngine
{
    public partial class Object { }
    public partial class GameObject : Object { }
    public partial class Component : Object { }
    public partial class Behaviour : Component { }
    public partial class MonoBehaviour : Behaviour { }
    public partial class Transform : Component { }
    public partial class RectTransform : Transform { }
    public partial class ScriptableObject : Object { }
}

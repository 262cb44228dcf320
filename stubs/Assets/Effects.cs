// Stand-in for art and effect assets (Amplify Color, Cartoon FX demo, planar reflection): plain components that hold their settings and render nothing.
using UnityEngine;

public class AmplifyColorBase : MonoBehaviour { }

public class CFX_Demo_Translate : MonoBehaviour { }

public class PlanarRealtimeReflection : MonoBehaviour { }

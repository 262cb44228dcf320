/*
 * Supplies one shared component of type T: it finds an existing one in the scene or creates a
 * GameObject for it that persists across scenes.
 */
using UnityEngine;

namespace Analytics
{
	public class MonoSingleton<T> : MonoBehaviour where T : MonoBehaviour
	{
		private static T s_Instance;
	    /// <summary>
	    /// Set by any T's OnDestroy, after which Instance returns null for the rest of the run.
	    /// Each closed T has its own static fields.
	    /// </summary>
	    private static bool s_IsDestroyed;

        public static T Instance
		{
			get
			{
				if (s_IsDestroyed)
					return null; 
				if (s_Instance == null)
				{
					s_Instance = FindObjectOfType(typeof(T)) as T;
					if (s_Instance == null)
					{
						GameObject go = new GameObject(typeof(T).Name);
						DontDestroyOnLoad (go);
						s_Instance = go.AddComponent(typeof(T)) as T;
					}
				}
				return s_Instance;
			}
		}
		protected virtual void OnDestroy()
		{
			if (s_Instance)
				Destroy(s_Instance);
			s_Instance = null; 
			s_IsDestroyed = true;
		}
	}
}

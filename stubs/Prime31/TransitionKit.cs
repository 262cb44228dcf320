// Stand-in for Prime31's TransitionKit (Prime31.TransitionKit): a transition covers the screen, raises onScreenObscured, runs its delegate (a fade loads the next scene and waits), then raises onTransitionComplete; all on the engine's frames.
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Prime31.TransitionKit
{
    public interface TransitionKitDelegate
    {
        /// <summary>Runs once the screen is covered; the transition ends when it does.</summary>
        IEnumerator onScreenObscured(TransitionKit transitionKit);
    }

    public class TransitionKit : MonoBehaviour
    {
        public static event Action onScreenObscured;
        public static event Action onTransitionComplete;

        private static TransitionKit _instance;
        public static TransitionKit instance
        {
            get
            {
                if (_instance == null)
                {
                    var go = new GameObject("TransitionKit");
                    DontDestroyOnLoad(go);
                    _instance = go.AddComponent<TransitionKit>();
                }
                return _instance;
            }
        }

        public bool isInTransition { get; private set; }

        /// <summary>A transition asked for while another runs is dropped, as the screen is already covered.</summary>
        public void transitionWithDelegate(TransitionKitDelegate transitionKitDelegate)
        {
            if (isInTransition) return;
            isInTransition = true;
            StartCoroutine(run(transitionKitDelegate));
        }

        private IEnumerator run(TransitionKitDelegate transitionKitDelegate)
        {
            yield return new WaitForEndOfFrame();
            onScreenObscured?.Invoke();
            yield return StartCoroutine(transitionKitDelegate.onScreenObscured(this));
            isInTransition = false;
            onTransitionComplete?.Invoke();
        }
    }

    /// <summary>Fades to a colour over half the duration, loads nextScene (when set), waits fadedDelay, fades back.</summary>
    public class FadeTransition : TransitionKitDelegate
    {
        public Color fadeToColor = Color.black;
        public float duration = 0.5f;
        public float fadedDelay = 0f;
        public int nextScene = -1;

        public IEnumerator onScreenObscured(TransitionKit transitionKit)
        {
            yield return new WaitForSeconds(duration / 2f);
            if (nextScene >= 0)
                yield return SceneManager.LoadSceneAsync(nextScene);
            yield return new WaitForSeconds(fadedDelay);
            yield return new WaitForSeconds(duration / 2f);
        }
    }
}

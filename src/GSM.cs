using UnityEngine;

/// <summary>
/// Holds the current game state and a timer; subclasses react to state changes by overriding
/// OnStateChange.
/// </summary>
public class GSM : MonoBehaviour
{
    [HideInInspector]
    public float timer;

    private GameState state;
    public enum GameState {
        Init,
        Idle,
        Running, // active gameplay
        Pause, // gameplay is paused
        GameOver
    }

    // Getter-Setter, so onchange it will reflect in another function.
    public GameState currentState {
        get { return state; }
        // The field is stored before the hook runs, so an override that reads currentState sees
        // the new value. Assigning the same state again still fires the hook.
        set { state = value; OnStateChange(); }
    }
    
    // A void that will be called when we change state.
    public virtual void OnStateChange () {
    }
}

/*
 * Forwards its rock's OnExitCellReached as LevelDone, subscribing in Start, for RockLabirintGame.
 */
using UnityEngine;
using UnityEngine.Events;

public class RockLevel : MonoBehaviour
{
    public event UnityAction LevelDone;
    
    public RockController _rock;

    public void Start()
    {
        _rock.OnExitCellReached += OnLevelDone;
    }

    private void OnLevelDone()
    {
        LevelDone?.Invoke();
    }
}

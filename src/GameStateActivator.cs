/*
 * On start, publishes the stored level outcome as LevelFinished, then resets it to Won.
 */
using UnityEngine;

public class GameStateActivator : MonoBehaviour {
    public void Start()
    {
        EventRouter.Instance.Publish(new Events.LevelFinished { m_status = PersistentGameState.s_gameStatus });
        PersistentGameState.s_gameStatus = Events.LevelFinished.Status.Won;
    }
}

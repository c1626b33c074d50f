/*
 * Checks the Results scene's LevelFinished publication and that EventRouter delivers events only
 * to active handlers of the matching event type.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class LevelResultTests
{
	class Recorder : MonoBehaviour, IHandler<Events.LevelFinished>
	{
		public readonly List<Events.LevelFinished.Status> statuses = new List<Events.LevelFinished.Status>();

		public void Handle(Events.LevelFinished evt)
		{
			statuses.Add(evt.m_status);
		}
	}

	[Fact]
	public void TheResultsScenePublishesTheLevelsStatusAndResetsIt()
	{
		Play.Load("Results");
		var recorder = new GameObject("Recorder", typeof(Recorder)).GetComponent<Recorder>();
		// The Results scene publishes the stored status, Intro, once, then resets the stored
		// status to Won.
		PersistentGameState.s_gameStatus = Events.LevelFinished.Status.Intro;
		Engine.Frame();
		Assert.Equal(new[] { Events.LevelFinished.Status.Intro }, recorder.statuses);
		Assert.Equal(Events.LevelFinished.Status.Won, PersistentGameState.s_gameStatus);
	}

	[Fact]
	public void EventsReachOnlyActiveHandlersOfTheirType()
	{
		Play.Level();
		var inactive = new GameObject("Inactive", typeof(Recorder)).GetComponent<Recorder>();
		// A deactivated recorder must not receive the later LevelFinished event.
		inactive.gameObject.SetActive(false);
		var active = new GameObject("Active", typeof(Recorder)).GetComponent<Recorder>();
		AudioSource music = Play.Find<StopMusicOnEvent>().audio;
		Assert.Same(EventRouter.Instance, EventRouter.Instance);

		// LoadingPlaneShown stops the music but reaches no LevelFinished handler.
		EventRouter.Instance.Publish(new Events.LoadingPlaneShown());
		Assert.False(music.isPlaying);
		Assert.Empty(active.statuses);
		EventRouter.Instance.Publish(new Events.LevelFinished());
		Assert.Single(active.statuses);
		Assert.Empty(inactive.statuses);
	}
}

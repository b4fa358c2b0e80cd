using System.Collections.Generic;
using System.Linq;
using Belmera.Common.Events;
using Belmera.Game.Level;
using Belmera.Game.LevelObject;
using Belmera.Game.TaskManagement;
using Example;
using UnityEngine;
using UnityEngine.Hosting;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The rules the level jobs rest on: the task lifecycle, conditions and the level's end, star times, pooling.
    /// </summary>
    public class LevelRuleTests : LevelTest
    {
        [Fact]
        public void TaskEventsRunAddAcceptFinishRemoveAndACancelRefunds()
        {
            Play();
            var events = new List<TaskManagerEventType>();
            EventManager.Instance.AddEventListener<TaskInQueueEvent>(e => events.Add(e.EventSubtype));
            GameObject farm = Host.Find("FarmSite");
            Down("FarmSite");
            Click("BuildFarmButton(Clone)");
            Assert.Equal(5, Count(LevelScene.Food));
            Assert.Equal("Busy", Get<LevelObject>("Hero").CurrentStateName);
            Host.TriggerEnter(farm, Collider("Cockroach"));
            Assert.Equal(new[] { TaskManagerEventType.TaskAdded, TaskManagerEventType.ACCEPT, TaskManagerEventType.TaskRemoved }, events);
            Assert.Equal(10, Count(LevelScene.Food));
            Assert.Equal("Idle", Get<LevelObject>("Hero").CurrentStateName);

            Host.TriggerExit(farm, Collider("Cockroach"));
            Host.Wait(0.2f);
            events.Clear();
            Down("FarmSite");
            Click("BuildFarmButton(Clone)");
            Host.Wait(4.2f);
            Assert.Equal(new[] { TaskManagerEventType.ADD, TaskManagerEventType.ACCEPT, TaskManagerEventType.Completed, TaskManagerEventType.REMOVE },
                events);
            Assert.Equal("Farm", farm.GetComponent<LevelObject>().CurrentStateName);
            Assert.Equal(1, Count(LevelScene.Hero));
        }

        [Fact]
        public void GoalsCompleteAndCancelAndTheWinComesOnce()
        {
            Play();
            var ends = new List<LevelEventType>();
            EventManager.Instance.AddEventListener<LevelEvent>(e => ends.Add(e.EventSubtype));
            LevelCondition corn = Config.WinConditions.First();
            Cheat("Corn");
            Assert.True(corn.IsComplete);
            Cheat("Garbage");
            Assert.False(corn.IsComplete);
            Cheat("Cheese");
            Assert.Empty(ends);
            Cheat("Corn");
            Level.AddResource(LevelScene.Noise, 10);
            Assert.Equal(new[] { LevelEventType.Win, LevelEventType.End }, ends);
        }

        [Fact]
        public void TheLossComesOnceAndNoWinFollows()
        {
            Play();
            var ends = new List<LevelEventType>();
            EventManager.Instance.AddEventListener<LevelEvent>(e => ends.Add(e.EventSubtype));
            Level.AddResource(LevelScene.Noise, 10);
            Level.AddResource(LevelScene.Noise, 1);
            Cheat("Cheese");
            Cheat("Corn");
            Assert.Equal(new[] { LevelEventType.Loosed }, ends);
        }

        [Fact]
        public void StarTimesGetAMinuteInEasyAndHalfInNormal()
        {
            Start(Scenes.Level);
            foreach ((int mode, float extra) in new[] { (0, 60f), (1, 30f), (2, 0f) })
            {
                Profile.GameMode = mode;
                Assert.Equal(new[] { 60 + extra, 90 + extra, 120 + extra }, new[] { Config.ThreeStarsTime, Config.TwoStarsTime, Config.OneStarTime });
            }
        }

        [Fact]
        public void TheCacheHandsBackTheFreedRingAndButtons()
        {
            Play();
            Down("FarmSite");
            GameObject ring = Host.Find("ContextMenuRing(Clone)");
            GameObject button = Host.Find("BuildFarmButton(Clone)");
            Down("Level");
            Host.Wait(0.2f);
            Assert.False(ring.activeSelf);
            Down("FarmSite");
            Assert.Same(ring, Host.Find("ContextMenuRing(Clone)"));
            Assert.Same(button, Host.Find("BuildFarmButton(Clone)"));
            Assert.Equal(2, ring.transform.childCount);
        }
    }
}

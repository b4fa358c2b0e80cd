/*
 * Listens on EventManager for TaskInQueueEvent and LevelEvent and compares the recorded subtypes
 * with fixed lists, so the test checks both which events come and their order. The other two tests
 * check object state after presses and waits.
 */
using System.Collections.Generic;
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
    /// The rules the level features rest on: the task lifecycle, the level's end, pooling.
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
            // The farm costs 5 of the starting 10 food and puts the hero to work.
            Assert.Equal(5, Count(LevelScene.Food));
            Assert.Equal("Busy", Get<LevelObject>("Hero").CurrentStateName);
            Host.TriggerEnter(farm, Collider("Cockroach"));
            // A cockroach entering the site cancels the accepted task: it is removed with no
            // Completed event, the 5 food is refunded and the hero goes back to Idle.
            Assert.Equal(new[] { TaskManagerEventType.TaskAdded, TaskManagerEventType.ACCEPT, TaskManagerEventType.TaskRemoved }, events);
            Assert.Equal(10, Count(LevelScene.Food));
            Assert.Equal("Idle", Get<LevelObject>("Hero").CurrentStateName);

            Host.TriggerExit(farm, Collider("Cockroach"));
            Host.Wait(0.2f);
            events.Clear();
            Down("FarmSite");
            Click("BuildFarmButton(Clone)");
            Host.Wait(4.2f);
            // With the cockroach gone, a second run finishes within 4.2 seconds and is reported as
            // ADD, ACCEPT, Completed, REMOVE; the site takes the Farm state and one Hero is
            // counted.
            Assert.Equal(new[] { TaskManagerEventType.ADD, TaskManagerEventType.ACCEPT, TaskManagerEventType.Completed, TaskManagerEventType.REMOVE },
                events);
            Assert.Equal("Farm", farm.GetComponent<LevelObject>().CurrentStateName);
            Assert.Equal(1, Count(LevelScene.Hero));
        }

        /// <summary>
        /// Won (both goals at once: Win, then End) or lost (the noise limit: Loosed), nothing follows.
        /// </summary>
        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void TheLevelEndsOnce(bool win)
        {
            Play();
            var ends = new List<LevelEventType>();
            EventManager.Instance.AddEventListener<LevelEvent>(e => ends.Add(e.EventSubtype));
            if (win)
            {
                Cheat("Cheese");
                Cheat("Corn");
            }
            // In both cases noise is pushed over the limit in two steps, and the goals are cheated
            // again afterwards, so any second end event would show up in the list.
            Level.AddResource(LevelScene.Noise, 10);
            Level.AddResource(LevelScene.Noise, 1);
            Cheat("Cheese");
            Cheat("Corn");
            Assert.Equal(win ? new[] { LevelEventType.Win, LevelEventType.End } : new[] { LevelEventType.Loosed }, ends);
        }

        [Fact]
        public void TheWinWindowWaitsForNoHeroWhenNoneIsInTheLevel()
        {
            Play();
            // Both heroes are deactivated so that none can reach the evacuation point, yet the win
            // window must still open.
            Host.Find("Hero").SetActive(false);
            Host.Find("Mouse").SetActive(false);
            Cheat("Cheese");
            Cheat("Corn");
            Host.Wait(0.3f);
            Click("BlackRect");
            Host.Wait(0.3f);
            Assert.True(Shows("WinWindow"));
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
            // Pressing the level background closes the ring, which is deactivated rather than
            // destroyed.
            Assert.False(ring.activeSelf);
            Down("FarmSite");
            Assert.Same(ring, Host.Find("ContextMenuRing(Clone)"));
            Assert.Same(button, Host.Find("BuildFarmButton(Clone)"));
            // The same ring and button objects come back, and the ring still has two children, so
            // reused buttons are not added twice.
            Assert.Equal(2, ring.transform.childCount);
        }
    }
}

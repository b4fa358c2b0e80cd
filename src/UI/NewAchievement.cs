/*
 * A scene-wide pop-up that awards and announces achievements from the active profile.
 * CheckAllAchievements tests the conditions in a fixed order and passes at most one unearned
 * achievement to ShowInQueue. Show records it in the profile, fills the title and description from
 * localization and plays the animation. ShowCoroutine waits 2.5 seconds, then shows the next
 * queued key or checks again, so the cycle repeats until no condition produces a new achievement.
 * A non-null _showCoroutine means a pop-up is on screen.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Zenritix.Level.GameCursor;
using Belmera.Common.Localization;
using Belmera.Common.Profiles;
using Belmera.Common.SceneManagement;
using Belmera.Game.Resources;
using Belmera.Utils;
using Belmera.Utils.Singleton;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Zenritix.UI
{
	public class NewAchievement : SceneSingleton<NewAchievement>
	{
		[SerializeField]
		private Animator _animator;
		
		[SerializeField]
		private Text _title;
		
		[SerializeField]
		private Text _description;
		
		[SerializeField]
		private SceneField _achievement1LevelScene;

		[SerializeField]
		private SceneField _achievement2LevelScene;

		[SerializeField]
		private SceneField _achievement3LevelScene;

		[SerializeField]
		private SceneField _achievement4LevelScene;

		[SerializeField]
		private SceneField _achievement5LevelScene;
		
		[SerializeField]
		private SceneField[] _allLevelsScenes;
		
		[SerializeField]
		private Resource[] _gearsResources;

		private Coroutine _showCoroutine;
		/// <summary>
		/// Holds description keys waiting for display; ShowInQueue keeps each key in it at most
		/// once.
		/// </summary>
		private Queue<string> _achievementsQueue;

		/// <summary>
		/// Creates the queue, then checks once so that anything already earned is announced when
		/// the scene starts.
		/// </summary>
		protected override void Init()
		{
			_achievementsQueue = new Queue<string>();
			
			CheckAllAchievements();
		}

		protected override void OnDestroy()
		{
			base.OnDestroy();

			if (_showCoroutine != null)
			{
				StopCoroutine(_showCoroutine);
			}
		}

		public void ShowInQueue(string achievementDescriptionKey)
		{
			// Shows at once only while no pop-up is on screen; otherwise it waits in the queue, once.
			if (_showCoroutine == null)
			{
				Show(achievementDescriptionKey);
			}
			else if (!_achievementsQueue.Contains(achievementDescriptionKey))
			{
				_achievementsQueue.Enqueue(achievementDescriptionKey);
			}
		} 

		private void Show(string achievementDescriptionKey)
		{
			// The profile stores achievements under the key plus "_name", the same name
			// CheckAllAchievements tests. Recording it here, before display, stops the next check
			// from picking it again.
			ProfileManager.Instance.GetActiveProfile<ZenritixPlayerProfile>().CompleteAchievement(achievementDescriptionKey + "_name");
			
			_title.text = LocalizationManager.Instance.GetString(achievementDescriptionKey + "_name");
			_description.text = LocalizationManager.Instance.GetString(achievementDescriptionKey);
			
			_animator.Play("Show");

			_showCoroutine = StartCoroutine(ShowCoroutine());
		}

		private IEnumerator ShowCoroutine()
		{
			yield return new WaitForSeconds(2.5f);

			// This is cleared before Show so the next Show starts a fresh timer, and ShowInQueue
			// sees no pop-up while none is running.
			_showCoroutine = null;
			if (_achievementsQueue.Count > 0)
			{
				Show(_achievementsQueue.Dequeue());
			}
			else
			{
				// With the queue empty, checking again lets the next earned achievement show. Each
				// check stops after one hit, so several achievements earned at once appear one per
				// 2.5-second cycle.
				CheckAllAchievements();
			}
		}

		private void CheckAllAchievements()
		{
			var playerProfile = ProfileManager.Instance.GetActiveProfile<ZenritixPlayerProfile>();

			// Achievements 1 to 5 each need their matching level scene to be complete in the
			// current game mode.
			if (!playerProfile.IsAchievementComplete("achievement_1_name") && ProfileManager.Instance
				    .GetActiveProfile<ZenritixPlayerProfile>().GetLevelResult(_achievement1LevelScene.SceneName).Complete)
			{
				ShowInQueue("achievement_1");
				
				return;
			}
			
			if (!playerProfile.IsAchievementComplete("achievement_2_name") && ProfileManager.Instance
				    .GetActiveProfile<ZenritixPlayerProfile>().GetLevelResult(_achievement2LevelScene.SceneName).Complete)
			{
				ShowInQueue("achievement_2");
				
				return;
			}
			
			if (!playerProfile.IsAchievementComplete("achievement_3_name") && ProfileManager.Instance
				    .GetActiveProfile<ZenritixPlayerProfile>().GetLevelResult(_achievement3LevelScene.SceneName).Complete)
			{
				ShowInQueue("achievement_3");
				
				return;
			}
			
			if (!playerProfile.IsAchievementComplete("achievement_4_name") && ProfileManager.Instance
				    .GetActiveProfile<ZenritixPlayerProfile>().GetLevelResult(_achievement4LevelScene.SceneName).Complete)
			{
				ShowInQueue("achievement_4");
				
				return;
			}
			
			if (!playerProfile.IsAchievementComplete("achievement_5_name") && ProfileManager.Instance
				    .GetActiveProfile<ZenritixPlayerProfile>().GetLevelResult(_achievement5LevelScene.SceneName).Complete)
			{
				ShowInQueue("achievement_5");
				
				return;
			}

			// Achievement 6 needs every scene in _allLevelsScenes complete; an empty array counts
			// as complete.
			if (!playerProfile.IsAchievementComplete("achievement_6_name"))
			{
				var complete = true;
				
				foreach (var levelScene in _allLevelsScenes)
				{
					if (!ProfileManager.Instance
						.GetActiveProfile<ZenritixPlayerProfile>().GetLevelResult(levelScene.SceneName).Complete)
					{
						complete = false;

						break;
					}
				}
				
				if (complete)
				{
					ShowInQueue("achievement_6");
				
					return;
				}
			}

			// Needs every level at 3 or more stars, and only on Hard.
			if (!playerProfile.IsAchievementComplete("achievement_7_name") && playerProfile.GameMode == (int)ZenritixGameMode.Hard)
			{
				var complete = true;
				
				foreach (var levelScene in _allLevelsScenes)
				{
					if (ProfileManager.Instance
						    .GetActiveProfile<ZenritixPlayerProfile>().GetLevelResult(levelScene.SceneName).StarsCount < 3)
					{
						complete = false;

						break;
					}
				}
				
				if (complete)
				{
					ShowInQueue("achievement_7");
				
					return;
				}
			}

			// Achievement 11 needs a nonzero persistent count for every gear resource, looked up
			// by the resource asset's name.
			if (!playerProfile.IsAchievementComplete("achievement_11_name"))
			{
				var complete = true;

				foreach (var resource in _gearsResources)
				{
					if (Math.Abs(playerProfile.GetPersistentResourceCount(resource.name)) < float.Epsilon)
					{
						complete = false;
						break;
					}
				}
				
				if (complete)
				{
					ShowInQueue("achievement_11");
				
					return;
				}
			}

			if (!playerProfile.IsAchievementComplete("achievement_12_name"))
			{
				var complete = true;

				// Achievement 12 needs achievements 1 through 11 all recorded; this method grants
				// none of 8, 9 or 10.
				for (var i = 1; i < 12; ++i)
				{
					if (!playerProfile.IsAchievementComplete("achievement_" + i + "_name"))
					{
						complete = false;
						break;
					}
				}
				
				if (complete)
				{
					ShowInQueue("achievement_12");
				}
			}
		}
	}
}

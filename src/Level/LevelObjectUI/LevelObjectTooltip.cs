/*
 * Shows a single scene tooltip for the level object under the pointer, filling a header, a
 * rich-text body and a row of worker images, then placing itself near the object inside its parent
 * canvas. The mouse handler stores the hovered object and its tooltip component, and
 * ShowTooltipOnActiveObject uses the tags of the tooltip's current state to choose the content:
 * task cost, produce, give or a plain description. If the object has no tooltip state, it falls
 * back to the first task of the object's current state. While shown, the tooltip also listens for
 * resource value events and rebuilds the same content on each one, so the availability colours
 * stay current. Hide stops that listener. Each builder writes literal backslash-n pairs, which
 * Show turns into real line breaks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Belmera.Common.Events;
using Belmera.Common.Localization;
using Belmera.Game.Level;
using Belmera.Game.LevelObject;
using Belmera.Game.LevelObject.Components.Producer.ObjectProducer;
using Belmera.Game.LevelObject.Components.Tooltip;
using Belmera.Game.LevelObject.Components.Work;
using Belmera.Game.LevelObject.Components.Work.Waypoint;
using Belmera.Game.Resources;
using Belmera.Game.TaskManagement;
using Belmera.Utils;
using Belmera.Utils.Singleton;
using Zenritix.Level.LevelObjectUI.ContextMenu;
using UnityEngine;
using UnityEngine.UI;

namespace Zenritix.Level.LevelObjectUI {
	/// <summary>
	/// Init and OnDestroy override SceneSingleton hooks to register the mouse listener and to
	/// remove both listeners.
	/// </summary>
	public class LevelObjectTooltip : SceneSingleton<LevelObjectTooltip> {
		[Serializable]
		public class ResourceChar {
			[SerializeField]
			private Resource _resource;
			[SerializeField]
			private int _charCode;

			public Resource Resource {
				get { return _resource; }
			}

			public int CharCode {
				get { return _charCode; }
			}
		}

		[Serializable]
		private class ResourceLocalizedName {
			[SerializeField]
			private Resource _resource;
			[SerializeField]
			[LocalizationKey]
			private string _localeKey;

			public Resource Resource {
				get { return _resource; }
			}

			public string LocaleKey {
				get { return _localeKey; }
			}
		}

		[Serializable]
		private class WorkerResourceSprite {
			[SerializeField]
			private Resource _resource;
			[SerializeField]
			private Sprite _sprite;

			public Resource Resource {
				get { return _resource; }
			}

			public Sprite Sprite {
				get { return _sprite; }
			}
		}

		[Serializable]
		private class TaskName {
			[SerializeField]
			private Task _task;
			[SerializeField]
			[LocalizationKey]
			private string _nameKey;

			public Task Task {
				get { return _task; }
			}

			public string NameKey {
				get { return _nameKey; }
			}
		}

		[SerializeField]
		private Sprite _infoBackground;
		[SerializeField]
		private Sprite _alertBackground;
		[SerializeField]
		private Text _header;
		[SerializeField]
		private Text _body;
		[SerializeField]
		private Image _background;
		/// <summary>
		/// Slots are filled in order and indexed directly, so the list needs at least as many
		/// images as there are worker costs with sprites. Each image's parent is shown and hidden
		/// with it, so each image needs a parent.
		/// </summary>
		[SerializeField]
		private List<Image> _workerImages;
		[SerializeField]
		private Color _normalColor;
		[SerializeField]
		private Color _alertColor;
		[SerializeField]
		private List<WorkerResourceSprite> _workerResourceSprites;
		[SerializeField]
		private List<ResourceChar> _resourcesChars;
		[SerializeField]
		private List<ResourceLocalizedName> _resourcesNames;
		[SerializeField]
		private List<TaskName> _taskNames;

		/// <summary>
		/// These keys give fixed phrases: "gives" comes before a worker's yield, "produce" before
		/// produced yields, and "requires" heads a cost list.
		/// </summary>
		[SerializeField]
		[LocalizationKey]
		private string _givesStringLocaleKey;
		[SerializeField]
		[LocalizationKey]
		private string _produceStringLocaleKey;
		[SerializeField]
		[LocalizationKey]
		private string _requiresStringLocaleKey;
		[SerializeField]
		[LocalizationKey]
		private string _blockedStringLocaleKey;

		/// <summary>
		/// These are set by OnLevelMouseEvent and read again when a resource event rebuilds the
		/// tooltip.
		/// </summary>
		private LevelObject _levelObject;
		private TooltipComponent _tooltipComponent;

		public List<ResourceChar> ResourcesChars {
			get { return _resourcesChars; }
		}

		/// <summary>
		/// The tooltip starts hidden. The resource listener is added only once content is shown.
		/// </summary>
		protected override void Init() {
			gameObject.SetActive(false);

			EventManager.Instance.AddEventListener<LevelMouseEvent>(OnLevelMouseEvent);
		}

		/// <summary>
		/// EventManager may already be gone during teardown. The resource listener is also removed
		/// here because the tooltip may be destroyed while visible.
		/// </summary>
		protected override void OnDestroy() {
			base.OnDestroy();

			if(EventManager.Instance == null) {
				return;
			}
			EventManager.Instance.RemoveEventListener<ResourceValueEvent>(OnResourceValueEvent);
			EventManager.Instance.RemoveEventListener<LevelMouseEvent>(OnLevelMouseEvent);
		}

		/// <summary>
		/// The loop has no break, so the last matching TaskName wins. With no match the key stays
		/// empty, and Split gives one element, so the cost-list form is used.
		/// </summary>
		public void ShowContextTaskInfo(LevelObject levelObject, Task task, ContextMenuButton contextMenuButton) {
			string taskName = string.Empty;

			foreach(TaskName tn in _taskNames) {
				if(tn.Task == task) {
					taskName = tn.NameKey;
				}
			}
			
			ShowSingleTaskInfo(levelObject, task, taskName, contextMenuButton);
		}

		/// <summary>
		/// ClearWorkers is not called, so worker images from earlier content stay as they were.
		/// </summary>
		public void ShowAlert(LevelObject levelObject, string text) {
			_background.sprite = _alertBackground;
			_header.text = LocalizationManager.Instance.GetString("tooltip_warning");
			_body.text = LocalizationManager.Instance.GetString(text);
			Show(levelObject);
		}

		/// <summary>
		/// If EventManager is gone, this returns before deactivating, so the tooltip stays active.
		/// </summary>
		public void Hide() {
			if(EventManager.Instance == null) {
				return;
			}
			EventManager.Instance.RemoveEventListener<ResourceValueEvent>(OnResourceValueEvent);

			gameObject.SetActive(false);
		}

		/// <summary>
		/// A header key with no ';' makes a body with the padded "requires" line and the costs. A
		/// key like "a;b" uses GetString("a") as the header and only GetString("b") as the body.
		/// Worker costs fill image slots in both forms.
		/// </summary>
		private void ShowSingleTaskInfo(LevelObject levelObject, Task task, string headerText, ContextMenuButton contextMenuButton = null) {
			ClearWorkers();

			_background.sprite = _infoBackground;

			string[] split = headerText.Split(';');
			_header.text = LocalizationManager.Instance.GetString(split[0]);
			if(split.Length == 1) {
				_body.text = string.Format("          <color=#{0}>{1}</color>          ", ColorUtility.ToHtmlStringRGBA(_normalColor), LocalizationManager.Instance.GetString(_requiresStringLocaleKey));
			}

			int currentWorkersImageIndex = 0;

			string resourcesCharText = string.Empty;
			string resourcesNameText = string.Empty;

			// Each cost is coloured with _normalColor when IsAvailable() is true and with
			// _alertColor otherwise. A worker resource with no sprite entry takes no slot.
			foreach(TaskCost taskCost in task.GetCurrentCosts(levelObject)) {
				WorkerResource workerResource = taskCost.Resource as WorkerResource;
				if(workerResource != null) {
					foreach(WorkerResourceSprite wrs in _workerResourceSprites) {
						if(wrs.Resource != taskCost.Resource) {
							continue;
						}

						_workerImages[currentWorkersImageIndex].transform.parent.gameObject.SetActive(true);
						_workerImages[currentWorkersImageIndex].gameObject.SetActive(true);
						_workerImages[currentWorkersImageIndex].sprite = wrs.Sprite;
						currentWorkersImageIndex++;

						break;
					}
					continue; // next TaskCost
				}

				// With a body override, non-worker costs are left out of the text.
				if(split.Length > 1) {
					continue;
				}

				// The first pass only finds out whether the resource has a glyph. The second pass,
				// below, appends it.
				bool isResourceChar = false;
				foreach(ResourceChar rc in _resourcesChars) {
					if(rc.Resource != taskCost.Resource) {
						continue;
					}

					isResourceChar = true;
					break;
				}

				if(isResourceChar) {
					// Glyph costs join as count plus glyph, separated by a normal-coloured comma.
					// For example, a count of 3 gives "<color=#..>3</color>" followed by the
					// glyph.
					if (!string.IsNullOrEmpty(resourcesCharText)) {
						resourcesCharText += string.Format("<color=#{0}>,</color> ", ColorUtility.ToHtmlStringRGBA(_normalColor));
					}
					resourcesCharText += string.Format("<color=#{0}>", ColorUtility.ToHtmlStringRGBA(taskCost.IsAvailable() ? _normalColor : _alertColor));
					resourcesCharText += taskCost.ResourceCount;
					resourcesCharText += "</color>";

					foreach(ResourceChar rc in _resourcesChars) {
						if(rc.Resource != taskCost.Resource) {
							continue;
						}

						resourcesCharText += (char)rc.CharCode;
						break;
					}
				} else {
					if (!string.IsNullOrEmpty(resourcesNameText)) {
						resourcesNameText += string.Format("<color=#{0}>,</color> ", ColorUtility.ToHtmlStringRGBA(_normalColor));
					}
					resourcesNameText += string.Format("<color=#{0}>", ColorUtility.ToHtmlStringRGBA(taskCost.IsAvailable() ? _normalColor : _alertColor));
					foreach(ResourceLocalizedName rn in _resourcesNames) {
						if(rn.Resource != taskCost.Resource) {
							continue;
						}

						resourcesNameText += LocalizationManager.Instance.GetString(rn.LocaleKey);
						break;
					}

					// Named costs show the count only when it is above 1, for example "name (2)".
					// A resource missing from _resourcesNames adds only its colour tags.
					if (taskCost.ResourceCount > 1)
					{
						resourcesNameText += string.Format(" ({0})", taskCost.ResourceCount);
					}

					resourcesNameText += "</color>";
				}
			}

			// Verbatim strings keep "\n" as two characters, and Show converts them later. The body
			// becomes the requires line, then the glyph line, then the named costs.
			if(split.Length == 1) {
				if (!string.IsNullOrEmpty(resourcesCharText)) {
					resourcesCharText += @"\n";
				}

				_body.text = string.Format(@"{0}\n{1}{2}",_body.text, resourcesCharText, resourcesNameText);
			}
			else
			{
				// This replaces the body completely, so only the second key's text is shown.
				_body.text = string.Format(@"<color=#{0}>{1}</color> ", ColorUtility.ToHtmlStringRGBA(_normalColor), LocalizationManager.Instance.GetString(split[1]));
			}

			Show(levelObject, contextMenuButton);
		}

		/// <summary>
		/// The localized text itself holds "header_body", for example "Title_Text" becomes header
		/// "Title" and body "Text". Text without '_' makes split[1] throw, and anything after a
		/// second '_' is dropped.
		/// </summary>
		private void ShowDescription(LevelObject levelObject, string description) {
			ClearWorkers();

			string[] split = LocalizationManager.Instance.GetString(description).Split('_');

			_background.sprite = _infoBackground;
			_header.text = split[0];
			_body.text = string.Format("<color=#{0}>{1}</color>", ColorUtility.ToHtmlStringRGBA(_normalColor), split[1]);

			Show(levelObject);
		}

		/// <summary>
		/// The body lists non-worker costs that have no glyph as "count name" under the requires
		/// line. The gives phrase follows, then what a worker gets from the WorkComponent. The
		/// early returns skip Show, so the text changes while the visibility and position stay as
		/// before.
		/// </summary>
		private void ShowGives(LevelObject levelObject, Task task, string headerText) {
			ClearWorkers();

			_background.sprite = _infoBackground;

			string resourcesNameText = string.Empty;

			bool isResourceChar = false;
			foreach(TaskCost taskCost in task.GetCurrentCosts(levelObject)) {
				if(taskCost.Resource is WorkerResource) {
					continue;
				}

				isResourceChar = false;
				foreach(ResourceChar rc in _resourcesChars) {
					if(rc.Resource != taskCost.Resource) {
						continue;
					}

					isResourceChar = true;
					break;
				}

				if(isResourceChar) {
					continue;
				} else {
					if (!string.IsNullOrEmpty(resourcesNameText)) {
						resourcesNameText += string.Format(@"<color=#{0}>,</color> ", ColorUtility.ToHtmlStringRGBA(_normalColor));
					}
					resourcesNameText += string.Format("<color=#{0}>", ColorUtility.ToHtmlStringRGBA(taskCost.IsAvailable() ? _normalColor : _alertColor));
					resourcesNameText += taskCost.ResourceCount;
					resourcesNameText += "</color> ";
					foreach (ResourceLocalizedName rn in _resourcesNames) {
						if (rn.Resource != taskCost.Resource) {
							continue;
						}

						resourcesNameText += string.Format("<color=#{0}>", ColorUtility.ToHtmlStringRGBA(taskCost.IsAvailable() ? _normalColor : _alertColor));
					    resourcesNameText += LocalizationManager.Instance.GetString(rn.LocaleKey);
					    resourcesNameText += "</color> ";
						break;
					}
				}
			}

			// If no cost was listed, the body is empty, and the gives phrase ends with a line
			// break. Otherwise it follows on the same line after a space.
			if (!string.IsNullOrEmpty(resourcesNameText)) {
				_body.text = string.Format("          <color=#{0}>{1}</color>          ", ColorUtility.ToHtmlStringRGBA(_normalColor), LocalizationManager.Instance.GetString(_requiresStringLocaleKey));
				_body.text = string.Format(@"{0}\n{1}\n", _body.text, resourcesNameText);
			} else {
				_body.text = string.Empty;
			}
			_header.text = LocalizationManager.Instance.GetString(headerText);
			if (string.IsNullOrEmpty(_body.text))
			{
				_body.text += string.Format(@"<color=#{0}>{1}</color>\n", ColorUtility.ToHtmlStringRGBA(_normalColor), LocalizationManager.Instance.GetString(_givesStringLocaleKey));
			}
			else
			{
				_body.text += string.Format(@"<color=#{0}>{1}</color> ", ColorUtility.ToHtmlStringRGBA(_normalColor), LocalizationManager.Instance.GetString(_givesStringLocaleKey));
			}

			WorkComponent workComponent = levelObject.GetComponent<WorkComponent>();
			if(workComponent == null) {
				return;
			}

			IEnumerable<ResourceValue> resourceValues = workComponent.GetResourcesForWorker(levelObject.GetStateNameAfterTask(null));
			// isResourceChar now records whether any given resource was written with a glyph. That
			// decides whether worker images appear below.
			isResourceChar = false;
			if(resourceValues == null) {
				return;
			}
			foreach(ResourceValue rv in resourceValues) {
				_body.text += string.Format("<color=#{0}>{1}</color>", ColorUtility.ToHtmlStringRGBA(_normalColor), rv.Count);

				bool hasResourceChar = false;
				foreach(ResourceChar rc in _resourcesChars) {
					if(rc.Resource != rv.Resource) {
						continue;
					}

					_body.text += (char)rc.CharCode;
					isResourceChar = hasResourceChar = true;
					break;
				}

				// A value written with its icon glyph gets no name; isResourceChar remembers that any did.
				if(hasResourceChar) {
					continue;
				}

				foreach(ResourceLocalizedName rn in _resourcesNames) {
					if(rn.Resource != rv.Resource) {
						continue;
					}

					_body.text += string.Format(" <color=#{0}>{1}</color>", ColorUtility.ToHtmlStringRGBA(_normalColor), LocalizationManager.Instance.GetString(rn.LocaleKey));
					break;
				}
			}

			// Worker images are shown only when no given resource used a glyph.
			if(!isResourceChar) {
				int currentWorkersImageIndex = 0;
				foreach(TaskCost taskCost in task.GetCurrentCosts(levelObject)) {
					WorkerResource workerResource = taskCost.Resource as WorkerResource;
					if(workerResource == null) {
						continue;
					}

					foreach(WorkerResourceSprite wrs in _workerResourceSprites) {
						if(wrs.Resource != taskCost.Resource) {
							continue;
						}

						_workerImages[currentWorkersImageIndex].transform.parent.gameObject.SetActive(true);
						_workerImages[currentWorkersImageIndex].gameObject.SetActive(true);
						_workerImages[currentWorkersImageIndex].sprite = wrs.Sprite;
						currentWorkersImageIndex++;

						break;
					}
				}
			}

			Show(levelObject);
		}

		/// <summary>
		/// For each produced object, this appends the resources a worker gets in its state after
		/// "Idle", as a count followed by a glyph. Resources without a glyph show only the count. A
		/// produced object lacking WorkComponent or LevelObject stops the whole method before Show.
		/// </summary>
		private void ShowProduces(LevelObject levelObject, string headerText) {
			ClearWorkers();

			_background.sprite = _infoBackground;
			_header.text = LocalizationManager.Instance.GetString(headerText);
			_body.text = string.Format(@"<color=#{0}>{1}</color>\n", ColorUtility.ToHtmlStringRGBA(_normalColor), LocalizationManager.Instance.GetString(_produceStringLocaleKey));

			ObjectProducerComponent producerComponent = levelObject.GetComponent<ObjectProducerComponent>();
			if(producerComponent == null) {
				return;
			}

			foreach(ProducedObjectDescription pod in producerComponent.ObjectsToBeProduced()) {
				WorkComponent workComponent = pod.ProducedObject.GetComponent<WorkComponent>();
				LevelObject producedObject = pod.ProducedObject.GetComponent<LevelObject>();
				if(workComponent == null || producedObject == null) {
					return;

				}

				IEnumerable<ResourceValue> resourceValues = workComponent.GetResourcesForWorker(producedObject.GetStateNameAfterTask("Idle"));
				foreach(ResourceValue rv in resourceValues) {
					_body.text += " ";
					_body.text += string.Format("<color=#{0}>", ColorUtility.ToHtmlStringRGBA(_normalColor));
					_body.text += rv.Count;
					_body.text += "</color> ";

					foreach(ResourceChar rc in _resourcesChars) {
						if(rc.Resource != rv.Resource) {
							continue;
						}

						_body.text += (char)rc.CharCode;
						break;
					}
				}
			}

			Show(levelObject);
		}

		/// <summary>
		/// A null object returns before anything happens, leaving the tooltip as it was.
		/// </summary>
		private void Show(LevelObject levelObject, ContextMenuButton contextMenuButton = null) {
			if(levelObject == null) {
				return;
			}

			_body.text = _body.text.Replace("\\n", "\n");

			gameObject.SetActive(true);

			// The tooltip is anchored to the first waypoint plus Vector3.one. Any exception, such
			// as a missing component or no waypoints, falls back to the object's own position. A
			// context menu button overrides both.
			if(contextMenuButton == null) {
				var workWaypointComponent = levelObject.GetComponent<WorkWaypointComponent>();
				try {
					gameObject.transform.position = workWaypointComponent.Waypoints.First().Position + Vector3.one;
				} catch(Exception) {
					gameObject.transform.position = levelObject.transform.position + Vector3.one;
				}
			} else {
				gameObject.transform.position = contextMenuButton.IconImage.transform.position + Vector3.one;
			}

			// The parent must be a RectTransform for the clamp. The range is the canvas rect minus
			// the tooltip rect, with a 100-unit margin. For example, canvas x from -960 to 960 and
			// tooltip x from -150 to 150 give min -810 and max 810, so the position is clamped to
			// [-710, 710].
			RectTransform tooltipRectTransform = transform as RectTransform;
			RectTransform canvasRectTransform = transform.parent.transform as RectTransform;

			Vector3 tooltipLocalPosition = tooltipRectTransform.localPosition;
			Vector3 minPosition = canvasRectTransform.rect.min - tooltipRectTransform.rect.min;
			Vector3 maxPosition = canvasRectTransform.rect.max - tooltipRectTransform.rect.max;

			tooltipLocalPosition.x = Mathf.Clamp(tooltipRectTransform.localPosition.x, minPosition.x + 100f, maxPosition.x - 100f);
			tooltipLocalPosition.y = Mathf.Clamp(tooltipRectTransform.localPosition.y, minPosition.y + 100f, maxPosition.y - 100f);

			tooltipRectTransform.localPosition = tooltipLocalPosition;
		}

		/// <summary>
		/// Every slot and its parent are hidden before new content. The fill loops turn on only the
		/// ones they use.
		/// </summary>
		private void ClearWorkers() {
			foreach(Image image in _workerImages) {
				image.transform.parent.gameObject.SetActive(false);
				image.gameObject.SetActive(false);
			}
		}

		/// <summary>
		/// Hovering over a level object rebuilds the tooltip. A click on a level object leaves it
		/// unchanged. Any other event, or a target that is not a LevelObject, hides it.
		/// _levelObject is overwritten in every case.
		/// </summary>
		private void OnLevelMouseEvent(LevelMouseEvent levelMouseEvent) {
			_levelObject = levelMouseEvent.Target as LevelObject;
			if(levelMouseEvent.EventSubtype == LevelMouseEventType.DrawOverObject && _levelObject != null) {
				_tooltipComponent = _levelObject.GetComponent<TooltipComponent>();
				
				ShowTooltipOnActiveObject();
			} else if(levelMouseEvent.EventSubtype != LevelMouseEventType.Clicked || _levelObject == null) {
				Hide();
			}
		}

		/// <summary>
		/// Resource changes refresh the content only while the tooltip is visible.
		/// </summary>
		private void OnResourceValueEvent(ResourceValueEvent resourceValueEvent) {
			if(gameObject.active) {
				ShowTooltipOnActiveObject();
			}
		}

		/// <summary>
		/// Removing the listener before adding it stops repeated rebuilds from stacking
		/// registrations of the same handler.
		/// </summary>
		private void ShowTooltipOnActiveObject() {
			EventManager.Instance?.RemoveEventListener<ResourceValueEvent>(OnResourceValueEvent);
			EventManager.Instance.AddEventListener<ResourceValueEvent>(OnResourceValueEvent);

			// The tags are checked in order: task, produce, give, description, and the first match
			// wins. A restricted first task, or a state with none of these tags, leaves the
			// previous content and visibility unchanged.
			if(_tooltipComponent != null && _tooltipComponent.GetCurrentState() != null) {
				if(_tooltipComponent.GetCurrentState().Tags.Contains("task".Yield())) {
					if(_levelObject?.CurrentState?.Tasks?.Count > 0) {
						if(!((ZenritixLevelConfig)Belmera.Game.Level.Level.Instance.LevelConfig).RestrictedTasks.Contains(_levelObject.CurrentState.Tasks[0])) {
							ShowSingleTaskInfo(_levelObject, _levelObject.CurrentState.Tasks[0], _tooltipComponent.GetCurrentState().TooltipText);
						}
					}
				} else if(_tooltipComponent.GetCurrentState().Tags.Contains("produce".Yield())) {
					ShowProduces(_levelObject, _tooltipComponent.GetCurrentState().TooltipText);
				} else if(_tooltipComponent.GetCurrentState().Tags.Contains("give".Yield())) {
					if(_levelObject.CurrentState.Tasks.Count > 0) {
						ShowGives(_levelObject, _levelObject.CurrentState.Tasks[0], _tooltipComponent.GetCurrentState().TooltipText);
					}
				} else if(_tooltipComponent.GetCurrentState().Tags.Contains("description".Yield())) {
					ShowDescription(_levelObject, _tooltipComponent.GetCurrentState().TooltipText);
				}
			} else if(_levelObject?.CurrentState?.Tasks?.Count > 0) {
				ShowContextTaskInfo(_levelObject, _levelObject.CurrentState.Tasks[0], null);
			} else {
				Hide();
			}
		}
	}
}

/*
 * Shows the stored logs in an NGUI label and lets the user filter them by log type and by tag.
 * Awake builds the tag-to-toggle map, subscribes to the container's log and tag events and wires
 * up the NGUI controls. Each new log is appended only if it passes both filters, while any change
 * to a filter toggle schedules a full rebuild of the text from KiwiLogContainer.Logs. A new tag
 * gets a clone of the Untagged toggle, which is added to the grid at the end of a frame. FormatLog
 * builds each line, and OnOutputTextAdded trims the text and updates the length label after every
 * change.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using com.SollaTo.KiwiLog;
using com.SollaTo.KiwiLog.Model;
using UnityEngine;

namespace com.SollaTo.KiwiLog.Ngui
{
	using KiwiLog = com.SollaTo.KiwiLog.Model.KiwiLog;

	/// <summary>
	/// Holds the GUI components for the KiwiLog widget and display it on screen.
	/// </summary>
	[OrderOfExecution(-901, 
		message = "Must have an order of execution lower than the one set to the " + 
			"KiwiLogInterceptor. Else, some Awake/OnEnable logs might not be displayed on the widget.")]
	public class KiwiLogNguiWidget : MonoBehaviour
	{
		/// <summary>
		/// Default index prefix, also restored by ValidateCustomStringFormats when a format is
		/// rejected; with index 7 it gives "7 - ".
		/// </summary>
		private const string DefaultLogIndexFormat = "{0} - ";
		
		/// <summary>
		/// Default tag prefix; the tag "net" gives "tag: net ".
		/// </summary>
		private const string DefaultLogTagFormat = "tag: {0} ";


		#region INSPECTOR COMPONENT VARIABLES

		[Header("Widget components")]
		public UILabel uiLogOutput;
		public UIGrid uiTagTogglesGrid;
		public UIToggle uiTagUntaggedToggle;
		public UIToggle uiAssertsToggle;
		public UIToggle uiLogsToggle;
		public UIToggle uiWarningsToggle;
		public UIToggle uiErrorsToggle;
		public UIToggle uiExceptionsToggle;
		public UIInput uiMaxLogs;
		public UILabel uiLogCharactersLength;
		public UILabel uiLogCount;
		public UIButton uiClearButton;
		public UIButton uiHideTagFilterPanelButton;
		public UIButton uiHideTypeFilterPanelButton;
		public UISlider uiFontSize;
		#endregion
		
		#region INSPECTOR SETTINGS VARIABLES
		
		/// <summary>
		/// minFontSize and maxFontSize are the bounds passed with the slider value in
		/// OnFontSizeChanged; the flags below shape each line that FormatLog builds.
		/// </summary>
		[Header("Widget settings")]
		public int minFontSize = 8;
		public int maxFontSize = 50;
		public bool showLogIndex;
		/// <summary>
		/// Initial state of each toggle created for a new tag, so false hides the logs of new tags
		/// until the user checks their toggle.
		/// </summary>
		public bool showNewTagsByDefault = true;
		public bool useNguiColors = true;
		public bool includeTagInOutput = true;
		
		/// <summary>
		/// Once the output text reaches this length, OnOutputTextAdded drops the first half of it.
		/// </summary>
		public int maxOutputCharacters = 5000;
				
		[Header("Colors")]
		public Color logColor = Color.white;
		public Color warningColor = Color.yellow;
		public Color errorColor = Color.red;
		public Color exceptionColor = Color.red;
		public Color assertColor = Color.cyan;
		/// <summary>
		/// Used for logs flagged isSpecial, taking precedence over the type color.
		/// </summary>
		public Color specialColor = Color.magenta;
		/// <summary>
		/// Searched in order by GetNguiColoredTag, so the first entry whose tag matches wins; a tag
		/// with no entry uses the plain tag format.
		/// </summary>
		public List<TagColorMap> tagColors;
		
		/// <summary>
		/// Each format takes one argument through string.Format, and Awake checks both with
		/// ValidateCustomStringFormats.
		/// </summary>
		[Header("String formating")] 
		public string logIndexFormat = DefaultLogIndexFormat;
		public string logTagFormat = DefaultLogTagFormat;
		
		#endregion
		
		/// <summary>
		/// Maps each known tag to its filter toggle; after InitTagTogglersDictionary the "Untagged"
		/// key points at the template toggle.
		/// </summary>
		private Dictionary<string, UIToggle> tagMaskDictionary;
		/// <summary>
		/// Fetched in Awake; OnMaxLogsChanged writes its maxLogs, so it has to be set before that
		/// first call.
		/// </summary>
		private KiwiLogInterceptor kiwiLogInterceptor;
		
		
		private void OnFontSizeChanged ()
		{
			// The slider value and both bounds go to the conversion helper, and the cast to int
			// drops any fraction of the result.
			uiLogOutput.fontSize = (int)com.talvedex.Math.AbsoluteFromRelative01 (uiFontSize.value, minFontSize, maxFontSize);
		}
		
		
		/// <summary>
		/// Clears the log, destroying the newly created tag togglers.
		/// </summary>
		public void ClearLog ()
		{	
			KiwiLogContainer.Clear ();
			
			// Destroying new togglers
			UIToggle[] togglers = tagMaskDictionary.Values.ToArray ();
			// The values are copied to an array first, so destroying objects never touches the
			// dictionary while it is being enumerated; the Untagged template is kept because new
			// toggles are cloned from it.
			for (int i = 0; i < togglers.Length; i++)
			{
				if (togglers [i] != uiTagUntaggedToggle)
				{
					Destroy (togglers [i].gameObject);
				}
			}
			
			
			// Resets the map to hold only Untagged, which drops the entries for the toggles just
			// destroyed.
			InitTagTogglersDictionary ();

			
			uiTagTogglesGrid.Reposition ();
			
			// Emptying the text and then calling OnOutputTextAdded sets the length label to 0.
			uiLogOutput.text = string.Empty;
			OnOutputTextAdded ();
		}
		
		/// <summary>
		/// Editor callback that tints each type toggle's label and Checkmark sprite with its
		/// configured color; it does nothing until all five type toggles are assigned.
		/// </summary>
		protected virtual void OnValidate ()
		{	
			// Checking refs
			if (!uiLogsToggle 
			    || !uiAssertsToggle
			    || !uiExceptionsToggle
			    || !uiWarningsToggle
			    || !uiErrorsToggle)
			{
				return;
			}

			// Any failure, such as a toggle with no child named Checkmark, is swallowed, and the
			// toggles after the failing one in this block stay untinted.
			try
			{
				uiErrorsToggle.GetComponentInChildren <UILabel> ().color = errorColor;
				uiErrorsToggle.transform.FindChild ("Checkmark").GetComponent <UISprite> ().color = errorColor;
				
				uiWarningsToggle.GetComponentInChildren <UILabel> ().color = warningColor;
				uiWarningsToggle.transform.FindChild ("Checkmark").GetComponent <UISprite> ().color = warningColor;
				
				
				uiLogsToggle.GetComponentInChildren <UILabel> ().color = logColor;
				uiLogsToggle.transform.FindChild ("Checkmark").GetComponent <UISprite> ().color = logColor;
				
				
				uiExceptionsToggle.GetComponentInChildren <UILabel> ().color = exceptionColor;
				uiExceptionsToggle.transform.FindChild ("Checkmark").GetComponent <UISprite> ().color = exceptionColor;
				
				
				uiAssertsToggle.GetComponentInChildren <UILabel> ().color = assertColor;
				uiAssertsToggle.transform.FindChild ("Checkmark").GetComponent <UISprite> ().color = assertColor;
			}
			catch (Exception)
			{}
		}

		protected virtual void Update ()
		{
			// Refreshes the stored-log count label every frame.
			uiLogCount.text = KiwiLogContainer.LogCount.ToString ();
		}
		
		protected virtual void Awake ()
		{
			// The map must exist before Subscribe, because the tag and log events read it as soon
			// as they fire.
			InitTagTogglersDictionary ();
			
			Subscribe ();
			// Passing true restores the default formats if string.Format rejects a custom one.
			ValidateCustomStringFormats (true);
			
			uiClearButton.onClick.Add (new EventDelegate (ClearLog));
			uiFontSize.onChange.Add (new EventDelegate (OnFontSizeChanged));
			
			uiTagUntaggedToggle.transform.GetComponentInChildren <UILabel> ().text = "Untagged";
            
			// The interceptor is fetched before OnMaxLogsChanged, which writes to it, so the
			// initial value of the max-logs field is pushed on startup.
			kiwiLogInterceptor = MonoBehaviourSingleton<KiwiLogInterceptor>.GetMonoBehaviourSingleton (string.Empty);
			
			OnMaxLogsChanged ();
		}
		
		protected virtual void Start ()
		{
			// Called by method name after 0.5 s, so renaming HideFilterPanels also requires
			// changing this string.
			Invoke ("HideFilterPanels", 0.5f);
		}

		protected virtual void OnDestroy ()
		{
			// Detaches from the container's static events so they no longer call into this
			// destroyed widget.
			Unsubscribe ();
		}
		
		
		/// <summary>
		/// Restarting WaitAndFilter means several toggle changes within 0.1 s produce a single
		/// rebuild. The string overload of StopCoroutine stops only coroutines started by name,
		/// which is how this one is started.
		/// </summary>
		protected virtual void OnFilterChanged ()
		{
			StopCoroutine ("WaitAndFilter");
			StartCoroutine ("WaitAndFilter");
		}
		
		/// <summary>
		/// Pushes the max-logs field to the interceptor; it runs from Awake and on every edit of
		/// the field.
		/// </summary>
		protected virtual void OnMaxLogsChanged ()
		{
			try
			{
				// Non-numeric, empty or out-of-range input falls back to 1 and rewrites the field.
				kiwiLogInterceptor.maxLogs = Convert.ToInt32 (uiMaxLogs.value);
			} 
			catch (Exception e) when (e is FormatException || e is OverflowException)
			{
				kiwiLogInterceptor.maxLogs = 1;
				uiMaxLogs.value = "1";
			}
		}

		/// <summary>
		/// Incremental path: the label only gains the logs that pass both filters, and hidden logs
		/// stay stored and reappear after a filter rebuild.
		/// </summary>
		private void OnLogAdded (KiwiLog log)
		{
			if (!IsShownByLogType (log))
			{
				return;
			}

			if (!IsShownByLogTag (log))
			{
				return;
			}

			uiLogOutput.text += FormatLog (log);


			OnOutputTextAdded ();
		}

		/// <summary>
		/// Creates a filter toggle for a tag the container reports as new, cloned from the Untagged
		/// template so it has the same layout.
		/// </summary>
		private void OnTagAdded (string addedTag)
		{
			UIToggle toggler;

			// Instantiating and parenting a copy of the tag template toggle.
			toggler = Instantiate (uiTagUntaggedToggle.gameObject).GetComponent <UIToggle> ();
			toggler.transform.GetComponentInChildren <UILabel> ().text = addedTag;
			// The copy is named after the template, so a quoted "Untagged" in that name is
			// replaced by the new tag in quotes.
			toggler.name = toggler.name.Replace ("\"Untagged\"", string.Format ("\"{0}\"", addedTag));
			toggler.value = showNewTagsByDefault;
			
			// A repeated tag keeps its first toggle in the map, since Add would throw on a
			// duplicate key.
			if (!tagMaskDictionary.ContainsKey (addedTag))
			{
				tagMaskDictionary.Add (addedTag, toggler);
			}
			
			// This is a hack so that the toggler behaves properly.
			StartCoroutine (AdjustToggler (toggler));
		}


		#region METHODS - LOG FILTERING AND OUTPUT
		
		/// <summary>
		/// Hooks the container's static events, sends changes on the five type toggles and the
		/// Untagged toggle to OnFilterChanged, and sends edits of the max-logs field to
		/// OnMaxLogsChanged.
		/// </summary>
		private void Subscribe ()
		{
			KiwiLogContainer.LogAdded += OnLogAdded;
			KiwiLogContainer.TagAdded += OnTagAdded;
			
			uiTagUntaggedToggle.onChange.Add (new EventDelegate (OnFilterChanged));
			uiAssertsToggle.onChange.Add (new EventDelegate (OnFilterChanged));
			uiLogsToggle.onChange.Add (new EventDelegate (OnFilterChanged));
			uiWarningsToggle.onChange.Add (new EventDelegate (OnFilterChanged));
			uiErrorsToggle.onChange.Add (new EventDelegate (OnFilterChanged));
			uiExceptionsToggle.onChange.Add (new EventDelegate (OnFilterChanged));
			
			uiMaxLogs.onChange.Add (new EventDelegate (OnMaxLogsChanged));
		}

		private void Unsubscribe ()
		{
			KiwiLogContainer.LogAdded -= OnLogAdded;
			KiwiLogContainer.TagAdded -= OnTagAdded;
		}
		
		/// <summary>
		/// Hides a log only when the toggle for its type is off; a type outside the five cases
		/// falls through and is shown.
		/// </summary>
		private bool IsShownByLogType (KiwiLog log)
		{
			switch (log.logType)
			{
			case LogType.Log:
				if (!uiLogsToggle.value)
				{
					return false;
				}
				break;
			case LogType.Assert:
				if (!uiAssertsToggle.value)
				{
					return false;
				}
				break;
			case LogType.Error:
				if (!uiErrorsToggle.value)
				{
					return false;
				}
				break;
			case LogType.Warning:
				if (!uiWarningsToggle.value)
				{
					return false;
				}
				break;
			case LogType.Exception:
				if (!uiExceptionsToggle.value)
				{
					return false;
				}
				break;
			}
			
			return true;
		}
		
		/// <summary>
		/// A log is shown when at least one of its tags has a checked toggle. For example, tags
		/// {"net","ui"} with only "ui" checked are shown, while a log with no tags, or only
		/// unmapped tags, is hidden.
		/// </summary>
		private bool IsShownByLogTag (KiwiLog log)
		{
			foreach (string log_tag in log.logTags)
			{
				if (tagMaskDictionary.ContainsKey (log_tag))
				{
					if (tagMaskDictionary [log_tag].value)
					{
						return true;
					}
				}
			}
			
			return false;
		}
		
		/// <summary>
		/// Waits for the end of the frame before parenting the toggle to the grid, then waits one
		/// more frame before switching its GameObject off and on and restarting any
		/// TypewriterEffect on it.
		/// </summary>
		private IEnumerator AdjustToggler (UIToggle toggler)
		{
			yield return new WaitForEndOfFrame ();
			
			uiTagTogglesGrid.AddChild (toggler.transform, true);
			
			yield return new WaitForEndOfFrame ();
			
			toggler.gameObject.SetActive (false);
			toggler.gameObject.SetActive ( true);
			
			TypewriterEffect typeWriteEffect = toggler.GetComponentInChildren <TypewriterEffect> ();
			if (typeWriteEffect != null)
			{
				typeWriteEffect.enabled = true;
				typeWriteEffect.ResetToBeginning ();
			}
		}
		
		protected IEnumerator WaitAndFilter ()
		{
			// This 0.1 s wait is what lets OnFilterChanged merge rapid changes into one rebuild.
			yield return new WaitForSeconds (0.1f);
			FilterLogs ();
		}
		
		/// <summary>
		/// Full rebuild: formats every stored log that passes both filters, replaces the label
		/// text, then trims it through OnOutputTextAdded.
		/// </summary>
		private void FilterLogs ()
		{
			StringBuilder currentOutput = new StringBuilder ();
			
			// Filtering logs by type and tag mask.
			var filteredLogs = from log in KiwiLogContainer.Logs
								where IsShownByLogType (log) && IsShownByLogTag (log)
								select log;
			
			foreach (KiwiLog log in filteredLogs)
			{
				currentOutput.Append (FormatLog (log));
			}

			
			uiLogOutput.text = currentOutput.ToString ();
			OnOutputTextAdded ();
		}
		
		private void OnOutputTextAdded ()
		{
			// Trims once per call by keeping the second half: 6000 characters with a limit of 5000
			// give index 3000, which leaves the last 3000 characters.
			if (uiLogOutput.text.Length >= maxOutputCharacters)
			{
				int index = uiLogOutput.text.Length / 2;
				uiLogOutput.text = uiLogOutput.text.Substring (index);
			}
			
			uiLogCharactersLength.text = uiLogOutput.text.Length.ToString ();
		}
		
		#endregion
		
		#region METHODS - STRING FORMATING

		/// <summary>
		/// Builds one line in a fixed order: color start, optional index, optional tag, message,
		/// color end, newline. With the index shown, index 7, tag "net" and no tag color, the line
		/// starts "7 - tag: net " followed by the message.
		/// </summary>
		private StringBuilder FormatLog (KiwiLog log)
		{
			StringBuilder sb = new StringBuilder ();
			
			if (useNguiColors)
			{
				sb.Append (NguiColorUtil.KiwiLogToNguiColorStart (log, KiwiLogToColor32));
			}

			if (showLogIndex)
			{
				sb.AppendFormat (logIndexFormat, log.logIndex);
			}
			
			// Untagged logs never print a tag; other logs print LogTag and pass along the total
			// count of their tags.
			if (log.LogTag != "Untagged" && includeTagInOutput)
			{
				// If a tag color mapping was provided, this will use the color in the log output.
				sb.Append (GetNguiColoredTag (log.LogTag, logTagFormat, log.logTags.Length));
			}
			
			sb.Append (log.logMessage);
			
			if (useNguiColors)
			{
				// This ends the color formating. Check the NGUI/NGUI Symbol Cheat Sheet PDF
				// for more information.
				sb.Append (NguiColorUtil.NguiColorEnd);
			}
			
			// A line-feed character is required for a line feed on the output label.
			sb.Append ("\n");
			
			return sb;
		}
		
		/// <summary>
		/// Gets the NGUI colored tag.
		/// </summary>
		/// <returns>The NGUI colored tag.</returns>
		/// <param name="tag">Tag.</param>
		/// <param name="tagFormat">Tag format.</param>
		/// <param name="tagsLength">Tags count</param>
		private string GetNguiColoredTag (string tag, string tagFormat, int tagsLength)
		{
			TagColorMap tagColorMap = null;
			
			// Trying to find the tag on the color maps
			foreach (TagColorMap mapping in tagColors)
			{
				if (mapping.tag == tag)
				{
					tagColorMap = mapping;
					break;
				}
			}
			
			// If the tag was not found, return the default string format
			if (tagColorMap == null)
			{
				return string.Format (tagFormat, tag);
			}
			
			
			StringBuilder sb = new StringBuilder ();
			
			// Appending in front the additional tags count, if any
			if (tagsLength > 1)
			{
				sb.AppendFormat ("[{0}] ", tagsLength);
			}
			
			// Appending the NGUI color start symbol
			sb.Append (NguiColorUtil.Color32ToNguiColorStart (tagColorMap.color));
			
			// Appending the tag itself
			sb.AppendFormat (tagFormat, tag);
			
			// Appending the NGUI color end symbol
			sb.Append (NguiColorUtil.NguiColorEnd);
			
			return sb.ToString ();
		}
		
		/// <summary>
		/// Validates the custom string formats, making sure they have a "{0}" format.
		/// </summary>
		[ContextMenu ("ValidateCustomStringFormats")]
		protected void ValidateCustomStringFormats ()
		{
			ValidateCustomStringFormats (false);
		}
		
		/// <summary>
		/// Validates the custom string formats, making sure they have a "{0}" format.
		/// Can also use defaults.
		/// </summary>
		protected void ValidateCustomStringFormats (bool useDefaultsIfFailed)
		{
			try
			{
				string.Format (logIndexFormat, 0);
				string.Format (logTagFormat, "any tag");
			}
			catch (Exception)
			{
				if (useDefaultsIfFailed)
				{
					logIndexFormat = DefaultLogIndexFormat;
					logTagFormat = DefaultLogTagFormat;
				}
				
				Debug.LogError ("The format of the logIndexFormat or logTagFormat is incorret, "
					+ "the string \"{0}\" must be present.");
			}
		}
		
		/// <summary>
		/// Special logs get specialColor whatever their type, and the Color fields convert
		/// implicitly to Color32.
		/// </summary>
		private Color32 KiwiLogToColor32 (KiwiLog kiwiLog)
		{
			if (kiwiLog.isSpecial)
			{
				return specialColor;
			}
			
			switch (kiwiLog.logType)
			{
			case LogType.Log:
				return logColor;
			case LogType.Warning:
				return warningColor;
			case LogType.Exception:
				return exceptionColor;
			case LogType.Assert:
				return assertColor;
			case LogType.Error:
				return errorColor;
			default:
				return logColor;
			}
		}

		#endregion
		
		/// <summary>
		/// Starts a new map holding only the Untagged template toggle; both Awake and ClearLog rely
		/// on this.
		/// </summary>
		private void InitTagTogglersDictionary ()
		{
			tagMaskDictionary = new Dictionary<string, UIToggle> ();
			tagMaskDictionary.Add ("Untagged", uiTagUntaggedToggle);
		}
		
		/// <summary>
		/// Plays every UIPlayAnimation on both hide buttons forward; Start calls this by name after
		/// a 0.5 s delay.
		/// </summary>
		protected void HideFilterPanels ()
		{
			UIPlayAnimation[] components = uiHideTagFilterPanelButton.GetComponents <UIPlayAnimation> ();
			foreach (UIPlayAnimation component in components)
			{
				component.Play (true);
			}
			
			components = uiHideTypeFilterPanelButton.GetComponents <UIPlayAnimation> ();
			
			foreach (UIPlayAnimation component in components)
			{
				component.Play (true);
			}
		}
	}
}
